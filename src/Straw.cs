/*
 * A straw bale that a bucket can pick up and drop into a truck. Entering a childless Bucket
 * trigger parents the bale there with physics off, and tipping the bucket far enough releases it.
 * Its first contact with a Truck while free counts it once in the Field. A one-second cooldown
 * after each pickup or release keeps it from being caught again at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class Straw : MonoBehaviour {

    [SerializeField]
    private Vector3 bucket_pos;

    private bool trigger;
    private bool counted;

    void Start()
    {
        trigger = true;
    }

	void OnTriggerEnter(Collider coll)
    {
        if (coll.tag == "Bucket" && trigger)
        {
            // A bucket that already has a child is treated as full, so it carries one bale at a
            // time.
            if (coll.transform.childCount == 0 && !counted)
            {
                GetComponent<BoxCollider>().enabled = false;

                transform.parent = coll.transform;
                GetComponent<Rigidbody>().isKinematic = true;

                transform.localPosition = bucket_pos;
                transform.localRotation = Quaternion.Euler(Vector3.zero);
                trigger = false;
                Invoke("ActivateTrigger", 1);
            }
        }

        // Counting requires the bale to be free of the bucket and not yet counted.
        if (coll.tag == "Truck" && transform.parent == null && !counted)
        {
            FindObjectOfType<Field>().plowed += 1;
            counted = true;
        }
    }

    void Update()
    {
        if (transform.parent != null)
        {
            // localRotation.x is a quaternion component, not degrees. For a pure X rotation it is
            // sin(angle/2), so below -0.8 means a tilt beyond about -106 degrees.
            if (transform.parent.localRotation.x < -0.8f && trigger)
            {
                transform.parent = null;
                GetComponent<BoxCollider>().enabled = true;
                GetComponent<Rigidbody>().isKinematic = false;
                trigger = false;
                Invoke("ActivateTrigger", 1);
            }
        }
    }

    void ActivateTrigger()
    {
        trigger = true;
    }
}
