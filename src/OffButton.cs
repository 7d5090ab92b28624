/*
 * Plays a rotate animation on the off button and quits the application two seconds later.
 */
using System.Collections;
using UnityEngine;

public class OffButton : MonoBehaviour
{
    private Animator _offButtonAnimator;

    // Start is called before the first frame update
    private void Start()
    {
        try
        {
            _offButtonAnimator = GetComponent<Animator>();
        }
        catch
        {
            Debug.Log(gameObject.name + " doesn`t have some components!");
        }
    }

    public void ExitGame()
    {
        StartCoroutine(ExitGameCoroutine());
    }

    private IEnumerator ExitGameCoroutine()
    {
        _offButtonAnimator.SetTrigger("OffButtonRotate");
        yield return new WaitForSeconds(2.0f);

        // Ignored in the Unity editor; only closes a built player.
        Application.Quit();
    }
}
