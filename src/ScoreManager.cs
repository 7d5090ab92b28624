using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the high score in PlayerPrefs. In the main menu it sits on the score text and writes the
/// high score into it; in the game it has no Text and writes nothing.
/// </summary>
public class ScoreManager : MonoBehaviour
{
    private Text _scoreText;

    // Start is called before the first frame update
    private void Start()
    {
        try
        {
            _scoreText = GetComponent<Text>();
        }
        catch
        {
            Debug.Log(gameObject.name + " doesn`t have some components!");
        }

        if (_scoreText != null)
        {
            _scoreText.text = "high score: " + LoadScore();
        }
    }

    /// <summary>
    /// Saves the score only when it beats the saved high score, so a lower score never lowers it.
    /// </summary>
    public void SaveScore(int score)
    {
        if (score > LoadScore())
        {
            PlayerPrefs.SetInt("HighScore", score);
            PlayerPrefs.Save();
        }
    }

    public int LoadScore()
    {
        return PlayerPrefs.GetInt("HighScore");
    }
}
