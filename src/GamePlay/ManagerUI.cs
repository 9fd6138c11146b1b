/*
 * Runs the scene's UI. It quits after an interstitial ad, loads scenes through ManagerGame and
 * shows short notices. After 3 seconds without input it hides the UI through the static MoveOut
 * event. Its buttons drive the main maid's dance, pose and feeling animations and relabel
 * themselves, and it takes screenshots by hiding the canvas for a frame. The static manager
 * reference is set in Start, so other scripts can only use it after this object has started.
 */
using UnityEngine;
using System;
using Manager;
namespace GamePlay
{
    public class ManagerUI : MonoBehaviour
    {

        public static ManagerUI manager;

        [SerializeField]
        private GameObject _canvas;
        [SerializeField]
        private GameObject thongbaoText;
        [SerializeField]
        private GameObject _panelQuit;

        public static VoidMethod inQuit;

        public static event OneParamMethod<bool> MoveOut;

        public UnityEngine.UI.Text _textMua;
        public UnityEngine.UI.Text _textDang;
        public UnityEngine.UI.Text _textFelling;

        public void Quit()
        {
            try
            {
                // Any exception from the ad call is swallowed, so Application.Quit runs either
                // way.
                Ads.manager.ShowInterstitial();
            }
            catch
            {

            }
            Application.Quit();
        }

        public void loadScene(string _name)
        {
            ManagerGame.manager.LoadLevel(_name);

            
        }

        void Awake()
        {
            // The handler is added in Awake and removed in OnDestroy with an equal delegate, so
            // ManagerGame's static event stops calling into a destroyed UI.
            ManagerGame.quitEvent += new VoidMethod(QuitEvent);
        }

        void OnDestroy()
        {
            ManagerGame.quitEvent -= new VoidMethod(QuitEvent);
        }

        public void QuitEvent()
        {
            // The inQuit listeners run first, and then the quit panel is shown if one is assigned.
            if (inQuit != null)
                inQuit();
			if(_panelQuit!=null)
				_panelQuit.SetActive(true);

        }
		#region thongbao
		public string thongBao
		{
			set
			{
				if (thongbaoText != null)
				{
					thongbaoText.SetActive(true);
					thongbaoText.GetComponent<UnityEngine.UI.Text>().text = value;
					// Cancelling the pending hide first means each new message gets a full 2
					// seconds, instead of being cut short by an earlier message's timer.
					CancelInvoke("DisableThongBao");
					Invoke("DisableThongBao", 2);

				}
			}
		}
		private void DisableThongBao()
		{
			if (thongbaoText != null)
				thongbaoText.SetActive(false);

		}
		#endregion
		void Start()
		{
			manager = this;
			// Start sets the first idle deadline 3 seconds ahead and sends MoveOut(false), so
			// listening elements begin in place.
			_coutDown = Time.time + 3;
			if(MoveOut!=null)
				MoveOut(false);

        }

        private float _coutDown = 3;
        // Update is called once per frame
        void Update()
        {
            // While a capture is pending, the canvas is forced off every frame until LateUpdate
            // takes the shot.
            if (_Capture)
            {
                _canvas.SetActive(false);
               
            }
            // A key or mouse press after the deadline has passed brings the elements back with
            // MoveOut(false). Every press pushes the deadline 3 seconds ahead.
            if (Input.anyKeyDown)
            {
                if (MoveOut != null && _coutDown < Time.time)
                    MoveOut(false);
                _coutDown = Time.time + 3;
            }
            else
            {
                // Once 3 idle seconds pass, MoveOut(true) is sent again on every frame until the
                // next press.
                if (_coutDown < Time.time)
                {
                    if (MoveOut != null)
                        MoveOut(true);
                }
            }

        }

        /// <summary>
        /// Restores all three default labels, so only the button just pressed shows its "Next"
        /// text.
        /// </summary>
        void ResetButton()
        {
            if (_textMua != null)
            {
                _textMua.text = "Hip Hop";
            }
            if (_textDang != null)
            {
                _textDang.text = "Pose";
            }
            if (_textFelling != null)
            {
                _textFelling.text = "Feelings";
            }
        }

        public void Mua()
        {
            Waifu.Maid.mainMaid.animationControl.PlayDance();
            ResetButton();
            if (_textMua != null)
            {
                _textMua.text = "Next";
            }

        }

        public void Dang()
        {
            ResetButton();

            if (_textDang != null)
            {
                _textDang.text = "Next Pose";
            }

            Waifu.Maid.mainMaid.animationControl.PlayNext();

        }

        public void Mat()
        {
            ResetButton();

            if (_textFelling != null)
            {
                _textFelling.text = "Next";
            }

            Waifu.Maid.mainMaid.maidCamXuc.PlayNext();
        }



        private bool _Capture = false;
        public void ChupAnh()
        {
            _Capture = true;
            _canvas.SetActive(false);
        }

        public void LateUpdate()
        {
            // Whenever the canvas is inactive, each LateUpdate counts one frame. Trace after
            // ChupAnh: the first LateUpdate counts 1 and takes the pending screenshot, and the
            // next counts 2 and re-enables the canvas. A canvas hidden for any other reason is
            // also re-enabled after two frames.
            if (!_canvas.activeSelf)
            {
                _delay++;
                if (_delay == 2)
                {
                    _delay = 0;
                    _canvas.SetActive(true);

                }
                else if (_Capture)
                {
                    string fileName = null;

                    // The name is stamped with the local time to the second, so captures in
                    // different seconds get distinct files.
                    fileName = "../../../../DCIM/Camera/waifu_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".png";

                    try
                    {
                        Application.CaptureScreenshot(fileName);
                        thongBao = "Photo Saved ... /DCIM/Camera/waifu.png";
                    }
                    catch (Exception)
                    {
                        thongBao = "Photo Not Saved";

                    }
                    // Clearing the flag lets Update stop forcing the canvas off, so the second
                    // counted frame can show it again.
                    _Capture = false;
                }
            }

        }
        private int _delay;

        public void NhinvaoNgChoi()
        {
            // Toggles the static head-look switch shared by every HeadLookController user.
            Waifu.HeadLookController.active = !Waifu.HeadLookController.active;
        }

    }

}
