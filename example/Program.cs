// The example host: it does Unity's part for the scripts in src/. It builds the menu and track
// scenes from the real classes (blank placeholders for art), runs frames on the engine stand-in,
// takes typed steps as a player's clicks and prints what the screen shows after each.
//   dotnet run --project example -- [--online] [--visits N] [--scene N] STEP ...
// --scene N starts in build scene N instead of the menu (0), as Unity plays an open scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes, plays the steps and prints the screen.
/// </summary>
public static class Program
{
    /// <summary>
    /// Every track built by BuildTrack gets this same limit as its GameController's levelMaxTime,
    /// whatever the level index.
    /// </summary>
    const float LevelMaxTime = 120;
    /// <summary>
    /// Maps each showroom car to its paint material, so that Show can print the car's colour. Only
    /// the menu's cars are ever added.
    /// </summary>
    static readonly Dictionary<GameObject, Material> paint = new Dictionary<GameObject, Material>();

    public static void Main(string[] args)
    {
        // Makes float.Parse of step arguments and every printed number use '.' as the decimal
        // point on any machine locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        int next = 0, scene = 0;
        // Options are read only while arguments start with "--". The first argument that doesn't
        // is the first step. An unknown option is skipped, and --visits or --scene with no value
        // after it throws.
        for (; next < args.Length && args[next].StartsWith("--"); next++)
        {
            if (args[next] == "--online")
            {
                Engine.online = true;
            }
            else if (args[next] == "--visits")
            {
                // Set before any scene object exists, so the value is already in place when
                // MenuController wakes.
                MenuController.videoReklamSay = int.Parse(args[++next]);
            }
            else if (args[next] == "--scene")
            {
                scene = int.Parse(args[++next]);
            }
        }
        // Must be set before any load: Engine.Frame calls it when a load finishes, after the old
        // scene's objects are destroyed.
        Engine.buildScene = BuildTrack;
        if (scene == 0)
        {
            BuildMenu();
        }
        else
        {
            // No menu is built here. The load finishes after LoadTime / FrameTime = 0.5 * 64 = 32
            // frames, and then BuildTrack runs for this index.
            Application.LoadLevelAsync(scene);
            while (Application.loadedLevel != scene)
            {
                Engine.Frame();
            }
        }
        // Objects built during a frame get Start only on the next frame. The first frame runs
        // Start and Update; the second lets anything set in Start be updated once before the first
        // print.
        Engine.Frame();
        Engine.Frame();
        Show("start");
        // Steps stop early once Application.Quit has set Engine.quit; any steps left are ignored.
        for (; next < args.Length && !Engine.quit; next++)
        {
            Step(args[next]);
            Show(args[next]);
        }
    }

