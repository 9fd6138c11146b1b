/*
 * Orbit-and-zoom camera for the character-selection scene. Init records the starting pose for
 * Reset and targets the main maid. The scene manager hooks Zoom and Rotate to UserInputManager's
 * static events, and OnDestroy unhooks them so no handler outlives the camera.
 */
using Hair_Clothes;
using UnityEngine;

namespace Waifu.CodeGame
{
    [RequireComponent(typeof(Camera))]
    public class Waifu_CameraChooseChar : MonoBehaviour, ICamaraChooseChar
    {
        private Camera _camera;
        private Vector3 _oldPos;
        private Quaternion _oldRotation;

        public Transform target { get; set; }

        public void Reset()
        {
            transform.position = _oldPos;
            transform.rotation = _oldRotation;
        }
        public void Init()
        {
            _oldPos = transform.position;
            _oldRotation = transform.rotation;
            _camera = GetComponent<Camera>();
            target = Maid.mainMaid.transform;
        }

        void OnDestroy()
        {
            GamePlay.UserInputManager.event_UserSpinTwoFinger -= Zoom;
            GamePlay.UserInputManager.event_UserDragSingleOut -= Rotate;
        }

        public void Zoom(float _delta)
        {
            // Each call changes the field of view by at most 0.2 degrees, kept within 0.1–66. A
            // positive pinch value, from fingers moving together, widens the view.
            var _value = _camera.fieldOfView + Mathf.Clamp(_delta, -0.2f, 0.2f);
            _camera.fieldOfView = Mathf.Clamp(_value, 0.1f, 66f);
        }

        public void Rotate(Vector2 delta)
        {
            if (target == null)
                return;

            // Orbits a point 5 units above the target. Horizontal drag turns around world up, and
            // vertical drag turns around the camera's current right axis.
            transform.RotateAround(target.position + Vector3.up * 5, Vector3.up, delta.x);
            transform.RotateAround(target.position + Vector3.up * 5, transform.right, delta.y);
        }
    }
}
