/*
 * Moves an enemy's Rigidbody2D along one axis at the speed and direction Enemy passes each frame,
 * and destroys the object once it leaves the play area.
 */
using UnityEngine;

public class EnemyMove : MonoBehaviour
{
    private Rigidbody2D _rigidBody2d;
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
    }

    // Update is called once per frame
    private void Update()
    {
        DestroyIfOutOfTheScreen();
    }

    public void VerticalMove(float speed, float directionY)
    {
        // Replaces only the y velocity and keeps x; e.g. speed 100, direction -1, fixedDeltaTime
        // 0.02 gives -2 units per second.
        _rigidBody2d.velocity = new Vector2(_rigidBody2d.velocity.x, directionY * speed * Time.fixedDeltaTime);
    }

    public void HorizontalMove(float speed, float directionX)
    {
        _rigidBody2d.velocity = new Vector2(directionX * speed * Time.fixedDeltaTime, _rigidBody2d.velocity.y);
    }

    private void DestroyIfOutOfTheScreen()
    {
        // No upper y bound, so enemies spawned above the screen at y 8 survive until they fall
        // below -8 or pass 15 sideways.
        if (this.transform.position.y < -8f || this.transform.position.x > 15f || this.transform.position.x < -15f)
        {
            Destroy(this.gameObject);
        }
    }
}
