// The host: does the engine's part for the game's scripts. It builds each scene's objects, runs the
// frames and turns the commands typed on standard input into input, one frame each.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The constructor has already loaded Main_menu, so this first status is printed before any command
// is read.
var host = new Host();
Console.WriteLine(host.Status());
string line;
// The loop ends at the end of input or once Application.Quit has set quit. Each command's status
// is printed after whatever the scripts and stubs printed while it ran.
while (!host.quit && (line = Console.ReadLine()) != null)
    Console.WriteLine(host.Run(line));

public class Host
{
    public bool quit;
    /// <summary>
    /// HashSet.Add returns false for an object already present. So Where(awakened.Add) and
    /// Where(started.Add) yield only objects not yet called, and mark them in the same pass. Load
    /// empties both sets along with the old scene's objects.
    /// </summary>
    readonly HashSet<GameObject> awakened = new(), started = new();

    public Host()
    {
        // At 1080 by 1920 pixels, with the camera's orthographicSize of 5, the view is 10 units
        // high and 5.625 wide. For example, touch 540 480 maps to world x = (0.5 - 0.5) * 5.625 =
        // 0 and y = (0.25 - 0.5) * 10 = -2.5.
        Screen.width = 1080;
        Screen.height = 1920;
        // With a fixed step of 0.1 s, wait 10 is one second of game time.
        Time.deltaTime = 0.1f;
        // The handler is subscribed before the first scene loads, so a quit raised by any script,
        // even in its first Awake, stops the loop and any remaining waits.
        Application.quitting += () => quit = true;
        SceneManager.LoadScene("Main_menu");
        // LoadScene only records the request. TakeRequest makes it the active scene and returns
        // it, so Load builds the menu now rather than after a first frame.
        Load(SceneManager.TakeRequest());
    }

