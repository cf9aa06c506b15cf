/*
 * Starts a new run by resetting the level counter and loading Level_1, or quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    public void Play()
    {
        LevelManager.level = 1;
        SceneManager.LoadScene("Level_" + LevelManager.level.ToString());
    }
    public void Quit()
    {
        Application.Quit();
    }
}
