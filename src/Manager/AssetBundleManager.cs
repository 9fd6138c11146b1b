/*
 * Loads Unity asset bundles from local files and keeps them in a shared name-to-bundle dictionary,
 * and hands out single assets from them. Every loader looks for the file under the device storage
 * root first and falls back to the app's persistent data folder, then reads it through WWW and
 * AssetBundle.LoadFromMemory. Bundles can be loaded all at once from a JSON list, as a named group
 * or singly. Item requests use an already-loaded bundle or fall back to Resources. The component
 * is fetched or added on the ManagerGame object and survives scene changes.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using SimpleJSON;

namespace Manager
{
    internal class AssetBundleManager : MonoBehaviour, IAssetBundleManager
    {
        /// <summary>
        /// Cached result of pathDev, computed on first read.
        /// </summary>
        string _pathDev;
        string pathDev
        {
            get
            {
                if (_pathDev == null)
                {
                    // Strips the "/Android/data/<bundle id>/files" suffix off persistentDataPath,
                    // leaving the storage root; this needs persistentDataPath to end with exactly
                    // that suffix.
                    int _length = ("/Android/data/" + Application.bundleIdentifier + "/files").Length;
                    _pathDev = Application.persistentDataPath.Remove(Application.persistentDataPath.Length - _length);
                }
                return _pathDev;
            }
        }
        /// <summary>
        /// Shared by LoadAssetBundle and LoadGroup, so it holds whichever request last ran.
        /// </summary>
        public WWW www { get; set; }
        #region Interface
        /// <summary>
        /// Set only by LoadAssetBundle after it walks its list, even when some bundles failed.
        /// </summary>
        bool _isAllAssetReady = false;
        public bool isAllAssetReady { get { return _isAllAssetReady; } }
        /// <summary>
        /// Keyed by the bundle file name used to build the load path; the loaders create it lazily
        /// when it is null.
        /// </summary>
        public Dictionary<string, AssetBundle> dicLoaded { get; set; }
        /// <summary>
        /// True only for a non-empty key already present in dicLoaded; a null dictionary counts as
        /// nothing loaded.
        /// </summary>
        public bool PackAlreadyLoad(string _key)
        {
            if (string.IsNullOrEmpty(_key))
            {
                return false;
            }
            if (dicLoaded == null||dicLoaded.Count==0) {
                return false;
            }
            if (dicLoaded.ContainsKey(_key))
            {
                Debug.Log("gói đã dc tải về " + _key);
                return true;
            }
            return false;
        }
        public static IAssetBundleManager manager
        {
            get
            {
                // Looks for the component on the ManagerGame object and adds one there if none
                // exists, so each read yields a usable instance.
                var manager = ManagerGame.manager.GetComponent<IAssetBundleManager>();
                if (manager == null)
                {
                    return ManagerGame.manager.gameObject.AddComponent<AssetBundleManager>();
                }
                return manager;
            }
        }


        void Awake() {
            // Keeps the loaded bundles alive across scene loads.
            DontDestroyOnLoad(gameObject);
        }
        public void UnLoadAsset(string nameData)
        {
            if (dicLoaded != null)
            {
                if (dicLoaded.ContainsKey(nameData))
                {
                    // Unload(true) also destroys objects already loaded from this bundle, so
                    // anything still using them loses them.
                    dicLoaded[nameData].Unload(true);
                    dicLoaded.Remove(nameData);
                }
            }
        }
        public void LoadAllAsset(TwoParamMethod<bool, List<string>> callback = null)
        {
            StartCoroutine(LoadAssetBundle(callback));
        }
        public void LoadGroupAsset(string[] assets, TwoParamMethod<bool, List<string>> callback = null)
        {
            StartCoroutine(LoadGroup(assets, callback));
        }
        public void LoadSingleAsset(string name, OneParamMethod<bool> callback = null)
        {
            StartCoroutine(IE_LoadSing(name, callback));
        }



        /// <summary>
        /// Bundle names with a file read in progress in IE_LoadAssetWithName; other requests for
        /// them are queued, not loaded twice.
        /// </summary>
        List<string> lockListAssetBundle = new List<string>();
        /// <summary>
        /// Per bundle, how many times each item was requested while that bundle was locked.
        /// </summary>
        Dictionary<string, Dictionary<string, int>> QueueNameItem = new Dictionary<string, Dictionary<string, int>>();
        /// <summary>
        /// Uses the bundle only if it is already loaded; otherwise it loads pathInResources +
        /// nameItem from Resources and never reads the bundle file. With no callback, a Resources
        /// hit is simply dropped.
        /// </summary>
        public void LoadItemWithName<T>(string nameItem, string nameAssetBundle, string pathInResources = "", TwoParamMethod<bool, T> callback = null, bool isOnlyOne = false) where T : UnityEngine.Object
        {
            if (PackAlreadyLoad(nameAssetBundle))
            {
                StartCoroutine(IE_LoadAssetWithName<T>(nameItem, nameAssetBundle, callback, isOnlyOne));
            }
            else
            {
                T _t = Resources.Load<T>(pathInResources + nameItem);
                if (callback == null)
                {
                    return;
                }
                if (_t != null)
                {
                    callback(true, _t);
                }
                else
                {
                    callback(false, null);
                }
            }
        }
        /// <summary>
        /// Serves an item from a bundle, loading the bundle first if needed. A request for a bundle
        /// that is still loading is queued and replayed once the load finishes.
        /// </summary>
        IEnumerator IE_LoadAssetWithName<T>(string _nameItem, string _nameAssetBundle, TwoParamMethod<bool, T> callback = null, bool isOnlyOne = false) where T : UnityEngine.Object
        {
            AssetBundle _assetbundle = null;
            if (dicLoaded == null)
            {
                dicLoaded = new Dictionary<string, AssetBundle>();
            }
            if (dicLoaded.ContainsKey(_nameAssetBundle))
            {
                _assetbundle = dicLoaded[_nameAssetBundle];
                LoadObject<T>(_nameItem, _assetbundle, callback, isOnlyOne);
                yield break;
            }
            if (lockListAssetBundle.Contains(_nameAssetBundle))
            {
                // Queued requests keep only the item name and a count; their own callback and
                // isOnlyOne are not stored.
                if (!QueueNameItem.ContainsKey(_nameAssetBundle))
                {
                    QueueNameItem.Add(_nameAssetBundle, new Dictionary<string, int>());
                }
                if (!QueueNameItem[_nameAssetBundle].ContainsKey(_nameItem))
                {
                    // For example, two requests for "hero" while the bundle loads give a count of
                    // 2, so it is loaded twice later.
                    QueueNameItem[_nameAssetBundle].Add(_nameItem, 1);
                }
                else
                {
                    QueueNameItem[_nameAssetBundle][_nameItem]++;
                }
                yield break;
            }
            
            if (!dicLoaded.ContainsKey(_nameAssetBundle) && !lockListAssetBundle.Contains(_nameAssetBundle))
            {
                lockListAssetBundle.Add(_nameAssetBundle);
                string _path = this.pathDev + "/" + _nameAssetBundle;
                if (!File.Exists(_path))
                {
                    _path = "file:///" + Application.persistentDataPath + "/" + _nameAssetBundle;
                }
                else
                {
                    _path = "file:///" + _path;
                }
                
                WWW www = new WWW(_path);
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    // A non-null bundle is stored before the first LoadObject call, so isOnlyOne
                    // can find and remove it again.
                    _assetbundle = AssetBundle.LoadFromMemory(www.bytes);
                    if (_assetbundle != null)
                    {
                        dicLoaded.Add(_nameAssetBundle, _assetbundle);
                        LoadObject<T>(_nameItem, _assetbundle, callback, isOnlyOne);
                        //Kiem tra load từng Gói mà có những Item nào đang đợi load
                        if (QueueNameItem.ContainsKey(_nameAssetBundle))
                        {
                            foreach (var item in QueueNameItem[_nameAssetBundle])
                            {
                                int temp = item.Value;
                                while (temp > 0)
                                {
                                    // Replayed items reuse the callback and isOnlyOne of the
                                    // request that started the load.
                                    LoadObject<T>(item.Key, _assetbundle, callback, isOnlyOne);
                                    temp--;
                                }
                            }
                            QueueNameItem[_nameAssetBundle].Clear();
                            QueueNameItem.Remove(_nameAssetBundle);                            
                        }
                    }
                }
                // Released even when the read or parse failed, so a later request can try again.
                lockListAssetBundle.Remove(_nameAssetBundle);
            }        
        }

        /// <summary>
        /// Reports false through the callback when the bundle is null or lacks the item. Otherwise
        /// it loads the asset, casts it to T and passes it on.
        /// </summary>
        private void LoadObject<T>(string _nameItem, AssetBundle _assetbundle, TwoParamMethod<bool, T> callback = null, bool isOnlyOne = false) where T : UnityEngine.Object
        {
            if (_assetbundle != null)
            {
                if (_assetbundle.Contains(_nameItem))
                {
                    UnityEngine.Object _object = _assetbundle.LoadAsset(_nameItem);
                    if (callback != null)
                    {
                        callback(true, (T)_object);
                    }
                    if (isOnlyOne)
                    {
                        // With isOnlyOne the entry keyed by the bundle's own name is removed and
                        // the bundle unloaded with false, so the asset just handed out stays
                        // valid.
                        if (dicLoaded.ContainsKey(_assetbundle.name))
                        {
                            dicLoaded.Remove(_assetbundle.name);
                        }
                        _assetbundle.Unload(false);
                    }
                }
                else
                {
                    if (callback != null)
                    {
                        callback(false, null);
                    }
                }
            }
            else
            {
                if (callback != null)
                {
                    callback(false, null);
                }
            }
        }


        /// <summary>
        /// Loads every bundle listed in the JSON file ini_ver_1.bytes, one after another. The
        /// callback gets true and null only when none failed, else false and the failed names.
        /// </summary>
        IEnumerator LoadAssetBundle(TwoParamMethod<bool, List<string>> callback = null)
        {
            if (!File.Exists(Application.persistentDataPath + "/ini_ver_1.bytes"))
            {
                if (callback != null)
                {
                    // A missing list file counts as success with nothing to load, and
                    // isAllAssetReady stays false.
                    callback(true, null);
                }
                yield break;
            }
            JSONClass data = JSONNode.LoadFromFile(Application.persistentDataPath + "/ini_ver_1.bytes") as JSONClass;
            if (dicLoaded == null)
            {
                dicLoaded = new Dictionary<string, AssetBundle>();

            }
            List<string> _listErr = null;
            for (int i = 0; i < data["data"].Count; i++)
            {
                // Each entry of the "data" array is expected to hold a "name" field naming a
                // bundle file.
                string _nameAssetPorgress = data["data"][i]["name"];
                if (dicLoaded.ContainsKey(_nameAssetPorgress))
                {
                    continue;
                }
                string _path = pathDev + "/" + _nameAssetPorgress;
                if (!File.Exists(_path))
                {
                    _path = "file:///" + Application.persistentDataPath + "/" + _nameAssetPorgress;
                }
                else
                {
                    _path = "file:///" + _path;
                }
                www = new WWW(_path);
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    // Checked again after the yield because another coroutine may have added the
                    // same name meanwhile.
                    if (!dicLoaded.ContainsKey(_nameAssetPorgress))
                    {
                        // The result is stored even if LoadFromMemory returns null, so the name
                        // counts as loaded from then on.
                        AssetBundle _asset = AssetBundle.LoadFromMemory(www.bytes);
                        dicLoaded.Add(_nameAssetPorgress, _asset);
                    }
                }
                else
                {
                    if (_listErr == null)
                    {
                        _listErr = new List<string>();
                    }
                    _listErr.Add(_nameAssetPorgress);
                }
            }
            _isAllAssetReady = true;
            if (callback != null)
            {
                callback(_listErr == null, _listErr);
            }
        }



        /// <summary>
        /// Same per-name loading as LoadAssetBundle, but over the given names and without touching
        /// isAllAssetReady.
        /// </summary>
        IEnumerator LoadGroup(string[] _arrLoad, TwoParamMethod<bool, List<string>> callback = null)
        {
            if (dicLoaded == null)
            {
                dicLoaded = new Dictionary<string, AssetBundle>();
            }
            List<string> _listErr = null;
            for (int i = 0; i < _arrLoad.Length; i++)
            {
                if (dicLoaded.ContainsKey(_arrLoad[i]))
                {
                    continue;
                }
                string _path = pathDev + "/" + _arrLoad[i];
                if (!File.Exists(_path))
                {
                    _path = "file:///" + Application.persistentDataPath + "/" + _arrLoad[i];
                }
                else
                {
                    _path = "file:///" + _path;
                }
                this.www = new WWW(_path);
                yield return this.www;
                if (string.IsNullOrEmpty(this.www.error))
                {
                    if (!dicLoaded.ContainsKey(_arrLoad[i]))
                    {
                        AssetBundle _asset = AssetBundle.LoadFromMemory(this.www.bytes);
                        dicLoaded.Add(_arrLoad[i], _asset);
                    }
                }
                else
                {
                    if (_listErr == null)
                    {
                        _listErr = new List<string>();
                    }
                    _listErr.Add(_arrLoad[i]);
                }
            }
            if (callback != null)
            {
                callback(_listErr == null, _listErr);
            }
        }
        /// <summary>
        /// Loads one bundle. The callback gets true if it is already loaded or the read succeeds,
        /// and false on a read error.
        /// </summary>
        IEnumerator IE_LoadSing(string _name, OneParamMethod<bool> callback = null)
        {
            if (dicLoaded == null)
            {
                dicLoaded = new Dictionary<string, AssetBundle>();
            }
            if (dicLoaded.ContainsKey(_name))
            {
                if (callback != null)
                {
                    callback(true);
                }
                yield break;
            }
            string _path = pathDev + "/" + _name;
            if (!File.Exists(_path))
            {
                _path = "file:///" + Application.persistentDataPath + "/" + _name;
            }
            else
            {
                _path = "file:///" + _path;
            }
            WWW www = new WWW(_path);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                if (!dicLoaded.ContainsKey(_name))
                {
                    AssetBundle _asset = AssetBundle.LoadFromMemory(www.bytes);
                    dicLoaded.Add(_name, _asset);
                }
                if (callback != null)
                {
                    callback(true);
                }
            }
            else
            {
                if (callback != null)
                {
                    callback(false);
                }
            }
        }
        #endregion
        void OnApplicationQuit()
        {
            if (dicLoaded == null)
            {
                return;
            }
            // Unloads each bundle together with its loaded objects before clearing the dictionary
            // and forcing a garbage collection.
            foreach (var item in dicLoaded)
            {
                if (item.Value != null)
                {
                    item.Value.Unload(true);
                }
            }
            dicLoaded.Clear();
            System.GC.Collect();
        }
    }
}
