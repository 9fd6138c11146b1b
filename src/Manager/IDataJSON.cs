/*
 * Holds a JSON document: Init picks the path, and LoadFroomFile or LoadFroomTextAsset read it.
 * GetValue and SetValue work on keys, with a default string, and Save writes the document back.
 */
using UnityEngine;
using SimpleJSON;
namespace Manager{
    /// <summary>
    /// //quản lý dữ liệu json
    /// </summary>
	public interface IDataJSON {
		bool hasExits{
			get ;
		}
		JSONNode data { 
			get;
			set ;
		}
        void Init(string _path=null);
		bool LoadFroomFile ();
		bool LoadFroomTextAsset (string text);
        void Save ();
		string GetValue (string _key, string valueDef);
		void SetValue ( string _key, string valueDef);
		JSONNode GetValue (string _key);
		void SetValue (string _key, JSONNode data);
    }
}
