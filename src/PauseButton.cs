/*
 * Toggles the game between paused and running by switching Time.timeScale between 0 and 1.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour
{
    private bool _isPaused;

    public void Pause()
    {
        if (_isPaused)
        {
            Time.timeScale = 1f;
            _isPaused = false;
        }
        else
        {
            // At timescale 0, physics and any WaitForSeconds in coroutines stop until the next
            // toggle.
            Time.timeScale = 0f;
            _isPaused = true;
        }
    }
}
