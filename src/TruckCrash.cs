/*
 * Counts hard hits on the truck, shows them as a count out of 3, and loses the level at the third
 * hit.
 */
using UnityEngine;
using UnityEngine.UI;

public class TruckCrash : MonoBehaviour {
    const string format = "Crash: {0}/3";

    private int crashes = 0;
    public Text text;
    private bool invoked;
    public bool trigger;

    void Start()
    {
        trigger = true;
    }

    void OnCollisionEnter(Collision coll)
    {
        // Bodies tagged Cargo or Haybaler never count as crashes.
        if (coll.gameObject.tag != "Cargo" && coll.gameObject.tag != "Haybaler")
        {
            // Only impacts faster than 2.5 units per second count. The 0.5 s cooldown merges the
            // several contacts of one crash into a single count.
            if (coll.relativeVelocity.magnitude > 2.5f && trigger)
            {
                crashes += 1;
                trigger = false;
                Invoke("ResetTrigger", 0.5f);
            }
        }
    }

    void ResetTrigger()
    {
        trigger = true;
    }

    void Update()
    {
        text.text = string.Format(format, crashes);
        if (crashes >= 3 && !invoked)
        {
            FindObjectOfType<GameManager>().Lose();
            invoked = true;
        }
    }
}
