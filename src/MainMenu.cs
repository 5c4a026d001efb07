/*
 * Main-menu controller. GameStart slides the runner image to the right and loads the "Game" scene
 * 0.75 s later, and Quit exits the application.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    private bool _isGameStarted;
    [SerializeField]
    private Image _runnerImage;

    private void Update()
    {
        if (_isGameStarted)
        {
            // Moves 220 units per second, so the image travels about 165 units during the 0.75 s
            // before the scene loads.
            _runnerImage.transform.Translate(Vector3.right * 220 * Time.deltaTime);
        }
    }

    public void GameStart()
    {
        Debug.Log("Start");
        _isGameStarted = true;
        StartCoroutine(MainMenuLoadDelay());
    }

    IEnumerator MainMenuLoadDelay()
    {
        yield return new WaitForSeconds(.75f);
        SceneManager.LoadScene("Game");
    }

    public void Quit()
    {
        Application.Quit();
    }
}
