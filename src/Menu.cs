/*
 * Main menu logic: switches between the start and level-select screens and loads a level scene.
 * Start creates the ads object only on the first visit; later returns to the menu go straight to
 * level select.
 */
using UnityEngine;

public class Menu : MonoBehaviour {
    [SerializeField]
    private GameObject level_select;
    [SerializeField]
    private GameObject start;
    [SerializeField]
    private GameObject load_screen;
    [SerializeField]
    private GameObject ads;
    
    public void LevelSelect()
    {
        level_select.SetActive(true);
        start.SetActive(false);
    }

    public void Start()
    {
        // Time scale is reset because a level's win, lose or pause state leaves it at 0 when the
        // menu is loaded.
        Time.timeScale = 1;
        if (!Global.ads_instantiated)
        {
            Instantiate(ads);
            Global.ads_instantiated = true;
        }
        else
        {
            LevelSelect();
        }
    }

    public void StartScreen()
    {
        level_select.SetActive(false);
        start.SetActive(true);
    }

    public void LoadLevel(int id)
    {
        load_screen.SetActive(true);
        // The id is also the build scene index, matching how GameManager uses Global.level_id.
        Global.level_id = id;

        Application.LoadLevel(Global.level_id);
    }
}
