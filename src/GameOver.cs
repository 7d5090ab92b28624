/*
 * Hides the game-over panel on wake and shows it when Player raises OnGameOver with the final
 * score. Showing saves the score through ScoreManager, fills in the score and high score texts,
 * and plays a sound. The panel is hidden by disabling individual components rather than
 * deactivating this object, so the event subscription made in OnEnable stays active. Restart
 * reloads scene index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOver : MonoBehaviour
{
    [SerializeField] private ScoreManager _scoreManager;
    [SerializeField] private Text _gameOverText;
    [SerializeField] private Text _gameOverScoreText;
    [SerializeField] private Text _gameOverHighScoreText;
    [SerializeField] private Button _restartButton;
    [SerializeField] private Text _restartButtonText;
    [SerializeField] private Button _mainMenuButton;
    [SerializeField] private Image _mainMenuButtonImage;
    [SerializeField] private Text _mainMenuText;
    private Image _gameOverPanel;

    private AudioSource _gameOverAudioSource;

    private void Awake()
    {
        try
        {
            _gameOverPanel = GetComponent<Image>();
            _gameOverAudioSource = GetComponent<AudioSource>();
        }
        catch
        {
            Debug.Log(gameObject.name + "doesn`t have some components!");
        }

        // Runs in Awake so nothing shows on the first frame, before any game over.
        GameOverPanelVisibility(false);
    }

    private void OnEnable()
    {
        Player.OnGameOver += ShowGameOverPanel;
    }

    private void OnDisable()
    {
        Player.OnGameOver -= ShowGameOverPanel;
    }


    private void GameOverPanelVisibility(bool isVisible)
    {
        // Sound plays only when showing, so the hide in Awake stays silent.
        if (isVisible == true)
        {
            _gameOverAudioSource.Play();
        }

        _gameOverPanel.enabled = isVisible;
        _gameOverText.enabled = isVisible;
        _gameOverScoreText.enabled = isVisible;
        _gameOverHighScoreText.enabled = isVisible;
        // Turning off the Button component blocks clicks; its own graphics are switched separately
        // by the fields that follow.
        _restartButton.enabled = isVisible;
        _restartButtonText.enabled = isVisible;
        _mainMenuButton.enabled = isVisible;
        _mainMenuButtonImage.enabled = isVisible;
        _mainMenuText.enabled = isVisible;
    }
    private void ShowGameOverPanel(int score)
    {
        // Saved before loading, so the high score read below already includes this round.
        _scoreManager.SaveScore(score);
        GameOverPanelVisibility(true);

        _gameOverScoreText.text = "score: " + score;

        // Turns the high score green when the stored value equals this round's score.
        if (score == _scoreManager.LoadScore())
        {
            _gameOverHighScoreText.color = new Color32(166, 233, 115, 255);
        }
        _gameOverHighScoreText.text = "high score: " + _scoreManager.LoadScore();
    }

    public void Restart()
    {
        SceneManager.LoadScene(1);
    }
}
