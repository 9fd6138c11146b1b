/*
 * Keeps one JSON document of saved settings that is read from and written to a .dat file under
 * persistentDataPath. A single shared instance is created on first use of mainSave. The data can
 * be loaded from the file or from text, then read and written by key. Only the string SetValue
 * writes the file at once; the other changes persist at the next Save.
 */
using System.IO;
using SimpleJSON;
using UnityEngine;

namespace Manager
{
    public class DataJSON : IDataJSON
    {
        static DataJSON _manager;
        bool _loaded = false;
        /// <summary>
        /// Appended to persistentDataPath with ".dat", so the default is
        /// &lt;persistentDataPath&gt;/save.dat. hasExits reports whether the last load produced
        /// data.
        /// </summary>
        string _pathSave = "/save"; public bool hasExits
        {
            get
            {
                return _loaded;
            }
        }
        public static DataJSON mainSave
        {
            get
            {
                if (_manager == null)
                {
                    _manager = new DataJSON();
                }
                return _manager;
            }
        }
        public JSONNode data { get; set; }
        /// <summary>
        /// Sets a new file name (with its leading slash) if one is given, and always discards the
        /// current data for an empty object.
        /// </summary>
        public void Init(string _path = null)
        {
            if (_path != null)
            {
                _pathSave = _path;
            }
            data = new JSONClass();
        }
        /// <summary>
        /// A missing or unparsable file leaves an empty object and returns false.
        /// </summary>
        public bool LoadFroomFile()
        {
            if (File.Exists(Application.persistentDataPath + _pathSave + ".dat"))
            {
                data = JSONNode.LoadFromFile(Application.persistentDataPath + _pathSave + ".dat");
            }
            else
            {
                data = null;
            }
            if (data == null)
            {
                _loaded = false;
                data = new JSONClass();
            }
            else
            {
                _loaded = true;
            }
            return _loaded;
        }
        /// <summary>
        /// Always returns true. Empty text keeps the previous data, and only a null result falls
        /// back to an empty object.
        /// </summary>
        public bool LoadFroomTextAsset(string _text)
        {
            if (!string.IsNullOrEmpty(_text))
            {
                data = JSON.Parse(_text);
            }            
            if (data == null)
            {
                _loaded = false;
                data = new JSONClass();
            }
            else
            {
                _loaded = true;
            }
            return true;
        }
        public void Save()
        {
            data.SaveToFile(Application.persistentDataPath + _pathSave + ".dat");
        }
        public string GetValue(string _key, string valueDef)
        {
            if (data == null)
            {
                Init();
            }
            // A missing key reads as null, so the default is stored in memory but not saved to the
            // file.
            if (data[_key] == null)
            {
                data[_key] = valueDef;
            }
            return data[_key].Value;
        }
        public void SetValue(string _key, string valueDef)
        {
            if (data == null)
            {
                Init();
            }
            data[_key] = valueDef;
            Save();
        }
        public SimpleJSON.JSONNode GetValue(string _key)
        {
            if (data == null)
            {
                Init();
            }
            return data[_key];
        }
        public void SetValue(string _key, SimpleJSON.JSONNode dataSave)
        {
            if (data == null)
            {
                Init();
            }
            // Unlike the string overload, this one does not call Save.
            data[_key] = dataSave;
        }
    }    
}
