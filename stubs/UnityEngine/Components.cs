// Stand-in of the Unity engine (../shared/engine.md): the built-in components that the scripts in
// src/ read and set. They hold values only: nothing is drawn and no body is simulated.
using System.Linq;

namespace UnityEngine {
    public class Camera : Behaviour {
        /// <summary>The first camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get { return Engine.scene.Where(go => go.tag == "MainCamera" && go.activeInHierarchy).Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
    }

    public class Rigidbody : Component {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class Collider : Component {
        public bool enabled = true;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public class BoxCollider : Collider {
    }

    public class WheelCollider : Collider {
        public float steerAngle, motorTorque;
    }

    /// <summary>A contact, as the host's physics delivers it with OnCollisionEnter.</summary>
    public class Collision {
        public GameObject gameObject;
        public Vector3 relativeVelocity;
    }

    public class SpringJoint : Component {
        public Rigidbody connectedBody;
        public Vector3 connectedAnchor;
    }

    public class LineRenderer : Component {
        public bool enabled = true;
        private Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class ParticleSystem : Component {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Sprite : Object {
    }
}
