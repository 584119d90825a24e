// Plays the host's part that Unity plays for the game: builds each scene's objects (art is blank),
// runs the player loop of the stand-in in stubs/UnityEngine, and takes the player's input and the
// collisions as typed lines (see README.md).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Reads the commands from standard input until it ends or the game quits.
    /// </summary>
    public static void Main() { Play(Console.In); }

    /// <summary>
    /// Each scene builder is keyed by the name the scripts pass to Application.LoadLevel.
    /// OnLevelWasLoaded receives a scene's position among these keys, so the registration order
    /// sets the index. With only additions, loadLevel is 0, loadLevelPage2 is 1, Level n is n+1,
    /// and Level 51 (all levels complete) is 52.
    /// </summary>
    public static void Play(TextReader input)
    {
        // With the invariant culture, typed numbers such as "0.5" parse, and Show prints "1.5"
        // with a dot, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        PlayerLoop.scenes["loadLevel"] = () => LevelSelect(1);
        PlayerLoop.scenes["loadLevelPage2"] = () => LevelSelect(2);
        for (int n = 1; n <= 50; n++) PlayerLoop.scenes["Level " + n] = Level;
        PlayerLoop.scenes["Level 51"] = AllLevelsComplete;
        PlayerLoop.scenes["gameOver"] = GameOver;
        PlayerLoop.scenes["highScores"] = HighScores;
        // LoadLevel only records the name. The scene is built at the end of the first Frame, which
        // also awakes and starts its behaviours before any command arrives.
        Application.LoadLevel("loadLevel");
        PlayerLoop.Frame();
        string line;
        while (!PlayerLoop.quit && (line = input.ReadLine()) != null) Do(line.Split(' '));
        // When input ends first, this still sends OnApplicationQuit to the live objects.
        if (!PlayerLoop.quit) Application.Quit();
    }

    /// <summary>
    /// An input command first sets its input or sends its message, then runs exactly one frame. The
    /// one-frame inputs (press, touch) are cleared at the end of that frame. Axis values stay until
    /// changed.
    /// </summary>
    static void Do(string[] w)
    {
        switch (w[0])
        {
            case "frames":
                // "frames 0" or a negative count runs nothing. A quit during any frame stops the
                // rest.
                for (int i = int.Parse(w[1]); i > 0 && !PlayerLoop.quit; i--) PlayerLoop.Frame();
                return;
            case "show":
                Show();
                return;
            case "axis":
                PlayerLoop.axes[w[1]] = float.Parse(w[2]);
                break;
            case "press":
                PlayerLoop.buttonDown = w[1];
                break;
            case "touch":
                Touch t = new Touch();
                // Any phase word other than "began" gives Moved. "touch moved 5" adds a touch
                // whose deltaPosition is (5, 0).
                t.phase = w[1] == "began" ? TouchPhase.Began : TouchPhase.Moved;
                if (w.Length > 2) t.deltaPosition = new Vector2(float.Parse(w[2]), 0f);
                PlayerLoop.touches.Add(t);
                break;
            case "click":
                // Find sees only active objects, so a name that is missing or inactive makes
                // GetComponent fail on null.
                GameObject.Find(w[1]).GetComponent<Button>().onClick.Invoke();
                break;
            case "type":
                // The text is every word after the field's name, joined again with single spaces:
                // "type InputFieldEnterName Blue Team" sets "Blue Team".
                GameObject.Find(w[1]).GetComponent<InputField>().text = string.Join(" ", w, 2, w.Length - 2);
                break;
            case "hit":
                // Both objects need a Collider. The contact point carries only the x given.
                Collider a = GameObject.Find(w[1]).GetComponent<Collider>(), b = GameObject.Find(w[2]).GetComponent<Collider>();
                Vector3 point = new Vector3(float.Parse(w[3]), 0f, 0f);
                // Both sides enter, then both exit, all before the one frame runs: a enter, b
                // enter, a exit, b exit.
                foreach (string message in new[] { "OnCollisionEnter", "OnCollisionExit" })
                {
                    Collide(a, b, point, message);
                    Collide(b, a, point, message);
                }
                break;
            case "enter":
                // Only the first object is told, and it receives the second object's collider.
                GameObject.Find(w[1]).SendMessage("OnTriggerEnter", GameObject.Find(w[2]).GetComponent<Collider>());
                break;
            default:
                // An unknown command runs no frame.
                Console.WriteLine("unknown line: " + string.Join(" ", w));
                return;
        }
        PlayerLoop.Frame();
    }

    /// <summary>
    /// The receiver is passed as thisCollider, so each side sees its own collider first in the
    /// contact.
    /// </summary>
    static void Collide(Collider self, Collider other, Vector3 point, string message)
    {
        ContactPoint contact = new ContactPoint { thisCollider = self, otherCollider = other, point = point };
        self.gameObject.SendMessage(message, new Collision { contacts = new[] { contact } });
    }

    /// <summary>
    /// Prefabs are not listed among the scene objects, so they never show. A ball at x 1.5 with
    /// width 2 prints "Ball(Clone) x=1.5 width=2", because "0.##" drops trailing zeros.
    /// </summary>
    static void Show()
    {
        foreach (GameObject g in PlayerLoop.objects)
        {
            Renderer r = g.GetComponent<Renderer>();
            Rigidbody body = g.GetComponent<Rigidbody>();
            Text text = g.GetComponent<Text>();
            // Inactive objects are skipped, as are those with neither a Renderer nor a Text
            // (panels, DeathField).
            if (!g.activeInHierarchy || (!r && !text)) continue;
            string s = g.name + " x=" + g.transform.position.x.ToString("0.##") + " width=" + g.transform.localScale.x.ToString("0.##");
            if (r && !r.enabled) s += " hidden";
            // A kinematic body shows no force, because AddForce keeps none while isKinematic is
            // set.
            if (body) s += body.isKinematic ? " kinematic" : " force=" + body.force.x.ToString("0.##") + "," + body.force.y.ToString("0.##");
            if (text) s += " \"" + text.text + "\"";
            Console.WriteLine(s);
        }
    }

    /// <summary>
    /// A null parent leaves the object at the top level, as HighScores uses for its buttons.
    /// </summary>
    static GameObject Child(string name, Transform parent)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        return g;
    }

    static Button Button(string name, Transform parent)
    {
        GameObject g = Child(name, parent);
        g.AddComponent<Image>();
        return g.AddComponent<Button>();
    }

    /// <summary>
    /// Page 1 holds levels 1 to 25 and page 2 holds 26 to 50: 25·2−24 = 26 up to 50.
    /// </summary>
    static void LevelSelect(int page)
    {
        Transform canvas = new GameObject("CanvasPage" + page).transform;
        GameObject panel = Child("PanelLevels", canvas);
        panel.AddComponent<loadLevelPanelScript>().newSprite = new Sprite { name = "unlocked" };
        for (int n = 25 * page - 24; n <= 25 * page; n++)
        {
            Button level = Button("ButtonLevel" + n, panel.transform);
            // Each level button's click goes to the loadLevelScript on that same button.
            level.onClick = level.gameObject.AddComponent<loadLevelScript>().LoadLevel;
            Child("TextLevel" + n, level.transform).AddComponent<Text>();
        }
        Transform controls = Child("PanelControlButtons", canvas).transform;
        // Page 1 gets ButtonPage2, wired to LoadPage2, and page 2 gets ButtonPage1, wired to
        // LoadPage1.
        Button b = Button("ButtonPage" + (3 - page), controls);
        loadLevelPanelScript s = b.gameObject.AddComponent<loadLevelPanelScript>();
        b.onClick = page == 1 ? (Action)s.LoadPage2 : s.LoadPage1;
        b = Button("ButtonHighScores", controls);
        b.onClick = b.gameObject.AddComponent<loadLevelPanelScript>().LoadHighScores;
        b = Button("ButtonQuit", controls);
        b.onClick = b.gameObject.AddComponent<loadLevelPanelScript>().QuitGame;
    }

    /// <summary>
    /// The name is what PlayOneShot prints as "sound &lt;name&gt;".
    /// </summary>
    static AudioClip Clip(string name, float length)
    {
        return new AudioClip { name = name, length = length };
    }

    /// <summary>
    /// Gives the object a collider to be hit and a renderer so that Show lists it. Only x and the x
    /// scale vary.
    /// </summary>
    static GameObject Thing(GameObject g, float x, float width)
    {
        g.transform.position = new Vector3(x, 0f, 0f);
        g.transform.localScale = new Vector3(width, 1f, 1f);
        g.AddComponent<AudioSource>();
        g.AddComponent<Collider>();
        g.AddComponent<Renderer>();
        return g;
    }

    /// <summary>
    /// All 50 levels build the same layout. The ball is a prefab that scripts instantiate. It
    /// starts kinematic, so forces are ignored until a script clears that.
    /// </summary>
    static void Level()
    {
        GameObject ball = Thing(PlayerLoop.Prefab("Ball"), 0f, 2f);
        ball.tag = "Ball";
        ball.AddComponent<Rigidbody>().isKinematic = true;
        ball.AddComponent<ballScript>();

        paddleScript p = Thing(new GameObject("Paddle"), -20f, 8f).AddComponent<paddleScript>();
        p.paddleSpeed = 60f;
        p.fastPaddleSpeed = 90f;
        p.ballSpeed = 600f;
        p.fastBallSpeed = 900f;
        p.ballPreFab = ball;
        p.impact = Clip("paddleImpact", 0.5f);
        p.expandAudio = Clip("expand", 1f);
        p.loseLifeAudio = Clip("loseLife", 1f);

        // The empty last entry stands for the hard brick, which gets two hit points and no
        // power-up.
        string[] powerUps = { "3Balls", "Expand", "Life", "SemiAuto", "Sticky", "" };
        for (int i = 0; i < powerUps.Length; i++)
        {
            // Bricks sit 14 apart from x = −55: −55, −41, −27, −13, 1 and 15 (BrickHard).
            GameObject brick = Thing(new GameObject("Brick" + (i < 5 ? powerUps[i] : "Hard")), -55f + 14f * i, 10f);
            brick.tag = "Brick";
            brickScript s = brick.AddComponent<brickScript>();
            s.impact = Clip("brickImpact", 1f);
            s.hardStone = Clip("hardStone", 0.5f);
            if (i == 5) s.hitPoints = 2;
            else
            {
                s.powerUpFlag = true;
                // Each of the five power-up bricks has its own prefab. The ball prefab is passed
                // so the 3Balls power-up can clone it.
                s.powerUpPreFab = PowerUp(powerUps[i], ball);
            }
        }

        // DeathField has no Renderer, so Show skips it, but "hit" and "enter" can still reach it
        // by name.
        GameObject deathField = new GameObject("DeathField");
        deathField.AddComponent<AudioSource>();
        deathField.AddComponent<Collider>();
        deathField.AddComponent<deathFieldScript>().impact = Clip("death", 1f);
    }

    static GameObject PowerUp(string kind, GameObject ball)
    {
        // The power-up's Rigidbody is not kinematic, so forces added to its clones add up and Show
        // prints them.
        GameObject g = Thing(PlayerLoop.Prefab("PowerUp" + kind), 0f, 3f);
        g.AddComponent<Rigidbody>();
        AudioClip impact = Clip("powerUp", 1f);
        // An unknown kind gets only the shared parts and no script.
        switch (kind)
        {
            case "3Balls":
                powerUp3BallsScript balls = g.AddComponent<powerUp3BallsScript>();
                balls.impact = impact;
                balls.ballPreFab = ball;
                break;
            case "Expand": g.AddComponent<powerUpExpandScript>().impact = impact; break;
            case "Life": g.AddComponent<powerUpLifeScript>().impact = impact; break;
            case "SemiAuto": g.AddComponent<powerUpSemiAutoScript>().impact = impact; break;
            case "Sticky": g.AddComponent<powerUpStickyScript>().impact = impact; break;
        }
        return g;
    }

    static void AllLevelsComplete()
    {
        GameObject g = new GameObject("AllLevelsComplete");
        g.AddComponent<AudioSource>();
        // The victory song's length is 5 game seconds.
        g.AddComponent<allLevelsCompleteScript>().vSong = Clip("victorySong", 5f);
    }

    static void GameOver()
    {
        gameOverScript s = new GameObject("GameOver").AddComponent<gameOverScript>();
        Transform panel = new GameObject("PanelEnterName").transform;
        Child("TextEnterName", panel).AddComponent<Text>().text = "New high score! Your name:";
        Child("InputFieldEnterName", panel).AddComponent<InputField>();
        // The Done button calls DoneEnteringName on the separate GameOver object's script.
        Button("ButtonDone", panel).onClick = s.DoneEnteringName;
    }

    static void HighScores()
    {
        GameObject viewport = new GameObject("ViewportHighScores");
        viewport.AddComponent<ScrollRect>();
        GameObject content = Child("ContentHighScores", viewport.transform);
        // Ten empty rows, TextHighScore1 to TextHighScore10, are created under the content.
        for (int i = 1; i <= 10; i++) Child("TextHighScore" + i, content.transform).AddComponent<Text>();
        content.AddComponent<highScoreScript>();
        Button play = Button("ButtonPlay", null);
        // A second highScoreScript, on the Play button, takes both buttons' clicks. It also gets
        // its own Awake and Start, like the one on the content.
        highScoreScript h = play.gameObject.AddComponent<highScoreScript>();
        play.onClick = h.LoadPage1;
        Button("ButtonQuit", null).onClick = h.QuitGame;
    }
}
