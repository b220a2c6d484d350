// The engine's part, the game's start: builds the scenes that the game loads (the menu as scene 0,
// one ploughing level for every other index) on the engine stand-in, then plays them as a player
// would, pressing what the buttons call and delivering the contacts that physics would.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

class Program {
    /// <summary>
    /// Handles to the objects the builders make, read by Main after each frame. Each scene load
    /// runs a builder again and points them at the new scene's objects: BuildMenu refreshes start,
    /// level_select and buttons, and BuildLevel refreshes the rest.
    /// </summary>
    static GameObject start, level_select, tutorial, gameplay_GUI, win_screen, anchor, plug_end;
    static Button[] buttons;
    static Plug plough;
    static ParticleSystem seeds;
    static Soil[] tiles;

    /// <summary>
    /// Joins the names of the menu buttons that are still interactable with commas, e.g. "Level 1,
    /// Level 2" when only the third is locked. It reads the buttons of the menu built most
    /// recently.
    /// </summary>
    static string Working()
    {
        return string.Join(", ", buttons.Where(b => b.interactable).Select(b => b.name));
    }

    /// <summary>
    /// The object joins the scene active and is hidden only after it is parented, while it has no
    /// components yet. Components added later under an inactive object get no Awake or OnEnable
    /// when they are added.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    static void BuildMenu()
    {
        // Menu's Awake and OnEnable run inside AddComponent, before Engine.Set fills its fields
        // below. Its Start, in the first Step, is the first point that sees the filled values.
        var menu = Make("Menu").AddComponent<Menu>();
        start = Make("Start", menu.transform);
        level_select = Make("LevelSelect", menu.transform, false);
        // Ads is taken out of the scene before its component is added, so the prefab gets no Awake
        // and is never kept across loads. Show needs a live Ads in the scene, because
        // FindObjectOfType returns null when there is none.
        var ads = Engine.Asset(Make("Ads"));
        ads.AddComponent<Ads>();
        Engine.Set(menu, "start", start);
        Engine.Set(menu, "level_select", level_select);
        Engine.Set(menu, "load_screen", Make("LoadScreen", menu.transform, false));
        Engine.Set(menu, "ads", ads);
        var passed = new Sprite { name = "passed" };
        buttons = new Button[3];
        for (int id = 1; id <= 3; id++)
        {
            var go = Make("Level " + id, level_select.transform);
            go.AddComponent<Image>();
            buttons[id - 1] = go.AddComponent<Button>();
            var level_button = go.AddComponent<LevelButton>();
            level_button.id = id;
            level_button.level_passed = passed;
            var stars = go.AddComponent<LevelStars>();
            Engine.Set(stars, "id", id);
            Engine.Set(stars, "level_passed", passed);
        }
    }

    static void BuildLevel()
    {
        var manager = Make("GameManager").AddComponent<GameManager>();
        tutorial = manager.tutorial = Make("Tutorial", manager.transform);
        gameplay_GUI = Make("GameplayGUI", manager.transform, false);
        win_screen = Make("WinScreen", manager.transform, false);
        // pause_GUI and gameplay_GUI are filled with arrays, since FieldInfo.SetValue throws when
        // the value's type does not fit the field.
        Engine.Set(manager, "pause_GUI", new[] { Make("PauseGUI", manager.transform, false) });
        Engine.Set(manager, "gameplay_GUI", new[] { gameplay_GUI });
        Engine.Set(manager, "win_screen", win_screen);
        Engine.Set(manager, "lose_screen", Make("LoseScreen", manager.transform, false));
        Engine.Set(manager, "load_screen", Make("LoadScreen", manager.transform, false));

        var field = Make("Field").AddComponent<Field>();
        tiles = new Soil[5];
        for (int i = 0; i < 5; i++)
        {
            var tile = tiles[i] = Make("Soil " + i, field.transform).AddComponent<Soil>();
            // The tiles sit 4 apart along Z, at 0, 4, 8, 12 and 16. Each gets a hidden child named
            // after its model_name.
            tile.transform.localPosition = new Vector3(0, 0, 4 * i);
            tile.model_name = "Furrow";
            Make("Furrow", tile.transform, false);
        }
        // Text is added before CollectedCounter, so the counter's GetComponent<Text> finds it
        // already in place.
        Make("Counter").AddComponent<Text>().gameObject.AddComponent<CollectedCounter>();

        var camera = Make("Main Camera");
        // The tag lets Camera.main find this camera; Main reads the follow distance back through
        // it.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var follow = camera.AddComponent<RCCCarCamera>();
        follow.distance = 6;
        follow.height = 2;

        var traktor = Make("Traktor");
        traktor.AddComponent<Rigidbody>();
        traktor.AddComponent<RCCCarCameraConfig>().distance = 6;
        traktor.AddComponent<CarInput>().cam = camera.transform;
        anchor = Make("Anchor", traktor.transform);
        // Half a unit up and 2 behind the tractor. After Main moves the tractor to Z = -17, the
        // anchor stands at (0, 0.5, -19), one unit from the plough at -20.
        anchor.transform.localPosition = new Vector3(0, 0.5f, -2);
        anchor.AddComponent<Rigidbody>();
        anchor.AddComponent<Collider>();

        plough = Make("Plough").AddComponent<Plug>();
        plough.transform.position = new Vector3(0, 0, -20);
        plough.gameObject.AddComponent<SpringJoint>();
        plough.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        plough.gameObject.AddComponent<LineRenderer>();
        plough.distance = 9;
        plough.height = 3;
        // The parent setter keeps world position, so children made after the plough moved to Z =
        // -20 stay at the world origin with a local Z of 20.
        Make("Anchor", plough.transform);
        plough.text = Make("Label", plough.transform).transform;
        plough.unplug_button = Make("UnplugButton", null, false);
        seeds = Make("Seeds", plough.transform).AddComponent<ParticleSystem>();
        seeds.gameObject.AddComponent<CornParticle>();
        plug_end = Make("PlugEnd", plough.transform);
        plug_end.tag = "PlugEnd";
        plug_end.AddComponent<Collider>();
    }

