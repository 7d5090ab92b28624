/*
 * Fires bullets for whoever owns it; Enemy calls Shoot every frame, and the reload flag limits
 * shots to one volley per _reloadTime. The level picks how many bullets a volley has and where
 * they sit, and each bullet may be swapped for a critical prefab by a random roll. Every bullet is
 * given this gun's direction before its own Start runs.
 */
using System.Collections;
using UnityEngine;

public class Gun : MonoBehaviour
{
    /// <summary>
    /// When false, _critChance is never read and all shots use the normal prefab.
    /// </summary>
    [SerializeField] private bool _isHaveCriticalDamage;
    /// <summary>
    /// Treated as "one in N": the roll succeeds only when Random.Range(0, N) returns 0.
    /// </summary>
    [SerializeField] private int _critChance;

    [SerializeField] private GameObject _bulletGameObject;
    [SerializeField] private GameObject _critBulletGameObject;

    [SerializeField] private int _level;
    [SerializeField] private float _reloadTime;
    /// <summary>
    /// Copied onto every bullet: +1 up, -1 down, which Bullet uses for velocity, rotation and
    /// shield rules.
    /// </summary>
    [SerializeField] private float _direction;

    [Header("Y spawn position for bullet:")]
    [SerializeField] private float _spawnOffsetY;

    //For easy to test
    public float ReloadTime { get { return _reloadTime; } set { _reloadTime = value; } }
    public bool IsReloaded { get; private set; }
    public int CritChance { get { return _critChance; } set { _critChance = value; } }
    public int Level { get { return _level; } set { _level = value; } }

    AudioSource _shootAudioSource;

    // Start is called before the first frame update
    private void Start()
    {
        try
        {
            _shootAudioSource = GetComponent<AudioSource>();
        }
        catch
        {
            Debug.Log(gameObject.name + "doesn`t have some components");
        }
        // Set in Start so the first Shoot call fires at once.
        IsReloaded = true;

    }

    private void CreatingBullet(float offsetX, float offsetY)
    {
        if (_isHaveCriticalDamage)
        {
            // Integer Range excludes the top, so N = 5 gives a 1 in 5 (20%) chance and N = 1 makes
            // every bullet critical.
            if (UnityEngine.Random.Range(0, _critChance) == 0)
            {
                InstantiateBullet(_critBulletGameObject, offsetX, offsetY);
            }
            else
            {
                InstantiateBullet(_bulletGameObject, offsetX, offsetY);
            }
        }
        else
        {
            InstantiateBullet(_bulletGameObject, offsetX, offsetY);
        }
    }

    private void InstantiateBullet(GameObject bulletType, float offsetX, float offsetY)
    {
        GameObject bullet = Instantiate(bulletType);
        // Must be set here, right after Instantiate, because Bullet reads Direction in its Start
        // on a later frame.
        bullet.GetComponent<Bullet>().Direction = _direction;
        // Placed in world space relative to the gun, with _spawnOffsetY moving the spawn point off
        // the ship.
        bullet.transform.position = new Vector2(gameObject.transform.position.x + offsetX, gameObject.transform.position.y + offsetY);
    }

    private IEnumerator ReloadCoroutine()
    {
        // Cleared before the wait so calls during the reload fall through Shoot's check.
        IsReloaded = false;
        yield return new WaitForSeconds(_reloadTime);
        IsReloaded = true;
    }

    public void Shoot()
    {
        if (IsReloaded)
        {
            _shootAudioSource.Play();

            // Level 1 fires one centre bullet, 2 fires a pair 0.15 apart either side, 3 fires the
            // pair plus the centre. Other values fire nothing but still play the sound and start a
            // reload.
            switch (_level)
            {
                case 1:
                    CreatingBullet(0, _spawnOffsetY);
                    break;
                case 2:
                    CreatingBullet(-0.15f, _spawnOffsetY);
                    CreatingBullet(+0.15f, _spawnOffsetY);
                    break;
                case 3:
                    CreatingBullet(-0.15f, _spawnOffsetY);
                    CreatingBullet(+0.15f, _spawnOffsetY);
                    CreatingBullet(0, _spawnOffsetY);
                    break;
            }
            StartCoroutine(ReloadCoroutine());
        }
    }
}
