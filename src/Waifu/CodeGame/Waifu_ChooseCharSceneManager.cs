/*
 * On Start, adds the orbit camera component to the main camera and initialises it. It then makes
 * sure the input singleton exists, connects the pinch and drag events to the camera, and turns
 * head-look on.
 */
using Hair_Clothes;
using UnityEngine;

namespace Waifu.CodeGame
{
    public class Waifu_ChooseCharSceneManager : MonoBehaviour
    {
        // Use this for initialization
        private void Start()
        {
            var _panelCamera = Camera.main.gameObject.AddComponent<Waifu_CameraChooseChar>();
            _panelCamera.Init();
            GamePlay.UserInputManager.Init();
            // These are static events. The camera removes its handlers in OnDestroy, so a reloaded
            // scene doesn't keep calling the old camera.
            GamePlay.UserInputManager.event_UserSpinTwoFinger += _panelCamera.Zoom;
            GamePlay.UserInputManager.event_UserDragSingleOut += _panelCamera.Rotate;
            HeadLookController.active = true;
        }



    }   

}
