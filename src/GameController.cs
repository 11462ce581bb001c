/*
 * Runs the game scene's canvases and score labels through the canvas array held by MenuController.
 * Start hides every canvas, zeroes the score, fills the labels and then shows the Game and GameUI
 * canvases. Pasue and UnPasue swap GameUI with Pause, and Dead resets score and level before
 * reloading the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class GameController : MonoBehaviour
{
    public static GameController Instance;

    private MenuController mc;

    [Header("GUI")]
    public Text Score;
    public Text HighScore;

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        // Read in Start because MenuController sets its Instance in its own Awake, which runs
        // before any Start.
        mc = MenuController.Instance;
        foreach(var c in mc.Canvases)
        {
            c.SetActive(false);
        }
        StaticValues.Score = 0;
        SetGUI();
        _StartGame();
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.O))
            Debug.Log(StaticValues.windowControllers.Count);
    }

    public void Dead()
    {
        StaticValues.Score = 0;
        StaticValues.Level = 1;
        // Static fields keep their values across a scene reload, so score and level are reset
        // first; MenuController reads StaticValues.Level again when it is recreated.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void SetGUI()
    {
        Score.text = "Score: " + StaticValues.Score.ToString();
        HighScore.text = "Highscore: " + StaticValues.HighScore.ToString();
    }

    void _StartGame()
    {
        mc.Canvases[(int)MenuController.eCanvases.Game].SetActive(true);
        mc.Canvases[(int)MenuController.eCanvases.GameUI].SetActive(true);
    }

    public void Pasue()
    {
        mc.Canvases[(int)MenuController.eCanvases.GameUI].SetActive(false);
        mc.Canvases[(int)MenuController.eCanvases.Pause].SetActive(true);
    }

    public void UnPasue()
    {
        mc.Canvases[(int)MenuController.eCanvases.GameUI].SetActive(true);
        mc.Canvases[(int)MenuController.eCanvases.Pause].SetActive(false);
    }
}
