/*
 * Drives one enemy or boss, telling them apart by tag: each frame it moves through EnemyMove,
 * fires the child Gun and checks health. Bullet triggers deal damage and award score through
 * OnIncreaseScore; contact with player, enemy or boss destroys a plain enemy outright. Death
 * awards a larger score, spawns an explosion and destroys the object. While enabled it listens for
 * the kill-all buff, which removes only plain enemies.
 */
using System;
using System.Collections;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    [SerializeField] private bool _isVerticalMoving;
    [SerializeField] private int _health;
    [SerializeField] private float _speed;
    /// <summary>
    /// Sign picks the way along the chosen axis; passed unchanged to EnemyMove.
    /// </summary>
    [SerializeField] private float _direction;

    [SerializeField] private GameObject _explosionPrefab;

    private AudioSource _damageAudioSource;
    private SpriteRenderer _spriteRenderer;

    private EnemyMove _enemyMove;
    private Gun _gun;

    public int Health { get { return _health; } set { _health = value; } }
    public static event Action<int> OnIncreaseScore;

    // Start is called before the first frame update
    private void Start()
    {
        try
        {
            _enemyMove = GetComponent<EnemyMove>();
            _gun = GetComponentInChildren<Gun>();
            _spriteRenderer = GetComponent<SpriteRenderer>();
            _damageAudioSource = GetComponent<AudioSource>();
        }
        catch
        {
            Debug.Log(gameObject.name + "doesn`t have some components!");
        }
    }

    // Update is called once per frame
    private void Update()
    {
        Move();
        Shoot();
        HealthCheck();
    }

    private void OnEnable()
    {
        Buff.OnKillAllBuff += KillAllBuff;
    }
    private void OnDisable()
    {
        Buff.OnKillAllBuff -= KillAllBuff;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Bosses ignore body collisions and can only be worn down by bullets.
        if (gameObject.tag != "Boss")
        {
            if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Enemy" || collision.gameObject.tag == "Boss")
            {
                Death();
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Bullet")
        {
            if (collision.gameObject.GetComponent<Bullet>().IsCritical)
            {
                // Integer Random.Range excludes its upper bound, so a critical hit deals 2 or 3.
                Damage(UnityEngine.Random.Range(2, 4));
            }
            else
            {
                Damage(1);
            }

            // Each bullet hit is worth 10 points whether the target is an enemy or a boss.
            if (gameObject.tag == "Enemy")
            {
                OnIncreaseScore?.Invoke(10);
            }
            else if (gameObject.tag == "Boss")
            {
                OnIncreaseScore?.Invoke(10);
            }
        }
    }

    private void Damage(int damage)
    {
        // Once health reaches 0 further hits neither sound nor subtract; HealthCheck in Update
        // then calls Death.
        if (_health > 0)
        {
            _damageAudioSource.Play();
            _health -= damage;

            // Blinking starts only on an exact landing at 1: health 3 hit for 2 blinks, health 3
            // hit for 3 skips straight to death.
            if (_health == 1)
            {
                StartCoroutine(EnemyBlinkingCoroutine());
            }
        }
    }
    private void HealthCheck()
    {
        if (_health <= 0)
        {
            Death();
        }
    }

    //<summary>
    //Animation
    //</summary>
    IEnumerator EnemyBlinkingCoroutine()
    {
        _spriteRenderer.color = new Color32(255, 129, 129, 255);
        yield return new WaitForSeconds(0.5f);
        _spriteRenderer.color = new Color32(255, 255, 255, 255);
        yield return new WaitForSeconds(0.5f);
        // Restarts itself, so the red/white cycle of 1 second repeats until the object is
        // destroyed.
        StartCoroutine(EnemyBlinkingCoroutine());
    }

    //<summary>
    //Destroy game object
    //</summary>
    private void Death()
    {
        // Kill rewards: 20 for an enemy, 100 for a boss, on top of the per-hit 10.
        if (gameObject.tag == "Enemy")
        {
            OnIncreaseScore?.Invoke(20);
        }
        else if (gameObject.tag == "Boss")
        {
            OnIncreaseScore?.Invoke(100);
        }
        Explosion();
        Destroy(gameObject);
    }

    //<summary>
    //Explosion prefab
    //</summary>
    private void Explosion()
    {
        GameObject explosion = Instantiate(_explosionPrefab);
        explosion.transform.position = new Vector2(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y);
    }

    private void Move()
    {
        if (_isVerticalMoving)
        {
            _enemyMove.VerticalMove(_speed, _direction);
        }
        else
        {
            _enemyMove.HorizontalMove(_speed, _direction);
        }
    }

    private void Shoot()
    {
        _gun.Shoot();
    }
    //<summary>
    //Kill all enemies with score
    //</summary>
    private void KillAllBuff()
    {
        // Bosses are excluded, so the buff clears only regular enemies.
        if (this.gameObject.tag == "Enemy")
        {
            Death();
        }
    }
}
