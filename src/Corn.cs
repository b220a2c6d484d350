/*
 * A crop piece on a Field. A PlugEnd collider counts it as harvested only while the Harvester
 * moves more than 110 degrees away from its facing. A Harvester-tagged collider makes its parent
 * Harvester pour. Either case hides the piece.
 */
using UnityEngine;

public class Corn : MonoBehaviour {

    void OnTriggerEnter(Collider coll)
    {
        if (coll.tag == "PlugEnd" && Vector3.Angle(GameObject.Find("Harvester").transform.forward, GameObject.Find("Harvester").GetComponent<Rigidbody>().velocity) > 110)
        {
            GetComponentInParent<Field>().plowed += 1;
            gameObject.SetActive(false);
        }
        if (coll.tag == "Harvester")
        {
            coll.transform.parent.GetComponent<Harvester>().Pour();
            gameObject.SetActive(false);
        }
    }
}
