using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene after _delay seconds, so that the menu's transition and load progress can play
/// before the game scene comes.
/// </summary>
public class SceneLoader : MonoBehaviour
{
    [SerializeField] private float _delay;

    public void LoadScene(int sceneIndex)
    {
        StartCoroutine(LoadSceneCoroutine(sceneIndex));
    }

    private IEnumerator LoadSceneCoroutine(int sceneIndex)
    {
        yield return new WaitForSeconds(_delay);

        SceneManager.LoadScene(sceneIndex);
    }
}
