/*
 * Mirrors PlayerMovement's static pause flag into the pause menu every frame and backs the menu's
 * buttons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Pause : MonoBehaviour
{
    public GameObject pauseMenu;
    public GameObject[] hideUiInPause;
    
    // Update is called once per frame
    void Update()
    {
        if(PlayerMovement.pause)
        {
            pauseMenu.SetActive(true);
            foreach(GameObject uiElement in hideUiInPause)
            {
                uiElement.SetActive(false);
            }
        }
        else
        {
            pauseMenu.SetActive(false);
        }
    }

    public void Resume ()
    {
        // Update hides the menu on the next frame.
        PlayerMovement.pause = false;
        Time.timeScale = 1;
    }
    
    public void Menu()
    {
        // Time scale carries over between scenes, so it is reset here, or the menu would load
        // frozen.
        Time.timeScale = 1;
        SceneManager.LoadScene("Menu");
    }
    public void Restart()
    {
        // Restart reuses the player's respawn, so the scene itself is not reloaded.
        FindObjectOfType<PlayerMovement>().Respawn();
    }
}
