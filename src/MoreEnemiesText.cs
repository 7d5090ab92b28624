using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the spawner's message that a boss has made the enemies come faster.
/// </summary>
public class MoreEnemiesText : MonoBehaviour
{
    private Text _moreEnemiesText;

    // Start is called before the first frame update
    private void Start()
    {
        try
        {
            _moreEnemiesText = GetComponent<Text>();
        }
        catch
        {
            Debug.Log(gameObject.name + " doesn`t have some components!");
        }
    }

    private void OnEnable()
    {
        EnemySpawner.OnMoreEnemies += ShowMessage;
    }
    private void OnDisable()
    {
        EnemySpawner.OnMoreEnemies -= ShowMessage;
    }

    private void ShowMessage(string message)
    {
        _moreEnemiesText.text = message;
    }
}
