using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Moves on the "Horizontal" axis, fires its Gun on its own and counts the run's score. At 0 health
/// it raises OnGameOver with the score, once, and is destroyed.
/// </summary>
public class Player : MonoBehaviour
{
    [SerializeField] private int _health;
    [SerializeField] private float _speed;
    [SerializeField] private float _shieldTime;

    [SerializeField] private GameObject _shield;

    private Rigidbody2D _rigidBody2d;
    private Gun _gun;
    private int _score;

    public int Health { get { return _health; } set { _health = value; } }
    public static event Action<int> OnGameOver;
    public static event Action OnChangeHeartIconColor;

    // Start is called before the first frame update
    private void Start()
    {
        try
        {
            _rigidBody2d = GetComponent<Rigidbody2D>();
            _gun = GetComponentInChildren<Gun>();
        }
        catch
        {
            Debug.Log(gameObject.name + " doesn`t have some components!");
        }
    }

    // Update is called once per frame
    private void Update()
    {
        Move();
        _gun.Shoot();
    }

    private void OnEnable()
    {
        Enemy.OnIncreaseScore += IncreaseScore;
        Buff.OnShieldBuff += ShieldBuff;
    }
    private void OnDisable()
    {
        Enemy.OnIncreaseScore -= IncreaseScore;
        Buff.OnShieldBuff -= ShieldBuff;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Bullet")
        {
            Damage();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Enemy" || collision.gameObject.tag == "Boss")
        {
            Damage();
        }
    }

    /// <summary>
    /// The speed is scaled by the fixed timestep, as EnemyMove does.
    /// </summary>
    private void Move()
    {
        _rigidBody2d.velocity = new Vector2(Input.GetAxis("Horizontal") * _speed * Time.fixedDeltaTime, _rigidBody2d.velocity.y);
    }

    private void Damage()
    {
        // Hits after death are ignored, so OnGameOver is raised only once.
        if (_health <= 0)
        {
            return;
        }
        _health -= 1;
        OnChangeHeartIconColor?.Invoke();

        if (_health <= 0)
        {
            OnGameOver?.Invoke(_score);
            Destroy(gameObject);
        }
    }

    private void IncreaseScore(int score)
    {
        _score += score;
    }

    private void ShieldBuff()
    {
        StartCoroutine(ShieldCoroutine());
    }

    //<summary>
    //Shows the shield for _shieldTime seconds
    //</summary>
    private IEnumerator ShieldCoroutine()
    {
        _shield.SetActive(true);
        yield return new WaitForSeconds(_shieldTime);
        _shield.SetActive(false);
    }
}
