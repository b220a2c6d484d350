/*
 * Steers an AI car along a list of waypoints and wins the level after the last one. FixedUpdate
 * computes inputSteer toward the current waypoint. Update turns that value into front-wheel steer
 * angles and a negative torque on the rear wheels.
 */
using UnityEngine;

public class CarAI : MonoBehaviour {
    [SerializeField]
    private WheelCollider fl, fr, rl, rr;

    public float motor_torque;

    public Transform[] waypoints;
    private int current_waypoint = 0;
    public float inputSteer;

    void Update()
    {
        // The target torque is -300 scaled by (1 - |steer|), so driving straight gives -300 and
        // full lock gives 0. It is eased in at 5*deltaTime per frame.
        motor_torque = Mathf.Lerp(motor_torque, -300 * (1 - Mathf.Abs(inputSteer)), 5 * Time.deltaTime);

        fl.steerAngle = -inputSteer * 35;
        fr.steerAngle = -inputSteer * 35;

        rr.motorTorque = motor_torque;
        rl.motorTorque = motor_torque;
    }

	void FixedUpdate () {
        NavigateTowardsWaypoint();
	}

    void NavigateTowardsWaypoint()
    {
        Vector3 target = transform.InverseTransformPoint(new Vector3(waypoints[current_waypoint].position.x,
                                                                     transform.position.y,
                                                                     waypoints[current_waypoint].position.z));
        // The waypoint is flattened to the car's height and taken into local space, so x/magnitude
        // runs from -1 to 1. For example, a target 3 to the side and 4 ahead gives 0.6, which
        // becomes a steer angle of -21 degrees.
        inputSteer = target.x / target.magnitude;

        // Within 5 units the next waypoint is taken. After the last one the script disables itself
        // and wins the level.
        if (target.magnitude < 5)
        {
            current_waypoint++;
            if (current_waypoint >= waypoints.Length)
            {
                this.enabled = false;
                FindObjectOfType<GameManager>().Win();
            }
        }
    }
}
