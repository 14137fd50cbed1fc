/*
 * Loads scenes by name for UI buttons. RestartGame reloads whichever scene is currently loaded, by
 * its index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneManagement : MonoBehaviour
{
    void Start()
    {
        
    }

    public void PlayGame()
    {
        SceneManager.LoadScene("GamePlay");
    }

    public void MenuGame()
    {
        SceneManager.LoadScene("GameMenu");
    }

    public void RestartGame()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    public void TutorialGame()
    {
        SceneManager.LoadScene("Tutorial");
    }
}
