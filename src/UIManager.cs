/*
 * Runs the in-game HUD and game state. A 0.2 s timer adds the power-up multiplier to the score and
 * saves a new high score to PlayerPrefs. It also counts coins, doubles the score multiplier for 10
 * s per power-up, and handles pause, death, restart and menu. Pausing and death both set
 * Time.timeScale to 0, which also halts every scaled-time coroutine here and in the spawners.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Score added per tick. Each power-up doubles it for 10 s, so two overlapping pickups give 4,
    /// and each halves it back when its own timer ends.
    /// </summary>
    private int _powerUp = 1;    
    [SerializeField]
    private Text _scoreText;
    [SerializeField]
    private Text _highScoreText;
    [SerializeField]
    private Text _coinText;
    private int _score;
    private int _highScore;
    private int _coins;
    private bool _isPlayerDead;
    private bool _isGamePaused;
    [SerializeField]
    private GameObject _playerGotHitPanel;
    [SerializeField]
    private GameObject _gameGotPausedPanel;
    private bool _canAddScore = true;
    private static UIManager _instance;
    public static UIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                Debug.LogError("UIManager is null");
            }
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    public void Start()
    {
        // GetInt returns 0 when no high score has been saved.
        _highScore = PlayerPrefs.GetInt("HighScore");
    }

    public void Update()
    {
        // No pause after death, as resuming would start time again behind the hit panel.
        if (Input.GetKeyDown(KeyCode.P) && !_isPlayerDead)
        {
            if (!_isGamePaused)
            {
                GamePaused();
            }
            else
            {
                Resume();
            }
        }

        // Coin text is refreshed every frame, so CoinGotCollected only needs to bump the counter.
        _coinText.text = "Coins : " + _coins.ToString();

        if (_canAddScore && !_isPlayerDead)
        {
            StartCoroutine(ScoreAdderDelay());
            // Cleared until the coroutine finishes, giving one score tick per 0.2 s instead of one
            // per frame.
            _canAddScore = false;
        }
    }

    IEnumerator ScoreAdderDelay()
    {
        yield return new WaitForSeconds(.2f);

        if (_score > _highScore)
        {
            _highScore = _score;
            PlayerPrefs.SetInt("HighScore", _highScore);
            PlayerPrefs.Save();
        }

        // The shown score lags one tick, because the text is written before the addition.
        _scoreText.text = "Score : " + _score.ToString();
        _highScoreText.text = "High Score : " + _highScore.ToString();
        _score += _powerUp;
        _canAddScore = true;
    }

    public void PlayerGotHitUI()
    {
        _playerGotHitPanel.SetActive(true);
        // Time stays stopped until Restart or Menu sets it back to 1. Once _isPlayerDead is set,
        // Update starts no more score ticks.
        Time.timeScale = 0;
        _isPlayerDead = true;
    }

    public void CoinGotCollected()
    {
        _coins++;
    }

    public void PowerUpGotCollected()
    {
        _powerUp *= 2;
        StartCoroutine(PowerUpDelay());
    }

    IEnumerator PowerUpDelay()
    {
        yield return new WaitForSeconds(10);
        _powerUp /= 2;
    }

    public void Restart()
    {
        // Time.timeScale is global and carries across scene loads, so it must be reset before
        // reloading "Game".
        Time.timeScale = 1;
        SceneManager.LoadScene("Game");
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void Menu()
    {
        Time.timeScale = 1;
        // Build index 0 is loaded here, unlike the name used in Restart.
        SceneManager.LoadScene(0);
    }

    public void Resume()
    {
        Time.timeScale = 1;
        _isGamePaused = false;
        _gameGotPausedPanel.SetActive(false);
    }

    public void GamePaused()
    {
        _gameGotPausedPanel.SetActive(true);
        _isGamePaused = true;
        Time.timeScale = 0;
    }
}
