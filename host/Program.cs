// The start: does the Unity engine's part. It builds the menu (scene 0) and the game (scene 1) as their
// scene files would, runs the frames, reads typed commands and prints the screen after each.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// `press NAME` calls onClick while the button is shown.
class Button : Component
{
    /// <summary>
    /// Set by the builders below. Main's press command calls it at once, before the frame runs, so
    /// a press needs no pointer position.
    /// </summary>
    public Action onClick;
}

static class Program
{
    static void Main()
    {
        Application.version = typeof(Program).Assembly.GetName().Version.ToString(3);
        // Index 0 builds the menu and index 1 the game. LoadScene only records the index; the
        // Frame call below builds and wakes the scene, so the first screen already shows the menu.
        SceneManager.scenes = new Func<GameObject[]>[] { BuildMenu, BuildGame };
        SceneManager.LoadScene(0);
        SceneManager.Frame();
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // The line is split on single spaces. An empty line gives an empty first word, which
            // the default case skips with no frame and no screen.
            string[] words = line.Split(' ');
            int frames = 1;
            switch (words[0])
            {
                case "tap":
                    // This holds for one frame only, because Frame clears the mouse flag and the
                    // key after the invocations run.
                    Input.mouseButtonDown = true;
                    Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                    break;
                case "key":
                    // An unknown key name leaves keyDown at None, since TryParse writes the
                    // default value when it fails.
                    Enum.TryParse(words[1], out Input.keyDown);
                    break;
                case "wait":
                    // Seconds become whole frames at 64 a second, rounded up: wait 0.2 gives 12.8,
                    // so 13 frames. Wait 0 runs no frame but still prints a screen.
                    frames = (int)Math.Ceiling(float.Parse(words[1]) / Time.deltaTime);
                    break;
                case "press":
                    // Only buttons on active objects are found. An unknown name does nothing,
                    // though a frame still runs and a screen is printed.
                    Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == words[1])?.onClick();
                    break;
                default:
                    continue;
            }
            for (int i = 0; i < frames; i++)
                SceneManager.Frame();
            Print();
        }
    }

    static void Print()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex);
        // Walks every active object in tree order, so the root order returned by the builders
        // fixes the printed order. The closing blank line tells a reader that the screen is
        // complete.
        foreach (Transform shown in Object.FindObjectsOfType<Transform>())
        {
            GameObject o = shown.gameObject;
            if (o.GetComponent<Canvas>() != null)
                Console.WriteLine("canvas " + o.name);
            if (o.GetComponent<Text>() != null)
                Console.WriteLine("text " + o.GetComponent<Text>().text);
            if (o.GetComponent<Button>() != null)
                Console.WriteLine("button " + o.name);
            if (o.GetComponent<BoxCollider2D>() != null)
                Console.WriteLine("tap " + Shown(o));
            // In the menu scene Instance is null, so no object matches. The scale is printed with
            // up to three decimals, for example 0.72.
            if (o == MenuController.Instance?.MothObject)
                Console.WriteLine(Shown(o) + " scale " + shown.localScale.x.ToString("0.###"));
        }
        Console.WriteLine();
    }

    // Name, screen point and shown children: a window's inside and lamp, the moth's wings and click.
    static string Shown(GameObject o)
    {
        // The camera sits at x 6 with size 5 and a height of 200 pixels, so one unit is 20 pixels.
        // A window at world x -12 lands at (-12-6)*20+600 = 240, and world y 0 lands at 100.
        Vector3 point = MenuController.Instance.cam.WorldToScreenPoint(o.transform.position);
        // Skip(1) drops the object's own Transform, which comes first. Inactive children, such as
        // MothClick before it is shown, are left out.
        return o.name + " at " + Math.Round(point.x) + " " + Math.Round(point.y)
            + string.Concat(o.GetComponentsInChildren<Transform>().Skip(1).Select(t => " " + (t.gameObject.GetComponent<SpriteRenderer>()?.sprite.name ?? t.gameObject.name)));
    }

    static GameObject[] BuildMenu()
    {
        var menu = new GameObject("Menu");
        var manager = menu.AddComponent<SceneManagerMoth>();
        manager.version = Child("version", menu).AddComponent<Text>();
        AddButton("Play", menu, manager.Game);
        AddButton("Exit", menu, manager.Exit);
        return new[] { menu };
    }

    static GameObject[] BuildGame()
    {
        var root = new GameObject("GameController");
        var game = root.AddComponent<GameController>();
        var menu = root.AddComponent<MenuController>();
        // Pause and GameUI carry the UI tag. The three canvases are roots and are printed in this
        // order, after the controller and the camera.
        GameObject pause = Child("Pause", null, tag: "UI"), ui = Child("GameUI", null, tag: "UI"), world = Child("Game", null);
        menu.Canvases = new[] { pause, ui, world };
        foreach (GameObject canvas in menu.Canvases)
            canvas.AddComponent<Canvas>();
        AddButton("Resume", pause, game.UnPasue);
        game.Score = Child("Score", ui).AddComponent<Text>();
        game.HighScore = Child("HighScore", ui).AddComponent<Text>();
        // At local (26, 4), with a 4 by 2 collider, the pause tap shows at screen point 1000 180.
        Child("PauseButton", ui, 26, 4, "UI").AddComponent<BoxCollider2D>().size = new Vector2(4, 2);

        // One Window asset is shared by every window and by the prefab. Its inside sprites are
        // named lit and dark for the printout.
        var asset = new Window { inside = new[] { new Sprite { name = "lit" }, new Sprite { name = "dark" } } };
        menu.AllWindows = Child("AllWindows", world);
        menu.Window = Child("Window", menu.AllWindows, -12);
        // Three windows 12 units apart, under Window at -12, sit at world x -12, 0 and 12, which
        // is screen x 240, 480 and 720.
        for (int i = 0; i < 3; i++)
            NewWindow(asset, menu.Window, 12 * i);
        // Having no parent and not being returned as a root, the prefab is never found or updated.
        // It serves only as the original for Instantiate.
        menu.WindowPrefab = NewWindow(asset, null, 0);
        // Local x 36 under Window gives world x 24 and screen x 960, one slot past the third
        // window.
        menu.FakeWindow = Child("FakeWindow", menu.Window, 36);
        menu.FakeWindow.AddComponent<BoxCollider2D>().size = new Vector2(8, 10);

        menu.MothObject = Child("MothObject", world, 6, -4);
        menu.Moth = Child("Moth", menu.MothObject);
        menu.MothSprites = new[] { new Sprite { name = "closeWings" }, new Sprite { name = "openWings" } };
        menu.Moth.AddComponent<SpriteRenderer>().sprite = menu.MothSprites[0];
        menu.MothClick = Child("MothClick", menu.MothObject);
        menu.MothClick.SetActive(false);
        menu.cam = Child("cam", null, 6).AddComponent<Camera>();
        return new[] { root, menu.cam.gameObject, pause, ui, world };
    }

    // WindowPrefab has no parent and stays out of the scene.
    static GameObject NewWindow(Window asset, GameObject parent, float x)
    {
        GameObject window = Child("Window", parent, x, tag: "Window");
        window.AddComponent<BoxCollider2D>().size = new Vector2(8, 10);
        var controller = window.AddComponent<WindowController>();
        controller.w = asset;
        controller.inside = Child("inside", window).AddComponent<SpriteRenderer>();
        controller.inside.sprite = asset.inside[(int)Window.eInside.LightOff];
        controller.lamps = Enumerable.Range(0, 3).Select(i => Child("lamp " + i, window, 2 * i - 2, 4)).ToArray();
        return window;
    }

    static void AddButton(string name, GameObject parent, Action onClick)
    {
        Child(name, parent).AddComponent<Button>().onClick = onClick;
    }

    static GameObject Child(string name, GameObject parent, float x = 0, float y = 0, string tag = "Untagged")
    {
        var child = new GameObject(name) { tag = tag };
        child.transform.localPosition = new Vector3(x, y, 0);
        if (parent != null)
            child.transform.SetParent(parent.transform);
        return child;
    }
}
