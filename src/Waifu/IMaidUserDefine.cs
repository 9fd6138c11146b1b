/*
 * A maid's user data: a name and a JSON object, persisted by SaveDataToLocal.
 */
using UnityEngine;
using SimpleJSON;

namespace Waifu{
    /// <summary>
    /// dữ liệu user của maid
    /// </summary>
	public interface IMaidUserDefine {
		string name {
			get;
			set;
		}
		JSONClass data {
			get;
			set;
		}
		void SaveDataToLocal();
	}
}
