// Stand-ins of the car-controller package's follow camera and its per-vehicle settings: they hold
// the values the scripts set; no camera is moved.
using UnityEngine;

public class RCCCarCamera : Behaviour {
    public float distance, height;
}

public class RCCCarCameraConfig : Behaviour {
    public float distance, height;
}
