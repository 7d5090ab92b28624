/*
 * Hides the main-menu score text, start prompt and transition button on wake, then shows them
 * after five seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUIVisibility : MonoBehaviour
{
    [SerializeField] private Text _scoreText;
    [SerializeField] private Text _tapToStartText;
    [SerializeField] private Button _transtionButton;

    private void Awake()
    {
        // Done in Awake so the elements never show before the delay starts in Start.
        Visibility(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(MakeVisibleCoroutine());

    }
    private void Visibility(bool isVisible)
    {
        _scoreText.enabled = isVisible;
        _tapToStartText.enabled = isVisible;
        // Disabling the Button component blocks presses; other graphics on that object are not
        // touched here.
        _transtionButton.enabled = isVisible;
    }
    private IEnumerator MakeVisibleCoroutine()
    {
        yield return new WaitForSeconds(5.0f);

        Visibility(true);

    }

}
