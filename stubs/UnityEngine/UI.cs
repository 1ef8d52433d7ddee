/*
 * Stand-in for Unity's UI: texts, images and buttons, rect transforms, pointer events, the event
 * system's selected object and scene loading. Only the members the game's scripts and the example
 * call; the host's clicks and pointer events come in through PlayerLoop.
 */
namespace UnityEngine
{
    public class RectTransform : Component
    {
        public Vector2 sizeDelta, anchoredPosition;
    }

    public static class RectTransformUtility
    {
        // The rect's position is its object's position in screen points.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 at = rect.transform.position;
            localPoint = new Vector2(screenPoint.x - at.x, screenPoint.y - at.y);
            return true;
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private System.Action calls;

        public void AddListener(System.Action call)
        {
            calls += call;
        }

        public void Invoke()
        {
            calls?.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>() ?? gameObject.AddComponent<RectTransform>(); }
        }
    }

    public class Button : Behaviour
    {
        public readonly Events.UnityEvent onClick = new Events.UnityEvent();

        public Image image { get { return GetComponent<Image>(); } }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 position;
        public Camera pressEventCamera;
    }

    public class EventSystem
    {
        public static readonly EventSystem current = new EventSystem();
        public GameObject currentSelectedGameObject;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            PlayerLoop.pendingScene = sceneName;
        }
    }
}
