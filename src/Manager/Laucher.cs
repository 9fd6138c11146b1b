/*
 * Drives the startup sequence. It checks the server for a newer release, fetches a package list
 * and downloads every package not yet on disk into the persistent data folder. It then loads all
 * asset bundles, reads the local config and loads the next scene. IniLocal keeps the record of
 * downloaded packages in ini_ver_1.bytes and works out which server entries still need fetching.
 * ExceptionErrDownload decides whether the packages already on disk allow offline play. Laucher is
 * a state machine: each assignment to status runs AUTO_START at once, and every download result
 * arrives through a Downloader callback that sets the next status.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.IO;
using SimpleJSON;
namespace Manager
{
    public class IniLocal
    {
        public static JSONClass data;
        /// <summary>
        /// Returns the server entries still to download. Example: the server lists a.pk v2 and b.pk
        /// v1, and the local record has a.pk v2 with its file on disk and b.pk v1 whose file is
        /// gone. The b entry is dropped from the local record, and the a entry is dropped from the
        /// server list because name and version match. The result is b.pk alone. With no local
        /// record, the server list comes back whole.
        /// </summary>
        public static JSONClass GetListUpdate(JSONClass dataServer)
        {
            JSONClass _myIni = LoadFroomFile();
            // if chua co file load tu server
            if (_myIni["data"] == null)
            {
                Debug.Log("chua7 co1 ban3 save");
                return dataServer;
            }

            // Lấy các file đã down
            string[] _files = Directory.GetFiles(Application.persistentDataPath, "*.pk");
            // Để xem, nếu file trong ini local đã bị xóa thì so với server là còn chưa down => delete

            List<int> deletes = new List<int>();
            for (int i = 0; i < _myIni["data"].Count; i++)
            {
                bool _exists = false;
                foreach (string _file in _files)
                {
                    if (_myIni["data"][i]["name"].Value == Path.GetFileName(_file))
                    {
                        _exists = true;
                    }
                }


                if (_exists == false)
                {
                    deletes.Add(i);
                }
            }
            // Removing from the highest index down keeps the lower indices in deletes pointing at
            // the same entries.
            deletes.Reverse();
            foreach (var item in deletes)
            {
                _myIni["data"].Remove(item);
            }

            // So Sánh xóa đi các file trùng
            for (int i = dataServer["data"].Count - 1; i >= 0; i--)
            {
                foreach (JSONNode item in _myIni["data"].Childs)
                {
                    if (item["name"].Value == dataServer["data"][i]["name"].Value)
                    {
                        // Only an equal version counts as already downloaded; a different version
                        // in either direction keeps the server entry for download. The outer loop
                        // runs backward, so Remove(i) shifts only entries already checked.
                        if (int.Parse(item["version"].Value) == int.Parse(dataServer["data"][i]["version"].Value))
                        {
                            dataServer["data"].Remove(i);
                            break;
                        }
                    }
                }
            }

            return dataServer;
        }

        /// <summary>
        /// Replaces the recorded entry with the same name, or appends the node if no name matches,
        /// and writes the file after either change. The record is read from disk on first use and
        /// then kept in the static data field.
        /// </summary>
        public static void UpdateNode(JSONClass node)
        {
            if (node == null) return;
            if (node["name"] == null) return;

            if (data == null)
            {
                data = LoadFroomFile();
            }

            for (int i = 0; i < data["data"].Count; i++)
            {
                if (data["data"][i]["name"].Value == node["name"].Value)
                {
                    data["data"][i] = node;
                    Save();
                    return;
                }
            }


            data["data"].Add(node);
            Save();
            return;
        }

        public static void Save()
        {
            // Expects data to be set; UpdateNode loads it before its first call here.
            data.SaveToFile(Application.persistentDataPath + "/ini_ver_1.bytes");
        }

        /// <summary>
        /// Never returns null: a missing file, or one whose root is not a JSON object, gives an
        /// empty JSONClass.
        /// </summary>
        public static JSONClass LoadFroomFile()
        {
            JSONClass _myIni = null;
            string _fileDir = Application.persistentDataPath + "/ini_ver_1.bytes";
            if (File.Exists(_fileDir) == true)
            {
                _myIni = JSONNode.LoadFromFile(_fileDir) as JSONClass;
            }
            if (_myIni == null)
            {
                _myIni = new JSONClass();
            }
            return _myIni;
        }
    }


    public class ExceptionErrDownload : IExceptionErrDownload
    {

        /// <summary>
        /// CheckCanPlay needs at least this many .pk files on disk before it allows offline play.
        /// </summary>
        static int COUNT_UPDATE_PAKGE = 9;

        public void cantDownLoadFileIni()
        {
        }

        public void CantDownload_Single_FileAsset()
        {
        }

        public void DownloadFailSomeFile()
        {
        }

        /// <summary>
        /// Allows play without the server's package list only when three things hold: the saved
        /// record exists, at least COUNT_UPDATE_PAKGE .pk files are on disk, and every name in the
        /// record has its file. If the record cannot be read back as JSON, the file count alone
        /// decides.
        /// </summary>
        public bool CheckCanPlay()
        {
            //if data ini tồn tại
            if (File.Exists(Application.persistentDataPath + "/ini_ver_1.bytes"))
            {
                // list pk const
                string[] _files = Directory.GetFiles(Application.persistentDataPath);

                List<string> _listDownLoaded = new List<string>();
                foreach (string item in _files)
                {
                    if (item.EndsWith(".pk"))
                    {
                        _listDownLoaded.Add(Path.GetFileName(item));
                    }
                }
                if (_listDownLoaded.Count == 0 || _listDownLoaded.Count < COUNT_UPDATE_PAKGE) return false;

                JSONNode _datas = JSONNode.LoadFromFile(Application.persistentDataPath + "/ini_ver_1.bytes");

                if (_datas != null)
                {
                    foreach (JSONNode item in _datas["data"].Childs)
                    {
                        if (!_listDownLoaded.Contains((string)item["name"]))
                        {
                            return false;
                        }

                    }
                }

                return true;
            }
            else
            {
                return false;
            }

        }


    }

    [RequireComponent(typeof(LaucherUI))]
    public class Laucher : MonoBehaviour, ILaucher
    {
        public string _nameNextScene = "MainScene";
        public static IDataJSON configLocal;

        public int versionNow
        {
            get
            {
                return PathGame.VERSION;
            }
        }

        /// <summary>
        /// Holds the pending server entries; its data array shrinks by one with each finished
        /// package.
        /// </summary>
        private JSONClass _dataUpdate;
        private E_StausDownload _status;

        // ILoadProgress 
        private ILoadProgress _loader;

        private IExceptionErrDownload _exception;

        /// <summary>
        /// Total package count for the progress display, set when the list arrives;
        /// _progressDownloadFile counts the packages finished so far.
        /// </summary>
        private int _allDownloadAssetProgress;

        private IAssetBundleManager _loadAssetToGame;
        public GameObject _loaderObjectManager;

        void Awake()
        {
            // Awake only gathers services; Start runs the version check, and the download steps
            // begin when AUTO_START is called.
            ManagerGame.Init();
            _loadAssetToGame = AssetBundleManager.manager;

            _exception = new ExceptionErrDownload();
            ui = GetComponent<ILaucherUI>();
        }

        /// <summary>
        /// Fetched lazily from _loaderObjectManager and cached. Every caller checks for null, so
        /// the launcher still runs without a progress display.
        /// </summary>
        ILoadProgress loader
        {
            get
            {
                if (_loader == null)
                {
                    _loader = _loaderObjectManager.GetComponent<ILoadProgress>();
                }
                return _loader;
            }
        }

        ILaucherUI ui
        {
            get;
            set;
        }

        public void DownloadNewVersionInfo()
        {
            // The button stays disabled until the version check reports back. The result handler
            // enables it again on every report, including each DOWNLOADING frame.
            ui.activeButton = false;
            Downloader.manager.Download(new System.Collections.Hashtable() {
                {"url","http://updates.example/waifu3dvr/config.bytes"}
            }, DownloadNewversionInfoResuilt);

        }

        private void DownloadNewversionInfoResuilt(DownloadStatus _status,object _data, WWW www)
        {
            ui.activeButton = true;
            switch (_status)
            {
                case DownloadStatus.OK:
                    ServerConfig.Init(www.text);
                    // A missing version counts as 0. Example: server version 12 against a built-in
                    // 11 shows the update panel with the server's text and address; 11 or lower
                    // shows nothing.
                    if (int.Parse(ServerConfig.getConfigValue("version", "0")) > versionNow)
                    {
                        ui.ShowPenelNewUpdate(ServerConfig.getConfigValue("NewVersionInfo", string.Empty), ServerConfig.getConfigValue("NewVersionurl", string.Empty));
                    }
                    break;
                case DownloadStatus.INTERUPT:
                    break;
                case DownloadStatus.ERR:
                    break;
                default:
                    break;
            }
        }

        public virtual void DownloadFileIni()
        {
            // DownLoadIniCompleted turns OK into the DOWNLADING step and ERR into CantFindFileIni.
            Downloader.manager.Download(new System.Collections.Hashtable() {
                 {"url",PathGame.URL_INI_FILE}
            }, DownLoadIniCompleted);
        }

        public virtual   void DownloadUpdate(string _path)
        {
            Downloader.manager.Download(new System.Collections.Hashtable() {
                {"url", _path}
            }, DownLoadAssetCompleted);
        }

        public virtual void Loadmap()
        {
            ManagerGame.manager.LoadLevel(_nameNextScene);
        }

        /// <summary>
        /// Downloads only the first remaining entry. DownLoadAssetCompleted removes that entry from
        /// the list and sets DOWNLADING again, which calls this method for the next entry until the
        /// list is empty.
        /// </summary>
        protected virtual void DownloadAllUpdate(ref JSONClass datas)
        {

            if (datas == null || datas.Count == 0)
            {
                status = E_StausDownload.All_DONE_GOOD;
                return;
            }

            JSONNode _update = datas["data"][0];
            // An empty list returns a SimpleJSON node that compares equal to null, which ends the
            // chain with All_DONE_GOOD.
            if (_update == null)
            {
                status = E_StausDownload.All_DONE_GOOD;
                return;
            }
            Downloader.manager.Download(new System.Collections.Hashtable() {
               { "url", datas["data"][0]["url"].Value},
               {"version",datas["data"][0]["version"].Value},
               {"name",datas["data"][0]["name"].Value}
             },
             DownLoadAssetCompleted
             );
        }

        /// <summary>
        /// Every assignment runs AUTO_START straight away, so a chain of status changes nests each
        /// step inside the call that started it. ALL_DONE_ERR writes _status directly to stop that
        /// chain.
        /// </summary>
        E_StausDownload status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                Debug.Log(value);
                AUTO_START();
            }
        }

        private int _progressDownloadFile;

        private bool _isOffline = false;

        // Use this for initialization
        void Start()
        {
            DownloadNewVersionInfo();
        }

        /// <summary>
        /// Runs the step for the current status. The loader's progress is reset first, since each
        /// step shows its own progress.
        /// </summary>
        public void AUTO_START()
        {

            if (loader != null)
            {
                loader.Resetvalue();
            }

            switch (status)
            {
                case E_StausDownload.nop:
                    ui.activeButton = false;
                    ui.setDataInButton = "Please Wait";
                    ui.setDataInfo = "Downloading file update";
                    DownloadFileIni();
                    break;
                case E_StausDownload.DOWNLADING:
                    ui.setDataInfo = "Downloading Update! ";
                    DownloadAllUpdate(ref _dataUpdate);
                    break;

                case E_StausDownload.LOADING_MAP:
                    ui.setDataInfo = "Loading map !!";
                    Loadmap();
                    break;

                case E_StausDownload.CantFindFileIni:
                    // Without the server's package list, play continues when the files already on
                    // disk pass CheckCanPlay; otherwise the launcher ends in the error state.
                    if (_exception != null && _exception.CheckCanPlay())
                    {
                        status = E_StausDownload.All_DONE_GOOD;
                        break;
                    }
                    ui.setDataInfo = "Offline! Cant Play";
                    if (_exception != null)
                    {
                        _exception.cantDownLoadFileIni();
                    }
                    status = E_StausDownload.ALL_DONE_ERR;
                    break;

                case E_StausDownload.CantDownloading:
                    ui.setDataInfo = "Retry download";
                    if (_exception != null)
                    {
                        _exception.CantDownload_Single_FileAsset();
                    }
                    status = E_StausDownload.ALL_DONE_ERR;
                    break;

                case E_StausDownload.All_DONE_GOOD:
                    if (_loadAssetToGame == null)
                    {
                        Debug.LogError("_loadAssetToGame is null");
                        return;
                    }
                    ui.setDataInfo  = "Data loading ..";

                    _loadAssetToGame.LoadAllAsset(LoadAllAssetDone);
                    if (loader != null)
                    {
                        loader.Show(_loadAssetToGame.www);
                    }

                    break;

                case E_StausDownload.ALL_DONE_ERR:
                    if (_exception != null)
                    {
                        _exception.DownloadFailSomeFile();
                        ui.setDataInfo = "<color=red>Internet not connected !</color>";
                        ui.activeButton = true;
                        ui.setDataInButton = "<color=red>Err- Retry</color>";
                        // The field is set instead of the property, so AUTO_START does not run
                        // again now; the next AUTO_START call starts over from the package-list
                        // download.
                        _status =  E_StausDownload.nop;
                    }
               
                   
                    break;

                default:
                    break;
            }
        }
        private void LoadAllAssetDone(bool _isReady, List<string> errList)
        {
            if (_isReady)
            {
                // With the database pack loaded, the config comes from the bundle and the next
                // step waits for loadConfiglocaDone. Without it, the built-in Resources copy is
                // used and the scene load starts at once.
                if (AssetBundleManager.manager.PackAlreadyLoad("database_waifuvr.pk"))
                {
                    // load file config 
                    AssetBundleManager.manager.LoadItemWithName<TextAsset>("configlocal", "database_waifuvr.pk", string.Empty, loadConfiglocaDone);
                }
                else
                {
                    configLocal = new DataJSON();
                    configLocal.Init(null);
                    configLocal.LoadFroomTextAsset(Resources.Load<TextAsset>("configlocal").text);
                    status = E_StausDownload.LOADING_MAP;
                }
              
            }
            else
            {
                Debug.Log("err load daa that bai");
                status = E_StausDownload.ALL_DONE_ERR;
            }


        }

        void loadConfiglocaDone(bool isOK, TextAsset asset)
        {
            if (isOK)
            {
                IDataJSON _datalocal = new DataJSON();
                _datalocal.Init(null);
                _datalocal.LoadFroomTextAsset(Resources.Load<TextAsset>("configlocal").text);

                
                configLocal = new DataJSON();
                configLocal.Init(null);
                configLocal.LoadFroomTextAsset(asset.text);

              
                Debug.Log("datalocal\t" + configLocal.data["is_dev"].Value);
                // The built-in config wins when its version is higher. Example: a built-in version
                // 5 against a bundle version 4 unloads the bundle's configlocal and takes is_dev
                // from the built-in copy; equal versions keep the bundle's value. An is_dev of 1
                // turns IS_DEV on.
                if (int.Parse(_datalocal.data["version"].Value) > int.Parse(configLocal.data["version"].Value))
                {
                    // xóa đi
                    AssetBundleManager.manager.UnLoadAsset("configlocal");
                    PathGame.IS_DEV = _datalocal.data["is_dev"].Value == "1";
                }
                else
                {
                    PathGame.IS_DEV = configLocal.data["is_dev"].Value == "1";
                }
            }
            else
            {
                
                AssetBundleManager.manager.UnLoadAsset("configlocal");
            }
            // Reached on success and failure alike, so the scene loads either way.
            status = E_StausDownload.LOADING_MAP;


        }

        private void DownLoadIniCompleted(DownloadStatus _status, System.Collections.Hashtable _dataOption, WWW www)
        {
            switch (_status)
            {
                case DownloadStatus.OK:
                    // The local record is compared first, so only new or changed packages remain;
                    // their count is fixed here as the total for the progress display.
                    _dataUpdate = IniLocal.GetListUpdate(JSON.Parse(www.text).AsObject);
                    _allDownloadAssetProgress = _dataUpdate["data"].Count;
                    status = E_StausDownload.DOWNLADING;
                    break;
                case DownloadStatus.DOWNLOADING:
                    if (loader != null)
                    {
                        loader.Show(www);
                    }
                    break;

                // An interrupted request changes no status.
                case DownloadStatus.INTERUPT:
                    break;
                case DownloadStatus.ERR:
                    status = E_StausDownload.CantFindFileIni;
                    break;
            }


        }

        /// <summary>
        /// Checks that a path resolves inside the persistent data folder. The separator is appended
        /// so that a sibling folder sharing the prefix, such as files2 next to files, does not
        /// pass. Names like ../x resolve outside the folder and fail.
        /// </summary>
        private static bool IsInsideDataFolder(string _path)
        {
            string _base = Path.GetFullPath(Application.persistentDataPath);
            if (!_base.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                _base += Path.DirectorySeparatorChar;
            }
            string _full = Path.GetFullPath(_path);
            return _full.StartsWith(_base, System.StringComparison.Ordinal);
        }

        private void DownLoadAssetCompleted(DownloadStatus _status, System.Collections.Hashtable _dataOption, WWW www)
        {
            switch (_status)
            {

                case DownloadStatus.DOWNLOADING:
                    if (loader != null)
                    {
                        loader.Show(www, _progressDownloadFile, _allDownloadAssetProgress);
                    }
                    break;
                case DownloadStatus.OK:


                    string _filePath = Application.persistentDataPath + "/" + (string)_dataOption["name"];
                    // A package name that resolves outside the data folder is not written.
                    // Returning here leaves status unchanged, so no further package is fetched.
                    if (!IsInsideDataFolder(_filePath))
                    {
                        Debug.Log("Không ghi vào thiết bị được" + (string)_dataOption["url"]);
                        return;
                    }
                    // Names with subfolders, such as sub/a.pk, get their folder created first.
                    if (!Directory.Exists(Path.GetDirectoryName(_filePath)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(_filePath));
                    }
                    File.WriteAllBytes(_filePath, www.bytes);

                    if (!File.Exists(_filePath))
                    {
                        Debug.Log("Không ghi vào thiết bị được" + (string)_dataOption["url"]);
                        return;
                    }

                    // luu config
                    JSONClass _data = new JSONClass();
                    _data["name"] = (string)_dataOption["name"];
                    _data["url"] = (string)_dataOption["url"];
                    _data["version"] =(string) _dataOption["version"];


                    //remove 
                    for (int i = 0; i < _dataUpdate["data"].Count; i++)
                    {
                        // Drops the finished package from the pending list so that
                        // DownloadAllUpdate moves on to the next entry.
                        if (_dataUpdate["data"][i]["name"].Value == (string)_dataOption["name"])
                        {
                            _dataUpdate["data"].Remove(i);
                            Debug.Log("remove " + i);
                        }
                    }

                    // Records name, url and version in the local record, so GetListUpdate skips
                    // this package on the next run.
                    IniLocal.UpdateNode(_data);
                    _progressDownloadFile += 1;

                    status = E_StausDownload.DOWNLADING;



                    break;
                case DownloadStatus.ERR:
                    Debug.Log("loi internet");
                    // A failed package ends in ALL_DONE_ERR through CantDownloading. Packages
                    // already downloaded stay recorded, so a retry fetches only the rest.
                    status = E_StausDownload.CantDownloading;
                    break;

            }
        }




    }
}
