/*
 * A plot tile in a Field that counts once when a PlugEnd collider passes, then shows a model. By
 * default the model is the child named model_name. For level3 it is a spawned, hidden Seed
 * resource parented to this tile, and for level5 it is the child named Model.
 */
using UnityEngine;

public class Soil : MonoBehaviour {

    public enum Level
    {
        level1,
        level3,
        level5,
        level6,
        level7
    }

    private bool plowed = false;
    public string model_name;
    private GameObject model;

    public Level level;

    void OnTriggerEnter(Collider coll)
    {
        // plowed stops the same tile from being counted more than once.
        if (coll.tag == "PlugEnd" && !plowed)
        {
            plowed = true;
            model.SetActive(true);
            GetComponentInParent<Field>().plowed += 1;
        }
    }

    void Start()
    {
        model = transform.FindChild(model_name).gameObject;
        if (level == Level.level3)
        {
            GameObject _seed = Instantiate(Resources.Load("Seed"), Vector3.zero, Quaternion.identity) as GameObject;
            _seed.transform.parent = this.transform;
            _seed.transform.localPosition = new Vector3(-0.01685003f, -2.833675f, 0.7057858f);
            _seed.transform.localScale = new Vector3(1.547492f, 1.547492f, 1.547492f);
            _seed.active = false;
            model = _seed;
        }

        else if (level == Level.level5)
        {
            model = transform.FindChild("Model").gameObject;
        }
    }
}
