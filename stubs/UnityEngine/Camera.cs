// Stands in for Unity's engine: Camera, Canvas and the UI EventSystem (pointer-over test only).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in PlayerLoop.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                        foreach (Component c in go._components)
                            if (c is Camera cam && cam.enabled) return cam;
                return null;
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current
        {
            get
            {
                foreach (GameObject go in PlayerLoop.objects)
                    if (go.activeInHierarchy)
                        foreach (Component c in go._components)
                            if (c is EventSystem es && es.enabled) return es;
                return null;
            }
        }

        // pointerId: a touch's fingerId (here its index), or -1 for the mouse
        public bool IsPointerOverGameObject(int pointerId)
        {
            // Unity asks the scene's raycasters; this instead tests the point against each canvas
            // object's rectangle. That rectangle is centred on its position and sized by sizeDelta
            // times lossy scale, ignoring pivot, rotation and draw order.
            Vector2 p = pointerId >= 0 && pointerId < Input.touchCount ? Input.GetTouch(pointerId).position : (Vector2)Input.mousePosition;
            foreach (GameObject go in PlayerLoop.objects)
            {
                if (!go.activeInHierarchy || !(go.transform is RectTransform rt) || go.GetComponentInParent<Canvas>() == null) continue;
                bool takes = false;
                foreach (Component c in go._components) takes |= c.takesPointer;
                Vector3 pos = rt.position, s = rt.lossyScale;
                if (takes && System.Math.Abs(p.x - pos.x) <= rt.sizeDelta.x * System.Math.Abs(s.x) / 2
                          && System.Math.Abs(p.y - pos.y) <= rt.sizeDelta.y * System.Math.Abs(s.y) / 2) return true;
            }
            return false;
        }
    }
}
