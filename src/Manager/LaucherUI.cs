/*
 * Drives a launcher screen: setters that write into the main button and info texts, a new-version
 * panel whose image downloads in the background, a toggle for the shared real-time clothing flag,
 * and a note text that Start cycles every five seconds. Each UI reference is optional except the
 * new-version panel, which the panel methods use directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace Manager
{
    public class LaucherUI : MonoBehaviour, ILaucherUI
    {
        public Button _mainButton;
        public Text _textInButton;
        public Text _textData;

        /// <summary>
        /// Notes shown in turn by SettingNote; the color tags render as rich text in the UI Text.
        /// </summary>
        string[] _dataNote = new string[] {
                "You can change [Real-time Clothing] mode to <color=green>ON</color> or<color=red>OFF</color>.",
                "[<color=red>OFF</color> real-time clothing] to optimize the game",
                "<color=green>ON</color> to turn on interactive real-time clothing"
            };

        [SerializeField]
        private Text _textNote;

        /// <summary>
        /// Write-only; if the text reference is missing, the assignment does nothing.
        /// </summary>
        public string setDataInButton
        {
            set
            {
                if (_textInButton != null)
                {
                    _textInButton.text = value;
                }
            }
        }

        public string setDataInfo
        {
            set
            {
                if (_textData != null)
                {
                    _textData.text = value;
                }
            }
        }

        /// <summary>
        /// Sets the Button component's enabled flag, not the GameObject's, so the button stays
        /// visible but stops reacting to clicks.
        /// </summary>
        public bool activeButton
        {
            set
            {
                if (_mainButton != null)
                {
                    _mainButton.enabled = value;
                }
            }
        }


        public GameObject _panelNewVersion;
        public Image _image;
        public Text _textInfoVersion;

        /// <summary>
        /// Inside this method _textData is the parameter, not the field. The image loads
        /// asynchronously, so the method returns before the sprite is set, and a failed download
        /// leaves the old sprite. It returns true and opens the panel when either argument is
        /// non-null, so an empty string still counts.
        /// </summary>
        public bool ShowPenelNewUpdate(string _textData = null, string _urlImage = null)
        {
            if (_textInfoVersion != null)
                _textInfoVersion.text = _textData;
            if (_image != null && !string.IsNullOrEmpty(_urlImage))
            {
                WWW www = new WWW(_urlImage);
                StartCoroutine(ShowImage());

                IEnumerator ShowImage()
                {
                    yield return www;

                    if (string.IsNullOrEmpty(www.error))
                    {
                        Texture2D _texImage = www.texture;

                        if (_texImage != null)
                        {
                            // Uses the whole texture as the sprite, with the pivot at its center.
                            _image.sprite = Sprite.Create(_texImage, new Rect(0, 0, _texImage.width, _texImage.height), new Vector2(0.5f, 0.5f));
                        }
                    }
                }
            }

            if (_textData != null || _urlImage != null)
            {
                _panelNewVersion.SetActive(true);
                return true;

            }
            return false;

        }

        public void CloseNotNow()
        {
            _panelNewVersion.SetActive(false);
        }

        public void DownloadNow()
        {
            Application.OpenURL(PathGame.ID_BBUNDLE);
            _panelNewVersion.SetActive(false);
        }

        public void ChangeModeClothing(Text  _text)
        {
          
            // Shared static flag: true means optimization, which the label shows as clothing OFF.
            Hair_Clothes.TBoneHair.IS_OPTIMIZE = !Hair_Clothes.TBoneHair.IS_OPTIMIZE;
            if (Hair_Clothes.TBoneHair.IS_OPTIMIZE)
            {
                _text.text = "Real-time Clothing: <color=red>OFF</color>";
            }
            else
            {
                _text.text = "Real-time Clothing: <color=green>ON</color>";
            }
        }


        void Start()
        {
            StartCoroutine(SettingNote());
        }

        IEnumerator SettingNote()
        {
            if (_textNote == null) yield break;
            int i = 0;
            while (true)
            {
                // Wraps after the last note, so with three notes the order is 0, 1, 2, 0, and so
                // on.
                if (i == _dataNote.Length)
                {
                    i = 0;
                }
                _textNote.text = _dataNote[i];
                i++;

                yield return new WaitForSeconds(5f);
            }
        }
    }
}
