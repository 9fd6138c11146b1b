/*
 * Runs one web download at a time as a coroutine and reports to a callback. The callback gets
 * DOWNLOADING every frame while the request runs, then OK or ERR depending on whether the request
 * has an error. Starting a new download stops the running one and sends that one's callback
 * INTERUPT with its own options and request. The shared instance lives on the ManagerGame object.
 */
using UnityEngine;
using System.Collections;

namespace Manager
{
    public class Downloader : MonoBehaviour, IDownloader
    {
        public static IDownloader manager
        {
            get
            {
                var manager = ManagerGame.manager.GetComponent<IDownloader>();
                if (manager == null)
                {
                    // The component is added on first use, so later reads find this same one.
                    return ManagerGame.manager.gameObject.AddComponent<Downloader>();
                }
                return manager;
            }
        }

        Coroutine _running;
        Hashtable _options;
        TriParamMethod<DownloadStatus, Hashtable, WWW> _callback;
        WWW _www;

        public void Download(Hashtable opition, TriParamMethod<DownloadStatus, Hashtable, WWW> callback = null)
        {
            if (_running != null)
            {
                StopCoroutine(_running);
                _running = null;
                if (_callback != null)
                {
                    _callback(DownloadStatus.INTERUPT, _options, _www);
                }
            }
            _options = opition;
            _callback = callback;
            _www = null;
            _running = StartCoroutine(IE_Download(opition, callback));
        }

        IEnumerator IE_Download(Hashtable opition, TriParamMethod<DownloadStatus, Hashtable, WWW> callback)
        {
            WWW www = new WWW((string)opition["url"]);
            _www = www;
            do
            {
                if (callback != null)
                {
                    callback(DownloadStatus.DOWNLOADING, opition, www);
                }
                yield return null;
            } while (!www.isDone);
            // These are cleared before the final callback because callers start their next
            // download from inside it. That Download call must not report INTERUPT to this
            // finished request.
            _running = null;
            _callback = null;
            if (callback != null)
            {
                callback(string.IsNullOrEmpty(www.error) ? DownloadStatus.OK : DownloadStatus.ERR, opition, www);
            }
        }
    }
}
