using Hair_Clothes;
using UI;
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
            HeadLookController.active = true;
        }



    }   

}
