/*
 * Sets a level-select button's sprite and availability from Global.levels. A passed level gets the
 * passed sprite. A level above 1 is clickable only if the level before it is passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour {
    public int id;

    public Sprite level_passed;

	// Use this for initialization
	void Start () {
	    if (Global.levels[id - 1].level_passed)
        {
            GetComponent<Image>().sprite = level_passed;
        }

	    // id is 1-based; level 1 keeps the interactable setting from the scene.
	    if (id > 1)
        {
            GetComponent<Button>().interactable = Global.levels[id - 2].level_passed;
        }
	}
}
