/*
 * Destroys its object once its y position leaves the range between _minY and _maxY, checked every
 * frame.
 */
using UnityEngine;

public class DestroyIfExceededY : MonoBehaviour
{
    [Header("Input interval")]
    [SerializeField] private float _minY;
    [SerializeField] private float _maxY;

    // Update is called once per frame
    private void Update()
    {
        if (gameObject != null)
        {
            // The bounds themselves count as inside; only strictly lower or higher values destroy.
            if (transform.position.y < _minY || transform.position.y > _maxY)
            {
                Destroy(gameObject);
            }
        }
    }
}
