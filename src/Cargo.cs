/*
 * Detaches itself from its parent when enabled, and loses the level when it touches anything not
 * tagged Truck or Cargo.
 */
using UnityEngine;

public class Cargo : MonoBehaviour {
    void OnEnable()
    {
        transform.parent = null;
    }

    void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.tag != "Truck" && coll.gameObject.tag != "Cargo")
            FindObjectOfType<GameManager>().Lose();
    }
}