    /// <summary>Prints what the player sees after the step's frame.</summary>
    static void Show(string step, string format, params object[] values)
    {
        Console.WriteLine("{0,-26} scene {1}, timeScale {2}, interstitials {3}", step, Application.loadedLevel,
            Time.timeScale, Object.FindObjectOfType<Ads>().interstitials);
        Console.WriteLine("  " + format, values);
    }

    static void Main()
    {
        // Engine.LoadLevel empties the scene of everything not kept and then calls this
        // synchronously: index 0 builds the menu, and every other index builds the same ploughing
        // level.
        Engine.LoadScene = index => { if (index == 0) BuildMenu(); else BuildLevel(); };
        Application.LoadLevel(0);
        Engine.Step(0.02f);
        Show("Menu:", "start screen up: {0}, level select up: {1}", start.active, level_select.active);
        Object.FindObjectOfType<Menu>().LevelSelect();
        Engine.Step(0.02f);
        Show("Level select:", "level buttons that work: {0}", Working());
        Object.FindObjectOfType<Menu>().LoadLevel(1);
        Engine.Step(0.02f);
        Show("Level 1 opens:", "tutorial up: {0}, gameplay GUI up: {1}", tutorial.active, gameplay_GUI.active);
        Object.FindObjectOfType<GameManager>().Pause();
        Engine.Step(0.02f);
        Show("Pause pressed, playing:", "tutorial up: {0}, gameplay GUI up: {1}", tutorial.active, gameplay_GUI.active);

        GameObject.Find("Traktor").transform.position = new Vector3(0, 0, -17);
        // No physics runs, so the anchor's contact is delivered by hand to every plough component
        // that has a one-argument OnTriggerEnter.
        plough.gameObject.SendMessage("OnTriggerEnter", anchor.GetComponent<Collider>());
        Engine.Step(0.02f);
        Show("Tractor backs onto plough:", "plugged: {0}, unplug button up: {1}, seeds playing: {2}, camera distance {3}",
            plough.pluged_in, plough.unplug_button.active, seeds.isPlaying, Camera.main.GetComponent<RCCCarCamera>().distance);
        // One frame per tile lets each Update see the new count. By LevelTests, which expect a win
        // only above 80 percent of the total, four of the five tiles (80 percent) are not yet a
        // win and the fifth is.
        foreach (var tile in tiles)
        {
            tile.gameObject.SendMessage("OnTriggerEnter", plug_end.GetComponent<Collider>());
            Engine.Step(0.02f);
            Show("Plough over " + tile.name + ":", "{0}", Object.FindObjectOfType<CollectedCounter>().GetComponent<Text>().text.Replace("\n", ", "));
        }
        // levels is indexed from 0 while level ids start at 1, so level 1 is levels[0].
        Console.WriteLine("  win screen up: {0}, gameplay GUI up: {1}, level 1 passed: {2}", win_screen.active, gameplay_GUI.active, Global.levels[0].level_passed);

        Object.FindObjectOfType<GameManager>().NextLevel();
        Engine.Step(0.02f);
        Show("Next level, level " + Global.level_id + ":", "tutorial up: {0}", tutorial.active);
        Object.FindObjectOfType<GameManager>().Menu();
        Engine.Step(0.02f);
        Engine.Step(0.02f);
        // The reload rebuilt the menu, so start, level_select and Working read the new scene's
        // objects.
        Show("Back to the menu:", "start screen up: {0}, level select up: {1}, level buttons that work: {2}", start.active, level_select.active, Working());
    }
}
