/*
 * Fires a projectile once: on Start it takes its Rigidbody2D, turns itself to match its direction,
 * leaves a muzzle particle and sets a fixed vertical velocity. Gun sets Direction right after
 * Instantiate, which is before Start runs, so RotationCheck and Move see the final value. A
 * trigger hit on a listed tag leaves an explosion particle and destroys the bullet.
 */
using System;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    /// <summary>
    /// Read by Enemy through IsCritical to choose 2–3 damage instead of 1.
    /// </summary>
    [SerializeField] private bool _isCriticalBullet;
    [SerializeField] private float _speed;

    [SerializeField] private GameObject _fireParticle;
    [SerializeField] private GameObject _smallExplosionParticle;

    private Rigidbody2D _rigidBody2d;
    /// <summary>
    /// +1 flies up, -1 flies down; only -1 counts as hostile for shields and rotation.
    /// </summary>
    private float _direction;

    public static event Action<int> OnIncreaseScore;

    public float Direction { get { return _direction; } set { _direction = value; } }
    public bool IsCritical { get { return _isCriticalBullet; } }

    // Start is called before the first frame update
    private void Start()
    {
        try
        {
            _rigidBody2d = GetComponent<Rigidbody2D>();
        }
        catch
        {
            Debug.Log(gameObject.name + " doesn`t have some components!");
        }

        RotationCheck();
        FireParticle();
        Move();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        //if bullet colide shield
        if (_direction == -1 && collision.gameObject.tag == "Shield")
        {
            Death();
            Destroy(gameObject);
            return;
        }
        if (collision.gameObject.tag == "Enemy" || collision.gameObject.tag == "Player" || collision.gameObject.tag == "Boss" || collision.gameObject.tag == "Bullet" || collision.gameObject.tag == "ShieldBuff" || collision.gameObject.tag == "KillAllBuff")
        {
            Death();
            Destroy(gameObject);
        }
    }

    //Func for changing rotation if bullet fly direction -1
    private void RotationCheck()
    {
        if (_direction == -1)
        {
            // Turns a downward bullet's sprite to face its flight.
            transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
        }
    }

    private void PrefabInstantiate(GameObject prefabType)
    {
        GameObject particle = Instantiate(prefabType);
        // Particles are spawned as separate objects so they outlive the bullet destroyed right
        // after.
        particle.transform.position = new Vector2(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y);
    }
    private void FireParticle()
    {
        PrefabInstantiate(_fireParticle);
    }
    private void Death()
    {
        PrefabInstantiate(_smallExplosionParticle);
    }

    private void Move()
    {
        // Set once, never per frame: vertical speed is direction × _speed × fixedDeltaTime; e.g.
        // speed 500 with 0.02 gives 10 units per second.
        _rigidBody2d.velocity = new Vector2(_rigidBody2d.velocity.x, _direction * _speed * Time.fixedDeltaTime);
    }
}
