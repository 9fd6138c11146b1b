/*
 * Shows the level-loading widgets with a whole-number progress each time the game manager raises
 * its start-load-level event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


namespace Manager
{
    public class LoadLevelUI : MonoBehaviour
    {
        [Header("Dont destroy this class and _content")]
        public GameObject _content;
        public Slider _slider;
        public Text _percent;
        public Text _progressInProgress;
        Coroutine operation;

        void OnEnable()
        {
            // The handler is added here and removed in OnDisable, so re-enabling never adds it
            // twice.
            ManagerGame.manager.eventStartLoadLevel += Show;
        }

        void OnDisable()
        {
            ManagerGame.manager.eventStartLoadLevel -= Show;
        }

        public void Show(int progress)
        {
            if (_content != null)
            {
                _content.SetActive(true);
            }

            if (_slider != null)
            {

                // The integer is written as is, so the slider's max value decides the scale; 40
                // also shows as "40%" below.
                _slider.value = progress;
            }

            if (_percent != null)
            {

                _percent.text = progress.ToString() + "%";
            }

            if (_progressInProgress != null)
            {
                _progressInProgress.text = string.Empty;
            }
        }
    }
}
