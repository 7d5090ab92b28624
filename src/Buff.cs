using System;
using UnityEngine;

/// <summary>
/// Falls from its spawn point; the player touching it or a bullet hitting it raises its circle
/// effect and the buff its "ShieldBuff" or "KillAllBuff" tag names.
/// </summary>
public class Buff : MonoBehaviour
{
    [SerializeField] private float _speed;

    private Rigidbody2D _rigidBody2d;
    private SpriteRenderer _spriteRenderer;
    private bool _isTaken;

    public static event Action<Color, Vector3> OnCircleEffectInstantiate;
    public static event Action OnKillAllBuff;
    public static event Action OnShieldBuff;

    // Start is called before the first frame update
    private void Start()
    {
        try
        {
            _rigidBody2d = GetComponent<Rigidbody2D>();
            _spriteRenderer = GetComponent<SpriteRenderer>();
        }
        catch
        {
            Debug.Log(gameObject.name + " doesn`t have some components!");
        }

        // The speed is scaled by the fixed timestep, as EnemyMove does.
        _rigidBody2d.velocity = new Vector2(0, -_speed * Time.fixedDeltaTime);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // A buff is taken once, even when two bullets reach it in the same frame.
        if (!_isTaken && (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Bullet"))
        {
            _isTaken = true;
            OnCircleEffectInstantiate?.Invoke(_spriteRenderer.color, transform.position);

            if (gameObject.tag == "KillAllBuff")
            {
                OnKillAllBuff?.Invoke();
            }
            else if (gameObject.tag == "ShieldBuff")
            {
                OnShieldBuff?.Invoke();
            }
            Destroy(gameObject);
        }
    }
}
