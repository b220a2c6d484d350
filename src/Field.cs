/*
 * Tracks crop progress for a field and reports one outcome. More than 80 percent plowed wins, more
 * than 5 percent wasted loses, and invoked blocks any later call.
 */
using UnityEngine;

public class Field : MonoBehaviour {

    public int total;
    public int plowed;
    public int wasted;
    private bool invoked = false;

	// Use this for initialization
	void Start () {
        // A total of 0 means it is taken from the number of child pieces.
        if (total == 0)
            total = transform.childCount;
	}

    void Update()
    {
        // This uses integer math: with a total of 50, 41 plowed gives 82 and wins, while 40 gives
        // exactly 80 and does not.
        if ((plowed*100) / total > 80 && !invoked)
        {
            FindObjectOfType<GameManager>().Win();
            invoked = true;
        }
        if ((wasted * 100) / total > 5 && !invoked)
        {
            FindObjectOfType<GameManager>().Lose();
            invoked = true;
        }
    }
}
