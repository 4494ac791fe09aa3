using UnityEngine;
using UnityEngine.SceneManagement;

/*
Gère la page de menu inital du jeu
 */
public class UIMenu : MonoBehaviour
{
    public void NewGameBtn(string newGameLevel)
    {
        SceneManager.LoadScene(newGameLevel);
    }

    public void ExitGamebtn()
    {
        Application.Quit();
    }
}
