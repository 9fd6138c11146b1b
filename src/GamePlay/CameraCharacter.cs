/*
 * Keeps a camera trailing a target at an offset measured from the target, and lets single-finger
 * drags orbit it and two-finger spins zoom it, through static events on UserInputManager. Start
 * passes the serialized flags through the isAlowRotate and isAlowZoom setters, which subscribe the
 * handlers, and OnDestroy removes them. Each drag sets _isAlowRotating, which stops following in
 * Update; with _autoResetFolowCharAfter2s set, following resumes two seconds after the last drag,
 * otherwise it stays stopped until a drag comes in while the joystick direction is non-zero.
 */
using UnityEngine;

namespace GamePlay
{
    public class CameraCharacter : MonoBehaviour,ICameraCharacter
    {
        private const float SMOOTH_TIME = 1f;
        [SerializeField]
        private Vector3 _offset;
        public Transform _lookAtTarget;
        private Transform thisTransform;
        private Camera _thisCamera;
        private Vector3 velocity;


        [Header("dùng nhắm phần offset lock at")]
        [SerializeField]
        private Vector3 LockCameraExtent;

        private bool _isAlowRotating;

        [SerializeField]
        private bool _isAlowRotate;
        [SerializeField]
        private bool _isAlowZoom;
        [SerializeField]
        private bool _autoResetFolowCharAfter2s;
        private float _timeResetRotate;
        public float _zoomSpeed = 1;



        public bool isAlowZoom
        {
            get { return _isAlowZoom; }
            // Removing the handler first means repeated sets never subscribe Zoom twice; removing
            // a handler that is not subscribed does nothing.
            set
            {

                UserInputManager.event_UserSpinTwoFinger -= Zoom;
                if (value)
                {
                    UserInputManager.event_UserSpinTwoFinger += Zoom;

                }
                _isAlowZoom = value;
            }
        }
        public bool isAlowRotate
        {
            get { return _isAlowRotate; }
            set
            {

                UserInputManager.event_UserDragSingleOut -= Rotate;

                if (value)
                {
                    UserInputManager.event_UserDragSingleOut += Rotate;

                }
                _isAlowRotate = value;
            }
        }

        public bool isRecoverRotationWhenEndRotate { get; set; }

        void Awake()
        {
            UserInputManager.Init();
            thisTransform = transform;
            // Starting value of the SmoothDamp velocity that ResetRotationCamera carries from
            // frame to frame.
            velocity = new Vector3(0.5f, 0.5f, 0.5f);
            _thisCamera = GetComponent<Camera>();
        }



        void Start()
        {
            // Assigning the serialized values again runs the setters, and that is what subscribes
            // the input handlers.
            isAlowRotate = _isAlowRotate;
            isAlowZoom = _isAlowZoom;

        }


        void Update()
        {
            ResetRotationCamera();
        }

        void OnDestroy()
        {
            UserInputManager.event_UserSpinTwoFinger -= Zoom;
            UserInputManager.event_UserDragSingleOut -= Rotate;
        }

        private void Zoom(float paraZoom)
        {
            // With _zoomSpeed 1, a spin of 2 raises the field of view by 2, kept within 1 to 50,
            // and also moves the camera back along its forward axis by 10 × deltaTime.
            _thisCamera.fieldOfView += paraZoom * _zoomSpeed;
            _thisCamera.fieldOfView = Mathf.Clamp(_thisCamera.fieldOfView, 1, 50);
            thisTransform.position -= paraZoom * 5 * Time.deltaTime * thisTransform.forward;
        }

        private void ResetRotationCamera()
        {
            if (_isAlowRotating)
            {
                if (_autoResetFolowCharAfter2s)
                {
                    if (Time.time > _timeResetRotate)
                        _isAlowRotating = false;
                    else
                        return;
                }
                else return;
            }

            // The goal point is offset.x along the target's right, offset.y along world up and
            // offset.z along the target's forward; _lookAtTarget must be assigned.
            Vector3 targetPos = Vector3.SmoothDamp(thisTransform.position, _lookAtTarget.position + _offset.x * _lookAtTarget.right + _offset.y * Vector3.up + _offset.z * _lookAtTarget.forward, ref velocity, SMOOTH_TIME);
            // Slerp clamps t to 1, so at 30 frames per second (t about 1.67) the position jumps
            // straight to the damped point.
            thisTransform.position = Vector3.Slerp(thisTransform.position, targetPos, 50 * Time.deltaTime);
            thisTransform.forward = Vector3.Slerp(thisTransform.forward, _lookAtTarget.position + LockCameraExtent - thisTransform.position, Time.deltaTime * 10);

        }


        private void Rotate(Vector2 delta)
        {
            if (Joytick.joytick != null)
            {
                if (Joytick.joytick._datadirction != Vector2.zero)
                {
                    _isAlowRotating = false;
                    return;
                }

            }

            _timeResetRotate = Time.time + 2f;
            _isAlowRotating = true;

            // Yaw by delta.x degrees around world up through the target, then pitch by delta.y
            // around the camera's own right axis.
            thisTransform.RotateAround(_lookAtTarget.position, Vector3.up, delta.x);
            thisTransform.RotateAround(_lookAtTarget.position, thisTransform.right, delta.y);
        }

    }

}
