/*
 * A maid's definition: her saved copy in the persistent folder when there is one, else her entry
 * in configlocal's "maids".
 */
using Manager;
using SimpleJSON;
using UnityEngine;

namespace Waifu
{
	public class MaidUserDefine : IMaidUserDefine
	{
		public MaidUserDefine(string _name)
		{
			this.name = _name;
			this.data = JSONNode.LoadFromFile(this.pathSave) as JSONClass;
			if (this.data == null)
			{
				this.data = Laucher.configLocal.data["maids"][_name].AsObject;
			}
		}

		public string name { get; set; }

		public JSONClass data { get; set; }

		private string pathSave
		{
			get
			{
				return Application.persistentDataPath + "/maid_" + this.name + ".dat";
			}
		}

		public void SaveDataToLocal()
		{
			this.data.SaveToFile(this.pathSave);
		}
	}
}
