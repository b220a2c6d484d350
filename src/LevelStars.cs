/*
 * Replaces this image's sprite with the passed sprite if the level with this 1-based id is marked
 * passed in Global.levels.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelStars : MonoBehaviour {
    [SerializeField]
    private Sprite level_passed;
    [SerializeField]
    private int id;

	// Use this for initialization
	void Start () {
        if (Global.levels[id - 1].level_passed)
            GetComponent<Image>().overrideSprite = level_passed;
	}
}
