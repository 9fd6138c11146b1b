/*
 * Tracks one WWW download on screen, polling its progress every frame and hiding the panel when it
 * ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Manager
{
    public class LoadProgressUI : MonoBehaviour, ILoadProgress
    {
        public GameObject _content;
        public Slider _slider;
        public Text _percent;
        public Text _progressInProgress;

        Coroutine operation;

        public void Resetvalue()
        {
            _percent.text = string.Empty;
        }
        /// <summary>
        /// Stops any earlier tracking coroutine first, so only one download drives the widgets at a
        /// time.
        /// </summary>
        public void Show(WWW www, int indexInPregress = 1, int allProgress = 1)
        {
            if (operation != null)
            {
                StopCoroutine(operation);
            }
            operation = StartCoroutine(IE_Progress(www, indexInPregress, allProgress));
        }

        IEnumerator IE_Progress(WWW www, int indexInPregress = 1, int allPregress = 1)
        {
            if (_content != null)
            {
                _content.SetActive(true);
            }

            // The loop ends when the download completes or reports an error, and at once if www is
            // null.
            while (www !=null && !www.isDone && string.IsNullOrEmpty(www.error) )
            {
                if (_slider != null)
                {

                    _slider.value = www.progress;
                }

                if (_percent != null)
                {

                    // Progress runs from 0 to 1; 0.456 becomes 45.6, truncated to "45%". The
                    // slider above takes the raw fraction.
                    _percent.text = ((int)(www.progress * 100)).ToString() + "%";

                }

                if (_progressInProgress != null)
                {
                    _progressInProgress.text = indexInPregress.ToString() + "/" + allPregress.ToString();
                }

                yield return new WaitForEndOfFrame();
            }

            // Reached after success and failure alike, so "Done" does not mean the download
            // worked.
            if (_content != null)
            {
                _content.SetActive(false);
            }

            if (_progressInProgress != null)
            {
                _progressInProgress.text = "Done";
            }

        }

    }
}
