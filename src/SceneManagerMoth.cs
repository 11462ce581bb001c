/*
 * Sets up the title scene. Start shows the app version and loads a saved high score if PlayerPrefs
 * has one, and the buttons load scene 1 or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class SceneManagerMoth : MonoBehaviour
{
    public Text version;
    // Start is called before the first frame update
    void Start()
    {
        version.text = "v " + Application.version;
        if (PlayerPrefs.HasKey(StaticValues.PlayerPrefsScore))
            StaticValues.HighScore = PlayerPrefs.GetInt(StaticValues.PlayerPrefsScore);
    }

    public void Game()
    {
        SceneManager.LoadScene(1);
    }

    public void Exit()
    {
        Application.Quit();
    }
}
