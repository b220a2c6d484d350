/*
 * Drives a three-joint arm from three UI sliders and switches between a driving panel and an arm
 * panel. Each frame, any slider that is not held is eased back toward 0. Each slider value is then
 * added to its joint angle as a per-frame rate, and the angle is applied as a local X rotation.
 * Each slider-pressed flag is flipped by its Arm1Event, Arm2Event or BucketEvent callback, so a
 * press and its release must each call the callback once, or the flag is left inverted.
 */
using UnityEngine;
using UnityEngine.UI;

public class BucketInput : MonoBehaviour {

    [SerializeField]
    private Transform arm1, arm2, bucket;
    [SerializeField]
    private Slider arm1_slider, arm2_slider, bucket_slider;
    private bool arm1_slider_pressed, arm2_slider_pressed, bucket_slider_pressed;

    [SerializeField]
    private float[] arm1_extremum, arm2_extremum, bucket_extremum;
    private float arm1_angle, arm2_angle, bucket_angle;

    [SerializeField]
    private GameObject driver_panel, bucket_panel;
    private bool drive_panel_active;
	// Use this for initialization
	void Start () {
        drive_panel_active = true;
        // Only arm1 starts at its lower limit; arm2 and bucket start at 0. Since steps must land
        // strictly above extremum[0], arm1 has to move upward first.
        arm1_angle = arm1_extremum[0];
	}
	
	// Update is called once per frame
	void Update () {
        // The panels are set again every frame, so a Switch call takes effect on the next Update.
        driver_panel.SetActive(drive_panel_active);
        bucket_panel.SetActive(!drive_panel_active);

        if (!arm1_slider_pressed)
            arm1_slider.value = Mathf.Lerp(arm1_slider.value, 0, 10 * Time.deltaTime);
        if (!arm2_slider_pressed)
            arm2_slider.value = Mathf.Lerp(arm2_slider.value, 0, 10 * Time.deltaTime);
        if (!bucket_slider_pressed)
            bucket_slider.value = Mathf.Lerp(bucket_slider.value, 0, 10 * Time.deltaTime);

        // A step is applied only if the new angle stays strictly between extremum[0] and
        // extremum[1]. A step that would cross a limit is dropped whole, not clamped, so the joint
        // can stop short of a limit by up to one step.
        if (arm1_angle + arm1_slider.value > arm1_extremum[0] && arm1_angle + arm1_slider.value < arm1_extremum[1])
            arm1_angle += arm1_slider.value;

        if (arm2_angle + arm2_slider.value > arm2_extremum[0] && arm2_angle + arm2_slider.value < arm2_extremum[1])
            arm2_angle += arm2_slider.value;

        if (bucket_angle + bucket_slider.value > bucket_extremum[0] && bucket_angle + bucket_slider.value < bucket_extremum[1])
            bucket_angle += bucket_slider.value;
        
        arm1.localRotation = Quaternion.Euler(arm1_angle, 0, 0);
        arm2.localRotation = Quaternion.Euler(arm2_angle, 0, 0);
        bucket.localRotation = Quaternion.Euler(bucket_angle, 0, 0);
	}

    public void Switch()
    {
        drive_panel_active = !drive_panel_active;
    }

    public void Arm1Event()
    {
        arm1_slider_pressed = !arm1_slider_pressed;
    }

    public void Arm2Event()
    {
        arm2_slider_pressed = !arm2_slider_pressed;
    }

    public void BucketEvent()
    {
        bucket_slider_pressed = !bucket_slider_pressed;
    }
}
