/*
 * An on-screen steering wheel driven by pointer events. OnSteerTouch records the pointer's
 * starting angle and marks the wheel as held. Drag adds the change in pointer angle to wheelAngle,
 * kept within ±170 degrees, and OnSteerUp releases the wheel. Update returns a released wheel to
 * centre, rotates the wheel graphic and publishes steer_axis from -1 to 1.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SteeringWheel : MonoBehaviour {
    private bool is_wheel_pressed = false;
    public float wheelAngle;
    private float prevAngle, angle;
    public Transform wheel;
    public float steer_axis;
    public Toggle gear_shift;

    void Update()
    {
        if (!is_wheel_pressed)
        {
            if (!Mathf.Approximately(0, wheelAngle))
            {
                // The return speed is 500 degrees per second, about 8.3 per frame at 60 fps. A
                // wheel at 170 centres in about 0.34 s, and the last step snaps to 0 instead of
                // overshooting.
                float deltaAngle = 500 * Time.deltaTime;
                if (Mathf.Abs(deltaAngle) > Mathf.Abs(wheelAngle))
                {
                    wheelAngle = 0;
                }
                else if (wheelAngle > 0)
                {
                    wheelAngle -= deltaAngle;
                }
                else
                {
                    wheelAngle += deltaAngle;
                }
            }
        }

        wheel.localEulerAngles = Vector3.back * wheelAngle;

        // Dividing by the 170 degree clamp maps full lock to ±1; for example, 85 degrees gives
        // 0.5.
        steer_axis = wheelAngle / 170;
    }

    public void Drag(BaseEventData eventData)
    {
        var pointerData = (PointerEventData)eventData;

        Vector2 myPoint = pointerData.position;

        // Vector2.Angle is unsigned, 0 to 180 from straight up, so the pointer's side of the
        // centre decides the sign: left of centre, a growing angle turns the wheel negative.
        float fAngle = Vector2.Angle(Vector2.up, myPoint - new Vector2(wheel.position.x, wheel.position.y));

        if (wheel.position.x > myPoint.x)
        {
            wheelAngle -= fAngle - prevAngle;
        }
        else
        {
            wheelAngle += fAngle - prevAngle;
        }
        wheelAngle = Mathf.Clamp(wheelAngle, -170, 170);
        // Storing the angle means each Drag adds only the movement since the previous event.
        prevAngle = fAngle;
    }

    public void OnSteerTouch(BaseEventData eventData)
    {
        var pointerData = (PointerEventData)eventData;

        Vector3 myPoint = new Vector3(pointerData.position.x, pointerData.position.y, 0);

        if (myPoint.x > wheel.position.x)
            angle = 180 - Quaternion.Angle(Quaternion.LookRotation(-wheel.right), Quaternion.LookRotation(wheel.position - myPoint));
        else
            angle = Quaternion.Angle(Quaternion.LookRotation(wheel.right), Quaternion.LookRotation(wheel.position - myPoint));

        if (myPoint.y < wheel.position.y)
            angle *= -1;

        // prevAngle is seeded here, so the first Drag adds only the movement and not the full
        // angle of the touch point.
        prevAngle = Vector2.Angle(Vector2.up, pointerData.position - new Vector2(wheel.position.x, wheel.position.y));
        is_wheel_pressed = true;
    }

    public void OnSteerUp()
    {
        is_wheel_pressed = false;
    }
}
