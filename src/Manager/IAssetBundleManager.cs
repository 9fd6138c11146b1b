/*
 * Loads asset bundles by name and keeps them in dicLoaded. It can load all of them, a group or a
 * single one, and reports success with a list of names.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Manager{
	/// <summary>
	/// quản lý đó tải từ asset bundle
	/// </summary>
	public interface IAssetBundleManager {
		void UnLoadAsset(string nameData);
		Dictionary<string,AssetBundle> dicLoaded {
			get;
			set ;
		}
		WWW www {
			get ;
			set ;
		}
		bool isAllAssetReady {
			get;
		}
		bool PackAlreadyLoad (string _key);
        void LoadAllAsset(TwoParamMethod<bool,List<string>> callback = null);
        void LoadGroupAsset(string[] assets, TwoParamMethod<bool,List<string>> callback = null);
        void LoadSingleAsset(string name, OneParamMethod<bool> callback=null);
        /// <summary>
        /// Maid replacement passes the item name first, then the bundle name and resources path,
        /// and reads the typed object in the callback.
        /// </summary>
        void LoadItemWithName<T>(string nameItem,string nameAssetBundle, string pathResources="", TwoParamMethod<bool,T> callback = null,bool isOnlyOne = false) where T:Object;
	}
}
