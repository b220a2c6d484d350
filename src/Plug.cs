/*
 * A towable plug that attaches to a vehicle's Anchor child through a SpringJoint. Attaching saves
 * the main camera's distance and height, applies this plug's values and makes its body
 * physics-driven. UnPlug restores the saved values, clears the joint and blocks plugging again for
 * one second. While plugged in, Update draws a line to the vehicle, shows the unplug button, hides
 * the hint text and turns the plug's yaw toward the object named Traktor.
 */
using UnityEngine;

public class Plug : MonoBehaviour {
    public bool pluged_in;
    public Vector3 connected_anchor1;
    public GameObject plug_trigger;
    public ParticleSystem seed_effect;
    public Transform text;
    public GameObject unplug_button;
    private bool can_plug = false;
    public float distance, height;

    private float distance_backup, height_backup;

    /// <summary>
    /// coll is the vehicle root: its Anchor child supplies the joint's body, and its camera config,
    /// if any, is overwritten too.
    /// </summary>
    public void PlugIn(GameObject coll)
    {
        // The backups are read before anything is overwritten, so UnPlug restores the values that
        // were in effect when the plug attached.
        distance_backup = Camera.main.GetComponent<RCCCarCamera>().distance;
        height_backup = Camera.main.GetComponent<RCCCarCamera>().height;

        if (coll.GetComponent<RCCCarCameraConfig>())
        {
            coll.GetComponent<RCCCarCameraConfig>().distance = this.distance;
            coll.GetComponent<RCCCarCameraConfig>().height = this.height;
        }

        Camera.main.GetComponent<RCCCarCamera>().distance = this.distance;
        Camera.main.GetComponent<RCCCarCamera>().height = this.height;

        GetComponent<SpringJoint>().connectedBody = coll.transform.FindChild("Anchor").GetComponent<Rigidbody>();
        // The plug snaps to the anchor's position before the joint anchor is set.
        transform.position = GetComponent<SpringJoint>().connectedBody.transform.position;
        GetComponent<SpringJoint>().connectedAnchor = connected_anchor1;

        // The body is kinematic while unplugged and is driven by physics only once joined.
        GetComponent<Rigidbody>().isKinematic = false;
        pluged_in = true;
    }

    void OnTriggerEnter(Collider coll)
    {
        // can_plug stays false for one second after UnPlug, so a plug still inside the anchor's
        // trigger does not attach again at once.
        if (coll.name == "Anchor" && !pluged_in && can_plug)
        {
            PlugIn(coll.transform.parent.gameObject);
        }
    }

    void Start()
    {
        can_plug = true;
    }

    void Update()
    {
        if (GetComponent<LineRenderer>() != null)
        {
            if (pluged_in)
            {
                GetComponent<LineRenderer>().enabled = true;
                GetComponent<LineRenderer>().SetPosition(0, transform.FindChild("Anchor").position);
                // The line ends at the parent of the connected Anchor, which is the vehicle root.
                GetComponent<LineRenderer>().SetPosition(1, GetComponent<SpringJoint>().connectedBody.transform.parent.position);

            }
            else
            {
                GetComponent<LineRenderer>().enabled = false;

            }
        }

        if (unplug_button != null)
        {
            unplug_button.SetActive(pluged_in);
        }

        if (text != null)
        {
            text.gameObject.SetActive(!pluged_in);
            // The hint text is turned to match the camera's rotation so it faces the view.
            text.rotation = Camera.main.transform.rotation;
        }

        if (pluged_in)
        {
            // A velocity more than 110 degrees from the vehicle's forward means it is moving
            // mostly backwards. In that case the yaw follows at half the rate, 2 instead of 4
            // times deltaTime.
            if (Vector3.Angle(GameObject.Find("Traktor").transform.forward, GameObject.Find("Traktor").GetComponent<Rigidbody>().velocity) > 110)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation,
                    Quaternion.Euler(transform.rotation.eulerAngles.x, GameObject.Find("Traktor").transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z),
                    2 * Time.deltaTime);
            }
            else
            {
                transform.rotation = Quaternion.Lerp(transform.rotation,
                    Quaternion.Euler(transform.rotation.eulerAngles.x, GameObject.Find("Traktor").transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z),
                    4 * Time.deltaTime);
            }
        }
    }

    public void UnPlug()
    {
        // This runs while the joint is still connected, because the vehicle is reached through
        // connectedBody; clearing the joint comes after.
        GetComponent<SpringJoint>().connectedBody.transform.parent.GetComponent<RCCCarCameraConfig>().distance = distance_backup;
        GetComponent<SpringJoint>().connectedBody.transform.parent.GetComponent<RCCCarCameraConfig>().height = height_backup;

        Camera.main.GetComponent<RCCCarCamera>().distance = distance_backup;
        Camera.main.GetComponent<RCCCarCamera>().height = height_backup;

        pluged_in = false;
        GetComponent<SpringJoint>().connectedBody = null;
        GetComponent<Rigidbody>().isKinematic = true;
        can_plug = false;
        Invoke("ActivateTrigger", 1.0f);
    }

    void ActivateTrigger()
    {
        Debug.Log("Plug trigger activated");
        can_plug = true;
    }
}
