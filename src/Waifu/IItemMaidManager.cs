/*
 * Keeps the outfit items of one maid: Init takes the maid's user data, and items are added
 * directly or from JSON asset bundle data. Items are looked up by slot and hidden or destroyed
 * together.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

namespace Waifu{
    /// <summary>
    /// quản lý các item outfit của maid
    /// </summary>
	public interface IItemMaidManager {
		IMaid maid {
			get;
		}
		List<IItemMaid> alloutfit {
			get;
			set;
		}
		void AddNewItemFromAssetBundle(JSONClass data);
		void AddNewItem(IItemMaid item);
		GameObject GetItem(TypeOutfit typeOutfit);
		SkinnedMeshRenderer GetSkinMesh(TypeOutfit typeOutfit);
		void Init(IMaidUserDefine defineMaid);
		void DestroyAll();
		void HideAll(bool isShow);
	}
}
