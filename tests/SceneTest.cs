using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene with no level passed, time running and no ads made. Level()
/// builds a level's GameManager with its screens, and the ad service it calls.
/// </summary>
public abstract class SceneTest {
    protected GameObject tutorial, pause, gameplay, win, lose, load;
    protected Ads ads;

    protected SceneTest()
    {
        Engine.Clear();
        Engine.LoadScene = null;
        foreach (var level in Global.levels)
            level.level_passed = false;
        Global.level_id = 1;
        Global.ads_instantiated = false;
        Time.timeScale = 1;
    }

    protected static GameObject Make(string name, Component parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    protected static T Add<T>(string name, Component parent = null) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    protected static Collider Contact(string tag)
    {
        var collider = Add<Collider>(tag);
        collider.gameObject.tag = tag;
        return collider;
    }

    /// <summary>Fills serialized fields, given as name, value, name, value...</summary>
    protected static void Wire(Object target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
            Engine.Set(target, (string)fields[i], fields[i + 1]);
    }

    protected GameManager Level()
    {
        ads = Add<Ads>("Ads");
        var manager = Add<GameManager>("GameManager");
        manager.tutorial = tutorial = Make("Tutorial", manager);
        Wire(manager, "pause_GUI", new[] { pause = Make("PauseGUI", manager, false) },
            "gameplay_GUI", new[] { gameplay = Make("GameplayGUI", manager, false) },
            "win_screen", win = Make("WinScreen", manager, false),
            "lose_screen", lose = Make("LoseScreen", manager, false),
            "load_screen", load = Make("LoadScreen", manager, false));
        return manager;
    }

    /// <summary>A level past its tutorial: started, then Pause pressed to play.</summary>
    protected void Playing()
    {
        var manager = Level();
        Engine.Step(0);
        manager.Pause();
    }
}
