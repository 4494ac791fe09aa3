/*
 * Gives UI elements one handler that closes the running application.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiController : MonoBehaviour
{
    public void OnQuit()
    {
        // Ignored when running inside the Unity editor.
        Application.Quit();
    }
}
