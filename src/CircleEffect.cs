using System.Collections;
using UnityEngine;

public class CircleEffect : MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
        StartCoroutine(LifeTimeCoroutine());
    }

    /// <summary>
    /// Removes the effect one second after it appears.
    /// </summary>
    private IEnumerator LifeTimeCoroutine()
    {
        yield return new WaitForSeconds(1.0f);

        Destroy(gameObject);
    }
}
