// Stand-in for the Unity engine (UnityEngine.Events, UnityEngine.UI, UnityEngine.EventSystems): UI parts and pointer raycasts.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>A click does nothing on a button that is inactive or not interactable.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (gameObject.activeInHierarchy && enabled && interactable)
            {
                onClick.Invoke();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;

        /// <summary>
        /// The event system argument is ignored here, while Unity's PointerEventData keeps it.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : MonoBehaviour
    {
        static EventSystem currentField;

        public static EventSystem current { get { return currentField ? currentField : null; } }

        internal override void OnShown()
        {
            currentField = this;
        }

        /// <summary>The active objects whose screen rectangle holds the point, topmost first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            foreach (GameObject go in Host.SceneObjects().Reverse())
            {
                if (go.activeInHierarchy && go.screenRect.width > 0 && go.screenRect.Contains(eventData.position))
                {
                    raycastResults.Add(new RaycastResult { gameObject = go });
                }
            }
        }
    }
}
