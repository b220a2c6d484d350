/*
 * Switches the camera between a follow mode and a fixed seat parented to the vehicle. Cam()
 * advances cam_place_id, and Update applies the chosen mode again every frame, enabling or
 * disabling the follow components and the cabin model.
 */
using UnityEngine;

public class CarInput : MonoBehaviour {

    public Vector3[] cam_pos, cam_rot;

    private int cam_place_id = 0;
    public GameObject cabine;
    public Transform cam;

    public void Cam()
    {
        // The index runs from 0 up to cam_pos.Length inclusive before wrapping, so with one
        // cam_pos entry it alternates between 0 and 1.
        if (cam_place_id == cam_pos.Length)
        {
            cam_place_id = 0;
        }
        else
        {
            cam_place_id++;
        }
    }

    void Update()
    {

        switch (cam_place_id)
        {
            case 0:
                cam.parent = null;

                GetComponent<RCCCarCameraConfig>().enabled = true;
                Camera.main.GetComponent<RCCCarCamera>().enabled = true;

                if (cabine != null) cabine.SetActive(false);
                break;

            case 1:
                GetComponent<RCCCarCameraConfig>().enabled = false;
                Camera.main.GetComponent<RCCCarCamera>().enabled = false;

                // Only the first cam_pos and cam_rot entries are used, and they are written every
                // frame while in this mode.
                Camera.main.transform.localPosition = cam_pos[0];
                Camera.main.transform.localRotation = Quaternion.Euler(cam_rot[0]);

                cam.parent = this.transform;

                if (cabine != null) cabine.SetActive(true);
                break;
        }
    }
}
