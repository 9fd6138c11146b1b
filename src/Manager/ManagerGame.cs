/*
 * Provides one lazily created game-wide object that survives scene changes, handles the Escape key
 * and loads scenes asynchronously while reporting progress. Reading manager calls Init, which
 * builds the object on first use, caps the frame rate at 30 and stops the screen from sleeping.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using Manager;


namespace Manager
{
    public class ManagerGame : MonoBehaviour, ILoadLevel
    {
        private static ManagerGame _manager;

        public static ManagerGame manager
        {
            get
            {
                Init();
                return _manager;
            }
        }
        public static void Init()
        {
            // Later calls find the instance already set and do nothing.
            if (_manager == null)
            {
                Application.targetFrameRate = 30;

                var manager = new GameObject("ManagerGame");
                _manager = manager.AddComponent<ManagerGame>();
                Screen.sleepTimeout = SleepTimeout.NeverSleep; ;
                DontDestroyOnLoad(manager);
            }
        }
        public static event VoidMethod quitEvent;
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape quits only when nothing subscribes to quitEvent; otherwise the
                // subscribers decide.
                if (quitEvent == null)
                {
                    Application.Quit();
                }
                else
                {
                    quitEvent();
                }
            }
        }

        //implement code for interface ILoadLevel

        public AsyncOperation Aysn { get; set; }
        //name of scene will be load
        public void LoadLevel(string _name)
        {
            // The coroutine is started by name, so the method must keep the name
            // LoadSceneForLevel.
            this.StartCoroutine("LoadSceneForLevel", _name);
        }

        public OneParamMethod<int> eventStartLoadLevel { get;set; }

        //load new scene in background
        IEnumerator LoadSceneForLevel(string _listSceneLoad)
        {
            // A null or empty name loads nothing.
            if (_listSceneLoad != null && _listSceneLoad.Length > 0)
            {
                Aysn = SceneManager.LoadSceneAsync(_listSceneLoad);
                while (!Aysn.isDone)
                {
                    if (eventStartLoadLevel != null)
                    {
                        // A progress of 0.45 is reported as 45, once per frame until the load is
                        // done.
                        eventStartLoadLevel((int)(Aysn.progress * 100));
                    }
                    yield return null;
                }
                yield return Aysn;
            }
            
        }
    }
}
