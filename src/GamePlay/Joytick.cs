/*
 * A virtual on-screen joystick driven by mouse events on a 2D circle collider. While the pointer
 * is over it, the child knob eases toward the pointer's canvas position, and the knob's local
 * position is turned into the public direction value. Leaving the collider or releasing the button
 * zeroes that value, and Update then slides the knob back to the centre. The instance that woke
 * last is exposed through the static accessor.
 */
using UnityEngine;

namespace GamePlay
{
    public delegate void TestEvent(float _value);
    public class Joytick : MonoBehaviour
    {
        private static Joytick _joytick;

        [SerializeField]
        private Transform _childObject;
        [SerializeField]
        private Canvas _mainCanvas;

        public Camera _cameraUI;



        [SerializeField]
        private float _ranageJoytick = 80;
        public Vector2 _datadirction = Vector3.zero;

        private float _delta = 10;

        private bool _isUser = false;

        public static Joytick joytick
        {
            get
            {
                return _joytick;
            }
        }
        void Awake()
        {
            _joytick = this;
            // The frame time is sampled once in Awake, so the lerp factor stays fixed afterwards.
            // For example, 10 * 0.016 gives 0.16 of the remaining distance per OnMouseOver call.
            _delta = _delta * Time.deltaTime;
            // The collider radius equals the joystick range, so the mouse events fire over the
            // same area the direction is normalised against.
            GetComponent<CircleCollider2D>().radius = _ranageJoytick;


        }
        void OnEnable()
        {


        }
        void SetCorectCamera()
        {

        }

        void OnMouseOver()
        {
            Vector2 anchoredPos;

            RectTransformUtility.ScreenPointToLocalPointInRectangle(_mainCanvas.transform as RectTransform, Input.mousePosition, _mainCanvas.worldCamera, out anchoredPos);

            _childObject.position = Vector3.Lerp(_childObject.position, _mainCanvas.transform.TransformPoint(anchoredPos), _delta);

            // With the default range of 80, a knob at local x of ±80 gives ±1.
            _datadirction.x = _childObject.localPosition.x / _ranageJoytick;
            // The y value is shifted as well as scaled. With range 80, local y of 0 gives
            // (0+40)/160 = 0.25, and y of 80 gives 120/160 = 0.75.
            _datadirction.y = (_childObject.localPosition.y + _ranageJoytick / 2) / (2 * _ranageJoytick);
        }

        void OnMouseExit()
        {
            _isUser = false;
            _datadirction = Vector3.zero;

        }
        void OnMouseUp()
        {
                _isUser = false;
                _datadirction = Vector3.zero;

            

        }

        void OnMouseEnter()
        {
            _isUser = true;
        }

        void Update()
        {
            if (!_isUser)
            {
                // The knob moves back toward the centre by at most 5 local units per frame,
                // independent of frame time.
                _childObject.localPosition = Vector3.MoveTowards(_childObject.localPosition, Vector3.zero, 5);
            }
        }



    }

}
