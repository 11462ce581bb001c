/*
 * Runs the window-tapping play loop. Once 0.2 seconds have passed and while GameUI is shown, each
 * frame it checks the score against the level thresholds and handles a mouse click. A click is
 * raycast at its world point: a Window-tagged collider scores or ends the run depending on
 * WindowController.LightOn, a UI-tagged one pauses, and anything else, or nothing, calls
 * GameController.Dead. Crossing a threshold rebuilds StaticValues.windowControllers, adds one
 * window 12 units right of the last, shifts and shrinks the row, and raises StaticValues.Mnoznik.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;

public class MenuController : MonoBehaviour
{
    public static MenuController Instance;

    [Header("Canvas")]
    public GameObject[] Canvases;

    [Header("Moth")]
    public GameObject MothObject;
    public GameObject Moth;
    public GameObject MothClick;
    public Sprite[] MothSprites;
    /// <summary>
    /// Values index MothSprites, so that array needs at least two sprites.
    /// </summary>
    private enum EMothSprite
    {
        closeWings,
        openWings
    }
    /// <summary>
    /// Values index Canvases, so the inspector array must hold the Pause, GameUI and Game canvases
    /// at positions 0, 1 and 2.
    /// </summary>
    public enum eCanvases
    {
        Pause,
        GameUI,
        Game
    }

    [Header("Okno")]
    public GameObject WindowPrefab;
    public GameObject FakeWindow;
    public float y;
    [Header("WindowController")]
    public GameObject Window;
    public GameObject AllWindows;
    private WindowController[] wc;

    /// <summary>
    /// Local x of the last window, taking windows as spaced 12 units apart starting at 0.
    /// </summary>
    private float highestX;

    private float timeStartLevel;

    public Camera cam;

    /// <summary>
    /// Each flag lets its threshold fire only once per scene load.
    /// </summary>
    private bool lvl2, lvl3, lvl4;

    /// <summary>
    /// The initializer copies StaticValues.Level when the component is created, so after Dead
    /// resets Level to 1 and reloads, this starts at 1 again.
    /// </summary>
    private int lvls = StaticValues.Level;

    public float czasIstnieniaKlikniecia = 0.1f;

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        timeStartLevel = 0;
        StaticValues.Mnoznik = 1;
        foreach (var c in Canvases)
            if (c.gameObject.tag == "UI")
                c.GetComponent<Canvas>().sortingOrder = 10;
        Window.GetComponentInChildren<WindowController>().Switch(true);
        ExistingWindow();
    }

    // Update is called once per frame
    void Update()
    {
        timeStartLevel += Time.deltaTime;
        // Because clicks are read only while GameUI is active, showing Pause also stops clicks
        // from scoring or ending the run.
        if (timeStartLevel > 0.2 && Canvases[(int)eCanvases.GameUI].activeSelf)
        {
            SetLevel();
            GetTouchVector();
        }
    }

    private void SetLevel()
    {
        // Thresholds need a score strictly above them. With Mnoznik 1 the score reaches 11 first,
        // which passes only Level2 (10), so lvl2 fires and Mnoznik becomes 2.
        if (StaticValues.Score > StaticValues.Level4 && !lvl4)
        {
            lvl4 = true;
            AnotherLevel(lvls);
            lvls++;
            StaticValues.Level = lvls;
            StaticValues.Mnoznik = 4;
        }
        else if (StaticValues.Score > StaticValues.Level3 && !lvl3)
        {
            lvl3 = true;
            AnotherLevel(lvls);
            lvls++;
            StaticValues.Level = lvls;
            StaticValues.Mnoznik = 3;
        }
        else if (StaticValues.Score > StaticValues.Level2 && !lvl2)
        {
            lvl2 = true;
            AnotherLevel(lvls);
            lvls++;
            StaticValues.Level = lvls;
            StaticValues.Mnoznik = 2;
        }
    }

    /// <summary>
    /// A dark window ends the run, while a lit one adds Mnoznik points and refreshes the labels.
    /// The code goes on after Dead as well, so the moth shows open wings and the click marker until
    /// OffMothClick runs czasIstnieniaKlikniecia seconds later.
    /// </summary>
    public void ClickedOnLightWindow(WindowController wc)
    {
        if (!wc.LightOn)
        {
            GameController.Instance.Dead();
        }
        else
        {
            StaticValues.AddScore();
            GameController.Instance.SetGUI();
        }
        MothClick.SetActive(true);
        Moth.GetComponent<SpriteRenderer>().sprite = MothSprites[(int)EMothSprite.openWings];
        Invoke("OffMothClick", czasIstnieniaKlikniecia);
    }
    /// <summary>
    /// Sets highestX to 12 times one less than the window count. For three windows that is 24, the
    /// x of the third window.
    /// </summary>
    private void ExistingWindow()
    {
        wc = Window.GetComponentsInChildren<WindowController>();
        StaticValues.windowControllers = new List<WindowController>();

        highestX = 12 * (wc.Length - 1);
        foreach (var w in wc)
        {
            StaticValues.windowControllers.Add(w);
        }
    }
    /// <summary>
    /// The new window is placed 12 units past _lastXPosition under Window.
    /// </summary>
    private void CreateAnotherWindow(float _lastXPosition)
    {
        _lastXPosition += 12;
        GameObject otherWindow = Instantiate(WindowPrefab, new Vector3(_lastXPosition, 0, 0), Quaternion.identity, Window.transform);
        // Instantiate takes a world position, so the local position is set again here to place the
        // window within its parent.
        otherWindow.transform.localPosition = new Vector3(_lastXPosition, 0, 0);

        StaticValues.windowControllers.Add(otherWindow.GetComponentInChildren<WindowController>());



        float fakeWindowX = FakeWindow.transform.localPosition.x;
        Debug.Log(fakeWindowX);
        FakeWindow.transform.localPosition = new Vector3(fakeWindowX + 12, 0, 0);

        Vector3 s = AllWindows.transform.localScale;
        // Each added window multiplies the row's scale by 0.72; after two levels it is 0.72 × 0.72
        // ≈ 0.52 of the start.
        s *= 0.72f;
        AllWindows.transform.localScale = s;

        if(_lastXPosition != 0)
        MothObject.transform.localScale *= 0.72f;
        // MothClick is given the row's new scale outright, while MothObject is scaled relative to
        // its own current size.
        MothClick.transform.localScale = s;

    }

    public void AnotherLevel(int _lvl)
    {
        ExistingWindow();
        float allWindowsX = 0;
        // Only levels 1 to 3 have an offset; any other value leaves the row at x 0.
        switch (_lvl)
        {
            case 1:
                allWindowsX = -4.5f;
                break;
            case 2:
                allWindowsX = -6.25f;
                break;
            case 3:
                allWindowsX = -6.75f;
                break;
        }
        AllWindows.transform.localPosition = new Vector3(allWindowsX, 0, 0);
        // ExistingWindow runs first so that highestX counts windows added by earlier levels.
        CreateAnotherWindow(highestX);
    }
    void OffMothClick() { Moth.GetComponent<SpriteRenderer>().sprite = MothSprites[(int)EMothSprite.closeWings]; MothClick.SetActive(false); }
    private void GetTouchVector()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // The Vector3 from ScreenToWorldPoint is narrowed to x and y here.
            Vector2 touchPosition = cam.ScreenToWorldPoint(Input.mousePosition);

            // With a zero direction the ray only hits colliders that overlap the click point
            // itself.
            RaycastHit2D hit = Physics2D.Raycast(touchPosition, Vector2.zero, Mathf.Infinity);
            var click = true;
            if (hit.collider != null)
            {
                
                if (hit.collider.CompareTag("Window"))
                {
                    // The WindowController must be on the same object as the tagged collider.
                    ClickedOnLightWindow(hit.collider.gameObject.GetComponent<WindowController>());
                }
                else if (hit.collider.CompareTag("UI"))
                {
                    // Clicks on UI pause the game and leave the moth where it was.
                    click = false;
                    GameController.Instance.Pasue();
                }
                else
                {
                    Dead();
                }
                if(click)
                    MothObject.transform.SetPositionAndRotation(new Vector3(touchPosition.x, touchPosition.y, 0), Quaternion.identity);
            }
            else
            {
                // A click on empty space also ends the run.
                Dead();
            }
        }
    }

    void Dead()
    {
        GameController.Instance.Dead();
    }
}