    // Runs one command: `touch X Y`, `drag X Y` (pixels from the bottom left), `wait N`, `hit`,
    // `click NAME` or `back`; returns what the screen shows afterwards.
    public string Run(string command)
    {
        // An empty line gives no first word. The null then falls to default, which returns the
        // help text and runs no frame.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "touch":
            case "drag":
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]));
                // Scripts read the position from Input.mousePosition, but they see whether it was
                // a press or a drag only in OnGUI, through Event.current.
                Frame(null, words[0] == "touch" ? EventType.MouseDown : EventType.MouseDrag);
                break;
            case "wait":
                // This stops early if a frame quits. An N of zero or less runs no frame and just
                // reports the status.
                for (int i = int.Parse(words[1]); i > 0 && !quit; i--) Frame();
                break;
            case "hit":
                // The null-conditional call skips its argument too. So with no active
                // Player-tagged object, the obstacle is never looked up and hit only runs a frame.
                Frame(() => GameObject.FindGameObjectWithTag("Player")?.SendMessage("OnTriggerEnter2D", GameObject.Find("obstacle").GetComponent<Collider2D>()));
                break;
            case "click":
                // Find returns only active objects, so a hidden or unknown name, or an object
                // without a Button, does nothing beyond the frame.
                Frame(() => GameObject.Find(words[1])?.GetComponent<Button>()?.onClick.Invoke());
                break;
            case "back":
                // The key is set before the frame so that Update sees GetKeyDown(Escape). Frame
                // clears it after OnGUI, so one back press lasts exactly one frame.
                Input.keyDown = KeyCode.Escape;
                Frame();
                break;
            default:
                return "commands: touch X Y, drag X Y, wait N, hit, click NAME, back";
        }
        return Status();
    }

    // One frame: Awake and Start for objects newly active, the command's own event, Update, OnGUI,
    // then the scene load that a script asked for (Awake and Start for its objects at once).
    void Frame(Action input = null, EventType mouse = EventType.Repaint)
    {
        Wake();
        input?.Invoke();
        // Active() is taken again here, so an object hidden by the input step gets no Update. An
        // object shown but not yet started waits for the next frame's Wake.
        foreach (GameObject g in Active().Where(started.Contains)) g.SendMessage("Update");
        // Frames without a touch or drag get Repaint, set after Update and before OnGUI.
        Event.current = new Event { type = mouse };
        foreach (GameObject g in Active().Where(started.Contains)) g.SendMessage("OnGUI");
        Input.keyDown = KeyCode.None;
        // Loading last lets every script finish the frame in the old scene. A request made during
        // Load's own Awake or Start waits until the end of the next frame.
        string next = SceneManager.TakeRequest();
        if (next != null) Load(next);
    }

    void Wake()
    {
        // Every Awake in the batch runs before any Start. Objects activated later get both at the
        // start of the next frame.
        foreach (GameObject g in Active().Where(awakened.Add)) g.SendMessage("Awake");
        foreach (GameObject g in Active().Where(started.Add)) g.SendMessage("Start");
    }

    /// <summary>
    /// This is a copied list, so a script that creates an object during SendMessage does not alter
    /// the collection being walked.
    /// </summary>
    static List<GameObject> Active() => GameObject.scene.Where(g => g.activeInHierarchy).ToList();

    public string Status()
    {
        string scene = SceneManager.GetActiveScene().name;
        if (quit) return scene + ": quit";
        if (scene == "Main_menu") return scene + ": mute label " + GameObject.Find("mute_button").GetComponentInChildren<Text>().text;
        if (scene != "Game") return scene;
        // While the controller is inactive, Find gives null, and the status shows it as hidden.
        Transform boat = GameObject.Find("Swimmer").transform, controller = GameObject.Find("controller")?.transform;
        Animator animator = boat.GetComponent<Animator>();
        // For a rotation about z alone, z = sin(a/2) and w = cos(a/2), so 2 * atan2(z, w) recovers
        // a in radians. The identity rotation (0, 0, 0, 1) gives a heading of 0.
        string status = $"Game: score {Text("Score")}, boat {Show(boat.position)} heading {2 * Math.Atan2(boat.rotation.z, boat.rotation.w) * 180 / Math.PI:0;-0;0}"
            + $", controller {(controller == null ? "hidden" : Show(controller.position))}, stay {animator.GetBool("stay")}"
            + $"{(animator.enabled ? "" : " (stopped)")}, swim {(controller?.GetComponent<AudioSource>().isPlaying == true ? "on" : "off")}"
            + $", hints alpha {GameObject.Find("controller help").GetComponent<Image>().color.a:0.00}/{GameObject.Find("Pull to start").GetComponent<Text>().color.a:0.00}";
        // Find sees lose_menu only while it is active, so this part appears only once a script has
        // shown the menu.
        return GameObject.Find("lose_menu") == null ? status : status + $", lose menu: score {Text("lose_menu_score")}, best {Text("lose_menu_maxscore")}";
    }

    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    static string Show(Vector3 p) => $"({p.x:0.00;-0.00;0.00}, {p.y:0.00;-0.00;0.00})";

    // Builds the scene's objects as the editor would have laid them out; the old scene's objects go.
    void Load(string scene)
    {
        // Old objects are only dropped from the list; nothing is called on them.
        GameObject.scene.Clear();
        awakened.Clear();
        started.Clear();
        // Every scene gets a camera at the origin tagged MainCamera, which is how Camera.main
        // finds it.
        GameObject camera = Object("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        switch (scene)
        {
            case "Main_menu":
                Button("start_game_button");
                Object("mute label", Button("mute_button")).AddComponent<Text>();
                Button("rate_button");
                Button("records_button");
                Button("exit_button");
                break;
            case "Game":
                GameObject swimmer = Object("Swimmer", null, 0, 2.5f), controller = Object("controller", null, 0, -2.5f);
                GameObject score = Object("Score"), loseMenu = Object("lose_menu");
                swimmer.tag = "Player";
                swimmer.AddComponent<GameCtrl>();
                Collision collision = swimmer.AddComponent<Collision>();
                swimmer.AddComponent<Ads>();
                swimmer.AddComponent<Animator>();
                Controller steering = controller.AddComponent<Controller>();
                (steering.controller, steering.boat, steering.Score, steering.speed, steering.r_speed) = (controller.transform, swimmer.transform, score, 10, 5);
                controller.AddComponent<AudioSource>();
                score.AddComponent<Text>().text = "0";
                GameObject help = Object("controller help"), pull = Object("Pull to start");
                help.AddComponent<Image>();
                pull.AddComponent<Text>();
                help.AddComponent<HideOnStart>().Swimmer = pull.AddComponent<HideOnStart>().Swimmer = swimmer;
                loseMenu.AddComponent<AudioSource>();
                (collision.boat, collision.lose_menu, collision.controller, collision.game_score) = (swimmer, loseMenu, controller, score);
                (collision.lose_menu_score = Object("lose_menu_score", loseMenu)).AddComponent<Text>();
                (collision.lose_menu_maxscore = Object("lose_menu_maxscore", loseMenu)).AddComponent<Text>();
                Button("restart_button", loseMenu);
                Button("main_menu_button", loseMenu);
                Button("sharescene_button", loseMenu);
                // Hiding the parent also hides its texts and buttons, because activeInHierarchy
                // checks parents. Find and Wake then skip them until the menu is shown.
                loseMenu.SetActive(false);
                // This object exists only so that hit has a Collider2D to pass.
                Object("obstacle").AddComponent<Collider2D>();
                break;
            case "Record":
                foreach (string name in new[] { "share_button", "main_menu_button" })
                {
                    GameObject button = Button(name);
                    button.tag = "hide_on_share";
                    button.AddComponent<Image>();
                    Object(name + " icon", button).AddComponent<Image>();
                }
                break;
        }
        // Awake and Start for the new objects run now, so the status returned for the command
        // already reflects them.
        Wake();
    }

    static GameObject Object(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        g.transform.position = new Vector3(x, y);
        g.transform.SetParent(parent?.transform);
        return g;
    }

    /// <summary>
    /// Every button, in any scene, carries a Button for its onClick, the Buttons script and an
    /// AudioSource.
    /// </summary>
    static GameObject Button(string name, GameObject parent = null)
    {
        GameObject button = Object(name, parent);
        button.AddComponent<Button>();
        button.AddComponent<Buttons>();
        button.AddComponent<AudioSource>();
        return button;
    }
}
