/*
 * Loads scenes by name for UI buttons, and goes back to build index 0 when Escape, the Android
 * back key, is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {

    public void LoadLevel(string lvl)
    {
        SceneManager.LoadScene(lvl);
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene(0);
        }
    }
}
