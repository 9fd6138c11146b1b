/*
 * A persistent input singleton, created on demand by Init, that reads touches in OnGUI and
 * publishes two static events. One carries a two-finger pinch amount for zooming, and the other
 * carries a one-finger drag delta for rotating. Single touches that land on an EventSystem UI
 * object are ignored.
 */
using UnityEngine;


namespace GamePlay
{
    public class UserInputManager : MonoBehaviour
    {
        public bool _zoomEnable = true;
        public bool _rotateEnable = true;
        public Event eventCurent;


        public static event OneParamMethod<float> event_UserSpinTwoFinger;
        public static event OneParamMethod<Vector2> event_UserDragSingleOut;

        private static UserInputManager _manager;

        private static UserInputManager manager
        {
            get
            {
                return _manager;
            }
        }

        public static void Init()
        {
            if (_manager == null)
            {
                // The null check keeps repeated Init calls from creating duplicates. Awake then
                // marks the new object DontDestroyOnLoad, so it survives scene loads.
                _manager = new GameObject("UserInputManager").AddComponent<UserInputManager>();
            }
        }

        void Awake()
        {
            GameObject.DontDestroyOnLoad(this.gameObject);
        }

        public float ZoomParam()
        {
            // Two active touches are required, because GetTouch fails for a missing index. OnGUI
            // checks touchCount before calling this.
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);
            // Find the position in the previous frame of each touch.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            // Find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // The result is positive when the fingers move together and negative when they spread,
            // clamped to ±1. For example, a previous distance of 200 and a current one of 180
            // gives 20, which clamps to 1.
            return Mathf.Clamp(prevTouchDeltaMag - touchDeltaMag, -1, 1);
        }
        public Vector2? RotateParam()
        {
            if (eventCurent != null)
            {
                if (eventCurent.type == EventType.mouseDrag)
                {
					// A single drag event longer than a tenth of the screen height is dropped as a
					// jump. On a 1080-pixel screen, that means anything over 108 pixels.
					if (eventCurent.delta.magnitude >Screen.height/10)
						return null; 
                    // The y value is inverted and both axes are divided by 5, so a delta of (10,
                    // 4) becomes (2, -0.8).
                    return new Vector2(eventCurent.delta.x, -eventCurent.delta.y) / 5;
                }

            }
            return null;

        }

        void OnGUI()
        {
			eventCurent = Event.current;
			// OnGUI runs several times per frame, so the pinch is limited to the Repaint pass to
			// fire once per frame. Returning here keeps two-finger input from also producing a
			// drag.
			if (Input.touchCount == 2 && event_UserSpinTwoFinger != null && eventCurent.type == EventType.Repaint){
				event_UserSpinTwoFinger(ZoomParam());
                return;
            }
			if (Input.touchCount == 1)
			{

                // A touch over a UI element is left to the UI, and no drag is sent.
                if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    return;
                }


                Vector2? _datafinal = RotateParam();
				if (_datafinal!=null)
				{
                    if (event_UserDragSingleOut != null)
                        event_UserDragSingleOut((Vector2)_datafinal);
				}
				
			}
			
			
        }
    }
}
