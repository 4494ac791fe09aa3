/*
 * Switches the in-game UI panels in response to GameManager's Pause event and provides button
 * handlers for resume, restart, return to menu and quit. The handler is subscribed in Start and
 * removed in OnDestroy, so GameManager keeps no reference to a destroyed controller.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/*
Gère tout les UI du jeu (Pause, Home to play)
 */
public class UIController : MonoBehaviour
{
    [SerializeField]
    private GameManager _gameManager = null;
    [SerializeField]
    private GameObject _gamePauseUI = null;
    [SerializeField]
    private GameObject _HTPUI = null;
    [SerializeField]
    private GameObject _PauseUI = null;
    [SerializeField]
    private GameObject _gameUI = null;

    public void BackToMenu(string loadedScene)
    {
        // The target scene comes from the button's argument; Restart performs the same two calls.
        SceneManager.UnloadSceneAsync("Game");
        SceneManager.LoadScene(loadedScene);
    }

    private void Start()
    {
        _gameManager.Pause += IsPaused;
    }

    /// <summary>
    /// Pausing hides the how-to-play and game panels and shows both pause panels. Unpausing hides
    /// only the outer pause panel and shows the game panel, leaving _HTPUI and _PauseUI as they
    /// were.
    /// </summary>
    private void IsPaused(bool value)
    {
        if (value)
        {
            _HTPUI.SetActive(false);
            _gamePauseUI.SetActive(true);
            _PauseUI.SetActive(true);
            _gameUI.SetActive(false);
        }
        else 
        {
            _gamePauseUI.SetActive(false);
            _gameUI.SetActive(true);
        }
    }

    public void Resume()
    {
        // Setting IsPause raises Pause, which already runs IsPaused(false), so the next two lines
        // repeat that result.
        _gameManager.IsPause = false;
        _gamePauseUI.SetActive(false);
        _gameUI.SetActive(true);
    }

    public void Restart(string loadedScene)
    {
        SceneManager.UnloadSceneAsync("Game");
        SceneManager.LoadScene(loadedScene);
    }

    public void OnQuit()
    {
        Application.Quit();
    }

    private void OnDestroy()
    {
        _gameManager.Pause -= IsPaused;
    }
}
