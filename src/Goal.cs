/*
 * A trigger zone in a chain of objectives. When an object with trigger_tag enters, or stays nearly
 * stopped while need_to_stay is set, the zone shows to_activate, enables next_objective, points
 * the Arrow at it and hides itself. A goal with no next_objective ends the chain and wins on
 * contact.
 */
using UnityEngine;

public class Goal : MonoBehaviour {
    public GameObject[] to_activate;
    public GameObject next_objective;
    public string trigger_tag;
    public bool need_to_stay;

    void OnTriggerEnter(Collider coll)
    {
        if (coll.tag == trigger_tag)
        {
            // With no next_objective, entering wins at once, regardless of need_to_stay.
            if (next_objective != null)
            {
                if (!need_to_stay)
                {
                    Activate();
                }
            }
            else
            {
                FindObjectOfType<GameManager>().Win();
            }
        }
    }

    void Activate()
    {
        foreach (GameObject go in to_activate)
            go.SetActive(true);

        next_objective.SetActive(true);
        FindObjectOfType<Arrow>().SetTarget(next_objective.transform);
        // Deactivating this goal stops its trigger callbacks, so it advances the chain once.
        this.gameObject.SetActive(false);
    }

    void OnTriggerStay(Collider coll)
    {
        if (coll.tag != trigger_tag)
            return;
        if (next_objective != null)
        {
            if (need_to_stay)
            {
                // Below 0.1 units per second counts as stopped. The collider's body needs a Rigidbody.
                if (coll.attachedRigidbody.velocity.magnitude < 0.1f)
                {
                    Activate();
                }
            }
        }
        else
        {
            FindObjectOfType<GameManager>().Win();
        }
    }
}