    /// <summary>
    /// Plays one step, then two frames so that the screen settles: a menu button, esc,
    /// wait:SECONDS, drift:SCORE:MULTIPLIER, slide:SPEED, hit or finish.
    /// </summary>
    static void Step(string step)
    {
        // The first part names the step and the rest are its arguments: "drift:1500:3" gives
        // drift, 1500, 3.
        string[] part = step.Split(':');
        if (part[0] == "esc")
        {
            // Frame clears the key at its end, so Input.GetKeyDown sees Escape in this one frame
            // only, like a single press.
            Engine.Frame(KeyCode.Escape);
            Engine.Frame();
            return;
        }
        if (part[0] == "wait")
        {
            // FrameTime is 1/64, so wait:1.5 runs exactly 96 frames. wait:0.01 still runs one
            // frame, because any positive time enters the loop.
            for (float left = float.Parse(part[1]); left > 0 && !Engine.quit; left -= Engine.FrameTime)
            {
                Engine.Frame();
            }
            return;
        }
        // Find returns only active objects, so the car exists only in a track scene. The
        // GameController is looked up only then, since BuildTrack makes both.
        GameObject car = GameObject.Find("PlayerCar");
        GameController game = car == null ? null : GameObject.Find("GameController").GetComponent<GameController>();
        MenuController menu = GameObject.Find("Menu")?.GetComponent<MenuController>();
        // A menu step is the name of a public instance method declared on MenuController itself,
        // not an inherited one such as Invoke. The match is case-sensitive.
        MethodInfo button = typeof(MenuController).GetMethod(part[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        // The track steps are recognised only when a player car exists. In the menu these names
        // fall through to the button lookup.
        if (game != null && part[0] == "drift")
        {
            // As the full game's car controller leaves the live combo and its texts.
            game.driftScore = float.Parse(part[1]);
            // A drift step needs both arguments; a missing one throws here.
            game.carpiZaman = float.Parse(part[2]);
            game.anlikDrift.text = part[1];
            game.carpiZamanText.text = "x" + part[2];
        }
        else if (game != null && part[0] == "slide")
        {
            // Sets the velocity along the car's right axis. With no rotation that axis is (1, 0,
            // 0), so slide:5 gives (5, 0, 0).
            car.GetComponent<Rigidbody>().velocity = car.transform.right * float.Parse(part[1]);
        }
        else if (game != null && (part[0] == "hit" || part[0] == "finish"))
        {
            // The Barrier is solid, so the car's behaviours get OnCollisionEnter. The Finish is a
            // trigger, so they get OnTriggerEnter instead.
            Engine.Touch(car, GameObject.Find(part[0] == "hit" ? "Barrier" : "Finish").GetComponent<Collider>());
        }
        else if (menu != null && button != null && button.GetParameters().Length == part.Length - 1)
        {
            // Every argument is converted to the first parameter's type. For a method taking an
            // int, "name:3" invokes it with 3. With no arguments, null is passed, as Invoke
            // expects for a parameterless method.
            object[] arguments = part.Skip(1).Select(a => Convert.ChangeType(a, button.GetParameters()[0].ParameterType)).ToArray();
            button.Invoke(menu, arguments.Length > 0 ? arguments : null);
        }
        else
        {
            // An unknown step still runs the two frames below, and its screen is printed.
            Console.WriteLine("unknown step here: " + step);
        }
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>
    /// The menu scene: sound, showroom cars, the seven panels with their contents, and
    /// MenuController, woken once its fields are set as a scene file would set them.
    /// </summary>
    static void BuildMenu()
    {
        Sound();
        GameObject root = new GameObject("Menu");
        // The root stays inactive while its fields are filled, so MenuController's Awake waits for
        // SetActive(true) at the end. Without this, Awake would run inside AddComponent with every
        // reference null.
        root.SetActive(false);
        MenuController menu = root.AddComponent<MenuController>();
        menu.carShow = new GameObject[10];
        menu.arabaColor = new Material[10];
        // Only Car0 starts active. Prices step by 2500: index 0 costs 0 and index 3 costs 7500.
        for (int i = 0; i < 10; i++)
        {
            menu.carShow[i] = new GameObject("Car" + i);
            menu.carShow[i].AddComponent<Dondurme>();
            menu.carShow[i].SetActive(i == 0);
            paint[menu.carShow[i]] = menu.arabaColor[i] = new Material { name = "CarPaint" + i };
            menu.carPara[i] = 2500 * i;
        }
        // Fifteen tracks with the same 2500 steps, each given a named placeholder sprite that Show
        // prints.
        for (int i = 0; i < 15; i++)
        {
            menu.bolumPara[i] = 2500 * i;
            menu.bolumResimleri[i] = new Sprite { name = "Track" + i };
        }
        menu.carSelectSprite = new[] { new Sprite { name = "BuyButton" }, new Sprite { name = "SelectButton" } };
        menu.controlResimleri = new[] { new Sprite { name = "TiltControl" }, new Sprite { name = "ButtonControl" } };
        // Eight colours, as many as the BTC pictures built below.
        menu.colors = new[] { new Color(1, 0, 0, 1), new Color(0, 0, 1, 1), new Color(1, 1, 0, 1), new Color(0, 0, 0, 1), Color.white, Color.green, new Color(1, 0.5f, 0, 1), new Color(0.5f, 0, 0.5f, 1) };

        menu.carSelect = Panel("CarSelectPanel");
        menu.oklar = new[] { Child("LeftArrow", menu.carSelect), Child("RightArrow", menu.carSelect) };
        // The bars have no sprite, so Show prints them only by their fill or colour once these
        // differ from the defaults.
        menu.driftGuc = Picture("DriftBar", menu.carSelect, null);
        menu.speedGuc = Picture("SpeedBar", menu.carSelect, null);
        menu.accGuc = Picture("AccelerationBar", menu.carSelect, null);
        menu.carParaGameObject = Child("CarPrice", menu.carSelect);
        menu.carParaText = Label("CarPriceText", menu.carParaGameObject);
        menu.carSelectButtonImage = Picture("CarButton", menu.carSelect, null);
        // Parented to the button's own object, so the text prints nested under the button.
        menu.carSelectButtonText = Label("CarButtonText", menu.carSelectButtonImage.gameObject);

        menu.levelSelect = Panel("TrackSelectPanel");
        menu.oklar1 = new[] { Child("LeftArrow", menu.levelSelect), Child("RightArrow", menu.levelSelect) };
        menu.levelImage = Picture("TrackPicture", menu.levelSelect, null);
        menu.bestScoreText = Label("BestDrift", menu.levelSelect);
        menu.bestTimeText = Label("BestTime", menu.levelSelect);
        menu.levelParaGameObject = Child("TrackPrice", menu.levelSelect);
        menu.levelParaText = Label("TrackPriceText", menu.levelParaGameObject);
        menu.levelSelectbuttonImage = Picture("TrackButton", menu.levelSelect, null);
        menu.levelSelectButtonText = Label("TrackButtonText", menu.levelSelectbuttonImage.gameObject);

        menu.settingMenu = Panel("SettingsPanel");
        // Starts with a Tick sprite, which Show prints by name.
        menu.volumeCheck = Picture("MusicCheck", menu.settingMenu, "Tick");
        menu.effectCheck = Picture("EffectsCheck", menu.settingMenu, "Tick");
        menu.gameController = Picture("ControlPicture", menu.settingMenu, null);
        menu.siralamaMenu = Panel("LeaderboardsPanel");
        menu.paraSatinAlMenu = Panel("CoinsPanel");
        menu.paraSatinAlText = Label("Offer", menu.paraSatinAlMenu);
        menu.costimizeMenu = Panel("PaintPanel");
        for (int i = 0; i < 8; i++)
        {
            Picture("BTC" + i, menu.costimizeMenu, null);
        }
        menu.loadingMenu = Panel("LoadingPanel");
        menu.loadingImage = Picture("LoadingBar", menu.loadingMenu, null);
        // One Coins label under each of three panels. Each prints only while its panel is active.
        menu.toplamParaText = new[] { Label("Coins", menu.carSelect), Label("Coins", menu.levelSelect), Label("Coins", menu.paraSatinAlMenu) };
        // Has no parent, so it is a root and prints at the top level whatever panel is open.
        menu.baglantiYokText = Label("Notice", null);
        // Wakes every behaviour under the root. Start follows on the next Frame.
        root.SetActive(true);
    }

    /// <summary>
    /// A track scene, built when its load finishes: the GameController and its texts, the player
    /// car with its smoke, a barrier, the finish and the scene's own sound.
    /// </summary>
    static void BuildTrack(int level)
    {
        // Called by Engine.Frame when a load finishes. The level index changes nothing built here.
        GameObject root = new GameObject("GameController");
        GameController game = root.AddComponent<GameController>();
        game.levelMaxTime = LevelMaxTime;
        game.driftScoreText = Label("DriftTotal", root);
        game.anlikDrift = Label("LiveDrift", root);
        game.carpiZamanText = Label("Multiplier", root);
        game.finishMenu = Panel("FinishPanel");
        game.driftScoreText1 = Label("Score", game.finishMenu);
        game.driftScoreText2 = Label("ScoreShadow", game.finishMenu);
        game.timeScoreText = Label("Time", game.finishMenu);
        game.bestTimeScoreText = Label("BestTime", game.finishMenu);
        game.bestDriftScoreText = Label("BestDrift", game.finishMenu);
        game.coinsScoreText = Label("Coins", game.finishMenu);
        game.timeCoinsScoreText = Label("TimeCoins", game.finishMenu);
        game.driftCoinsScoreText = Label("DriftCoins", game.finishMenu);
        // Hidden only after its labels exist. Panel gives it no parent, so it is a root.
        game.finishMenu.SetActive(false);

        GameObject car = new GameObject("PlayerCar");
        // Kept inactive until duman is set, so CarOZellik's Awake, run by SetActive(true) below,
        // sees both emitters.
        car.SetActive(false);
        car.AddComponent<Rigidbody>();
        CarOZellik player = car.AddComponent<CarOZellik>();
        player.duman = new[] { Child("SmokeLeft", car).AddComponent<ParticleEmitter>(), Child("SmokeRight", car).AddComponent<ParticleEmitter>() };
        car.SetActive(true);
        // Step's hit and finish find these by name. Engine.Touch picks collision or trigger from
        // isTrigger.
        new GameObject("Barrier") { tag = "bariyer" }.AddComponent<Collider>();
        new GameObject("Finish") { tag = "bitis" }.AddComponent<Collider>().isTrigger = true;
        Sound();
    }

    /// <summary>
    /// A root object whose AudioSource volume Show prints. The menu and each track make their own.
    /// </summary>
    static void Sound()
    {
        GameObject sound = new GameObject("Sound");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<Dontsetroy>();
    }

    /// <summary>
    /// Adding a RectTransform replaces the default Transform. Describe reads every Text's
    /// RectTransform, so each label must be made through here.
    /// </summary>
    static GameObject Panel(string name)
    {
        GameObject panel = new GameObject(name);
        panel.AddComponent<RectTransform>();
        return panel;
    }

    /// <summary>
    /// A null parent leaves the object a root.
    /// </summary>
    static GameObject Child(string name, GameObject parent)
    {
        GameObject child = Panel(name);
        child.transform.parent = parent?.transform;
        return child;
    }

    static Text Label(string name, GameObject parent)
    {
        return Child(name, parent).AddComponent<Text>();
    }

    static Image Picture(string name, GameObject parent, string sprite)
    {
        Image image = Child(name, parent).AddComponent<Image>();
        // With no sprite, Describe prints only fill, colour or hidden, or nothing at all.
        image.sprite = sprite == null ? null : new Sprite { name = sprite };
        return image;
    }

    /// <summary>
    /// Prints the step, then every active object with what it shows: texts (colour and scale
    /// where not plain), pictures, bars, check marks, paint, volume, spin, smoke and the clock.
    /// </summary>
    static void Show(string step)
    {
        Console.WriteLine("> " + step + " (scene " + Application.loadedLevel + ")");
        // Roots print in the order they were made, each followed by its subtree.
        foreach (GameObject root in Engine.scene.Where(o => o.transform.parent == null))
        {
            Show(root, "  ");
        }
    }

    static void Show(GameObject item, string indent)
    {
        // An inactive object is skipped together with its whole subtree, as the screen wouldn't
        // show it.
        if (!item.activeSelf)
        {
            return;
        }
        // Components with nothing to show give null and are dropped. An object with none prints
        // its name alone.
        List<string> shows = item.GetComponents<Component>().Select(Describe).Where(s => s != null).ToList();
        // Material colours start white, so paint prints only after it has been changed.
        if (paint.TryGetValue(item, out Material material) && material.color != Color.white)
        {
            shows.Add("paint " + material.color);
        }
        Console.WriteLine(indent + item.name + (shows.Count > 0 ? ": " + string.Join(", ", shows) : ""));
        // Children are found by scanning the whole scene, so they print in creation order.
        foreach (GameObject child in Engine.scene.Where(o => o.transform.parent == item.transform))
        {
            Show(child, indent + "  ");
        }
    }

    static string Describe(Component part)
    {
        switch (part)
        {
            case Text text:
                // Only the x scale is read. A label scaled to 1.2 prints as "1500" scale 1.2, and
                // a plain white, unscaled one as just its quoted text.
                float scale = text.GetComponent<RectTransform>().localScale.x;
                return "\"" + text.text + "\"" + (text.color == Color.white ? "" : " colour " + text.color) + (scale == 1 ? "" : " scale " + scale);
            case Image image:
                // A bar with no sprite at half fill prints "fill 0.5". A white, full, enabled
                // image with no sprite gives an empty string, which becomes null.
                string look = string.Join(" ", new[] { image.sprite?.name, image.fillAmount == 1 ? null : "fill " + image.fillAmount, image.color == Color.white ? null : "colour " + image.color, image.enabled ? null : "hidden" }.Where(s => s != null));
                return look == "" ? null : look;
            case AudioSource source:
                return "volume " + source.volume;
            case Dondurme:
                // Transform.Rotate keeps the angle under 360 in size; it prints with at most two
                // decimals.
                return "angle " + part.transform.eulerAngles.y.ToString("0.##");
            case ParticleEmitter smoke:
                return smoke.emit ? "smoking" : "no smoke";
            case GameController game:
                // gameTimer grows by FrameTime each frame: after 64 frames it prints 1.
                return "clock " + game.gameTimer;
            default:
                return null;
        }
    }
}
