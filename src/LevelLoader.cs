/*
 * Advances the static level counter and loads the next scene by build index, or EndScene after the
 * last level. Before each load it waits, then plays the transition animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour
{
    public float transitionTime;
    public Animator transition;
    
    
    public void LoadNextLevel()
    {
        // With allLevels 3, levels 1 and 2 advance while level 3 goes to EndScene. The counter is
        // raised before loading, so the next scene's level text shows the new number.
        if(LevelManager.level < LevelManager.allLevels)
        {
            LevelManager.level++;
            StartCoroutine(LoadLevel(SceneManager.GetActiveScene().buildIndex + 1));
        }
        else 
        {
            StartCoroutine(LoadLevelWithName("EndScene"));
        }
    }
    IEnumerator LoadLevel(int levelIndex)
    {
        yield return new WaitForSeconds(0.5f);
        transition.SetTrigger("Start");
        yield return new WaitForSeconds(transitionTime);
        SceneManager.LoadScene(levelIndex);
    }

    IEnumerator LoadLevelWithName(string levelName)
    {
        yield return new WaitForSeconds(0.5f);
        transition.SetTrigger("Start");
        yield return new WaitForSeconds(transitionTime);
        SceneManager.LoadScene(levelName);
    }


}
