// Stand-in of the Unity engine's UI and event system (../shared/engine.md): the controls that the
// scripts in src/ read and set, holding values only.
namespace UnityEngine.UI {
    public class Slider : Behaviour {
        public float value;
    }

    public class Text : Behaviour {
        public string text;
    }

    public class Image : Behaviour {
        public Sprite sprite, overrideSprite;
    }

    public class Button : Behaviour {
        public bool interactable = true;
    }

    public class Toggle : Behaviour {
    }
}

namespace UnityEngine.EventSystems {
    public class BaseEventData {
    }

    public class PointerEventData : BaseEventData {
        public Vector2 position;
    }
}
