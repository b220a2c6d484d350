/*
 * Checks level flow through the SceneTest helpers. Each test builds a GameManager with Level(),
 * then presses its buttons or sets Field counts, runs frames with Engine.Step, and asserts on
 * Time.timeScale, the screens that are up, Global.levels and the interstitial count. The Field and
 * Soil tests add their objects beside that manager and deliver contacts with SendMessage. The load
 * test swaps Engine.LoadScene for a recorder.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : SceneTest {
    [Fact]
    public void LevelOpensFrozenWithTheTutorialAndPauseTogglesPlay()
    {
        var manager = Level();
        // The first frame runs Start, and the level is expected to open frozen with the tutorial
        // up.
        Engine.Step(0.1f);
        Assert.Equal(0, Time.timeScale);
        Assert.True(tutorial.active);

        manager.Pause();
        Assert.False(tutorial.active);
        Assert.Equal(1, Time.timeScale);
        Assert.True(gameplay.active);
        Assert.False(pause.active);

        manager.Pause();
        Assert.Equal(0, Time.timeScale);
        Assert.False(gameplay.active);
        Assert.True(pause.active);
    }

    [Fact]
    public void WinShowsOneAdPassesThisLevelAndFreezes()
    {
        var manager = Level();
        gameplay.SetActive(true);
        // Ids count from 1, so passing level 2 marks levels[1] and leaves levels[0] alone.
        Global.level_id = 2;
        manager.Win();
        Assert.Equal(1, ads.interstitials);
        Assert.True(Global.levels[1].level_passed);
        Assert.False(Global.levels[0].level_passed);
        Assert.True(win.active);
        Assert.False(gameplay.active);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void LoseShowsOneAdAndFreezesWithoutPassing()
    {
        Level().Lose();
        Assert.Equal(1, ads.interstitials);
        Assert.False(Global.levels[0].level_passed);
        Assert.True(lose.active);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ReplayReloadsNextLevelLoadsTheNextAndAfterTheLastTheMenu()
    {
        int loaded = -1;
        // No scene is built; loaded keeps the last index passed through Engine.LoadLevel.
        Engine.LoadScene = index => loaded = index;
        Global.level_id = 4;
        Level().Replay();
        Assert.True(load.active);
        Assert.Equal(4, loaded);

        Level().NextLevel();
        Assert.Equal(5, loaded);

        // The test takes 10 as the last level, after which NextLevel returns to scene 0.
        Global.level_id = 10;
        Level().NextLevel();
        Assert.Equal(0, loaded);
    }

    Field BuildField()
    {
        Level();
        var field = Add<Field>("Field");
        // With a total of 100 the counts read as percentages: 80 plowed is no win but 81 is, and 5
        // wasted is no loss but 6 is.
        field.total = 100;
        Add<Text>("Counter").gameObject.AddComponent<CollectedCounter>();
        return field;
    }

    [Fact]
    public void FieldWinsOverEightyPercentOnceAndCountsOnTheText()
    {
        var field = BuildField();
        field.plowed = 80;
        field.wasted = 5;
        Engine.Step(0);
        Assert.False(win.active || lose.active);

        field.plowed = 81;
        Engine.Step(0);
        Assert.True(win.active);
        Assert.Equal("Collected: 81\nLost: 5", Object.FindObjectOfType<CollectedCounter>().GetComponent<Text>().text);

        // After the win, waste at the loss level changes nothing and no second ad shows, because
        // the outcome is settled once.
        field.wasted = 6;
        Engine.Step(0);
        Assert.False(lose.active);
        Assert.Equal(1, ads.interstitials);
    }

    [Fact]
    public void FieldLosesOverFivePercentWasted()
    {
        BuildField().wasted = 6;
        Engine.Step(0);
        Assert.True(lose.active);
    }

    [Fact]
    public void SoilCountsATileOnceAndShowsItsModel()
    {
        Level();
        var field = Add<Field>("Field");
        // The asserts below expect level1 to show the Furrow named by model_name, level3 a child
        // named Seed, and level5 the Model child with its Furrow left hidden.
        var levels = new[] { Soil.Level.level1, Soil.Level.level3, Soil.Level.level5 };
        var tiles = new Soil[3];
        for (int i = 0; i < 3; i++)
        {
            tiles[i] = Add<Soil>("Soil", field);
            tiles[i].level = levels[i];
            tiles[i].model_name = "Furrow";
            Make("Furrow", tiles[i], false);
        }
        Make("Model", tiles[2], false);
        Engine.Step(0);
        // One frame is enough for the Field to count its three Soil tiles.
        Assert.Equal(3, field.total);

        var plough = Contact("PlugEnd");
        tiles[0].gameObject.SendMessage("OnTriggerEnter", Contact("Wheel"));
        Assert.Equal(0, field.plowed);
        foreach (var tile in tiles)
        {
            // Each tile is hit twice but counted once, so plowed ends at 3.
            tile.gameObject.SendMessage("OnTriggerEnter", plough);
            tile.gameObject.SendMessage("OnTriggerEnter", plough);
        }
        Assert.Equal(3, field.plowed);
        Assert.True(tiles[0].transform.FindChild("Furrow").gameObject.active);
        Assert.True(tiles[1].transform.FindChild("Seed").gameObject.active);
        Assert.True(tiles[2].transform.FindChild("Model").gameObject.active);
        Assert.False(tiles[2].transform.FindChild("Furrow").gameObject.active);
    }

    [Fact]
    public void InstantiateLevelSpawnsTheLevelPrefab()
    {
        // Asset takes the prefab out of the scene, so Find can only return the live copy, which
        // keeps the prefab's name in this engine.
        var prefab = Engine.Asset(Make("Level 1"));
        Make("Ground", prefab.transform);
        Add<InstantiateLevel>("Loader").level = prefab;
        Engine.Step(0);
        Assert.NotNull(GameObject.Find("Level 1").transform.FindChild("Ground"));
    }
}
