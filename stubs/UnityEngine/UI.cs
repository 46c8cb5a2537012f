// Stand-in for the Unity engine: UnityEngine.UI components and UnityEngine.EventSystems, as stored state.
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; } = new EventSystem();

        /// <summary>True while the host's press is on an object whose Image is enabled.</summary>
        public bool IsPointerOverGameObject()
        {
            GameObject p = Engine.pressed;
            if (!p) return false;
            var image = p.GetComponent<UI.Image>();
            return image && image.enabled;
        }

        public bool IsPointerOverGameObject(int pointerId) => IsPointerOverGameObject();
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        /// <summary>True while the host's press is on this object (public here; protected in Unity).</summary>
        public bool IsPressed() => isActiveAndEnabled && interactable && ReferenceEquals(Engine.pressed, gameObject);
    }

    public class Button : Selectable { }

    public class Slider : Selectable
    {
        public float value { get; set; }
    }

    public class HorizontalLayoutGroup : UIBehaviour
    {
        public float spacing { get; set; }
    }
}
