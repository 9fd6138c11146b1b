/*
 * Lazily loads the save file from persistentDataPath the first time manager is accessed. A missing
 * file, or content that is not a JSON object, is replaced by defaults and written at once:
 * version, the Manager.InAP.NOADS flag false and three character flags false. Save writes the
 * current data back.
 */
using UnityEngine;
using System.IO;
using SimpleJSON;

namespace GirlSpace
{
	public class GirlSpace_SimpleSave {
		public JSONClass data;
		private static string path
		{
			get { return Application.persistentDataPath + "/data.dat";}
		}
		
		private static GirlSpace_SimpleSave _manager;
		public static GirlSpace_SimpleSave manager
		{
			get
			{
				if (_manager == null) { 
					_manager = new GirlSpace_SimpleSave();
					_manager.Init();
				}
				return _manager;
			}
		}

		public static void Save()
		{
			manager.data.SaveToFile(path);
		}

		private void Init()
		{
			if (!File.Exists(path))
			{
				InitFirst();
			}
			else
			{
				data = JSONNode.LoadFromFile(path) as JSONClass;
				if (data == null)
					InitFirst();
			}
		}

		private void InitFirst()
		{
			data = new JSONClass();
			data["version"].AsInt = PathGame.VERSION;
			
			data[Manager.InAP.NOADS].AsBool = false;
			data["yumi"].AsBool = false;
			data["lina"].AsBool = false;
			data["ayane"].AsBool = false;

			data.SaveToFile(path);
		}
	}
}
