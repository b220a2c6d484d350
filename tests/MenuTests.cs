/*
 * Checks the menu scene. A first visit makes the ads object and shows the start screen, while a
 * reload keeps the existing ads and opens level select. LoadLevel shows the load screen and loads
 * the chosen scene. Level buttons mark passed levels and unlock the one after. BuildMenu wires a
 * Menu with its three panels and an ads prefab. Engine.LoadScene is set to a callback, so a reload
 * rebuilds the menu or records the requested index.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest {
    /// <summary>
    /// Each BuildMenu call reassigns these fields, so after a reload the asserts check the panels
    /// of the new menu.
    /// </summary>
    GameObject start, level_select, load_screen;

    /// <summary>
    /// The name of the ads prefab lets a test tell whether a second build made another ads object.
    /// </summary>
    Menu BuildMenu(string ads_name)
    {
        var menu = Add<Menu>("Menu");
        var ads_prefab = Engine.Asset(Make(ads_name));
        ads_prefab.AddComponent<Ads>();
        Wire(menu, "start", start = Make("Start", menu), "level_select", level_select = Make("LevelSelect", menu, false),
            "load_screen", load_screen = Make("LoadScreen", menu, false), "ads", ads_prefab);
        return menu;
    }

    [Fact]
    public void FirstVisitMakesTheAdsAndShowsTheStartScreenALaterOneOpensLevelSelect()
    {
        // Time starts stopped, and opening the menu is expected to set it running at scale 1.
        Time.timeScale = 0;
        BuildMenu("Ads");
        Engine.Step(0);
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(GameObject.Find("Ads").GetComponent<Ads>());
        Assert.True(start.active);
        Assert.False(level_select.active);

        // The reloaded menu's ads prefab, named differently, must not appear: the ads object from
        // the first visit is kept instead.
        Engine.LoadScene = index => BuildMenu("Ads again");
        Application.LoadLevel(0);
        Engine.Step(0);
        Assert.Null(GameObject.Find("Ads again"));
        Assert.NotNull(GameObject.Find("Ads"));
        Assert.True(level_select.active);
        Assert.False(start.active);

        Object.FindObjectOfType<Menu>().StartScreen();
        Assert.True(start.active);
        Assert.False(level_select.active);
    }

    [Fact]
    public void LoadLevelShowsTheLoadScreenAndLoadsThatScene()
    {
        int loaded = -1;
        Engine.LoadScene = index => loaded = index;
        BuildMenu("Ads").LoadLevel(3);
        Assert.True(load_screen.active);
        Assert.Equal(3, Global.level_id);
        Assert.Equal(3, loaded);
    }

    [Fact]
    public void LevelButtonsShowPassedLevelsAndUnlockTheOneAfter()
    {
        // Level 1 is passed, so button 1 shows the passed sprite, button 2 is unlocked and button
        // 3 stays locked.
        Global.levels[0].level_passed = true;
        var passed = new Sprite();
        var buttons = new Button[3];
        var images = new Image[3];
        for (int id = 1; id <= 3; id++)
        {
            var go = Make("Level " + id);
            images[id - 1] = go.AddComponent<Image>();
            buttons[id - 1] = go.AddComponent<Button>();
            var level_button = go.AddComponent<LevelButton>();
            level_button.id = id;
            level_button.level_passed = passed;
            Wire(go.AddComponent<LevelStars>(), "id", id, "level_passed", passed);
        }
        Engine.Step(0);
        Assert.Same(passed, images[0].sprite);
        Assert.Same(passed, images[0].overrideSprite);
        Assert.Null(images[1].overrideSprite);
        Assert.True(buttons[1].interactable);
        Assert.False(buttons[2].interactable);
    }
}
