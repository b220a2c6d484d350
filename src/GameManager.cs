/*
 * Controls pause, win, lose and scene loading for a level. The level starts frozen with the
 * tutorial shown, and the first Pause() call hides the tutorial and sets time back to 1. Win and
 * Lose each show their screen, hide the gameplay UI and freeze time. Win also marks the current
 * level as passed in Global.levels.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

    private bool paused = false;

    [SerializeField]
    private GameObject[] pause_GUI;
    [SerializeField]
    private GameObject[] gameplay_GUI;

    [SerializeField]
    private GameObject win_screen, lose_screen;
    [SerializeField]
    private GameObject load_screen;
    public GameObject tutorial;

	// Use this for initialization
	void Start () {
        paused = true;
        // A timeScale of 0 halts physics and scaled-time motion until Pause() sets it to 1.
        Time.timeScale = 0;

        tutorial.SetActive(true);
	}

    //Button
    public void Pause()
    {
        tutorial.SetActive(false);
        paused = !paused;
        Time.timeScale = (paused ? 0 : 1);

        foreach (GameObject go in gameplay_GUI)
            go.SetActive(!paused);
        foreach (GameObject go in pause_GUI)
            go.SetActive(paused);
    }

    //Button
    public void Replay()
    {
        load_screen.SetActive(true);
        // The scene index equals Global.level_id, so level N loads build scene N, and Menu loads
        // scene 0.
        Application.LoadLevel(Global.level_id);
    }

    public void Win()
    {
        FindObjectOfType<Ads>().showInterstitial();

        // Global.level_id is 1-based while levels is 0-based, hence the -1.
        Global.levels[Global.level_id - 1].level_passed = true;

        win_screen.SetActive(true);
        foreach (GameObject go in gameplay_GUI)
            go.SetActive(false);
        Time.timeScale = 0;
    }

    //Button
    public void NextLevel()
    {
        // With ten levels, finishing level 10 loads the menu instead of scene 11.
        if (Global.level_id < Global.levels.Length)
        {
            Global.level_id += 1;
            Replay();
        }
        else
        {
            Menu();
        }
    }

    public void Lose()
    {
        FindObjectOfType<Ads>().showInterstitial();

        lose_screen.SetActive(true);
        foreach (GameObject go in gameplay_GUI)
            go.SetActive(false);
        Time.timeScale = 0;
    }

    //Button
    public void Menu()
    {
        load_screen.SetActive(true);
        Application.LoadLevel(0);
    }
}
