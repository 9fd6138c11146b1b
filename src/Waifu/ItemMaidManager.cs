/*
 * Holds the outfit items of one maid. Init reads the "outfit" array of the maid definition and
 * asks AssetBundleManager to load each entry by its name and pk. Each load completes in
 * WhenloaditemDone, which instantiates the object and registers it, so items appear only after
 * their bundles finish loading. Lookups by outfit type return the first matching item.
 */
using System;
using System.Collections.Generic;
using Manager;
using SimpleJSON;
using UnityEngine;

namespace Waifu
{
	public class ItemMaidManager : IItemMaidManager
	{
		public ItemMaidManager(IMaid _maid)
		{
			this._maidImp = _maid;
			this.alloutfit = new List<IItemMaid>();
		}

		public IMaid maid
		{
			get
			{
				return this._maidImp;
			}
		}

		public List<IItemMaid> alloutfit { get; set; }

		public void Init(IMaidUserDefine defineMaid)
		{
			foreach (JSONClass outfit in defineMaid.data["outfit"].Childs)
			{
				this.AddNewItemFromAssetBundle(outfit);
			}
		}

		public GameObject GetItem(TypeOutfit typeOutfit)
		{
			foreach (IItemMaid itemMaid in this.alloutfit)
			{
				if (itemMaid.typeOutfit == typeOutfit)
				{
					return itemMaid.gameObjectItem;
				}
			}
			return null;
		}

		public SkinnedMeshRenderer GetSkinMesh(TypeOutfit typeOutfit)
		{
			foreach (IItemMaid itemMaid in this.alloutfit)
			{
				if (itemMaid.typeOutfit == typeOutfit)
				{
					return itemMaid.skinMeshRender;
				}
			}
			return null;
		}

		public void AddNewItem(IItemMaid item)
		{
			// Drops null entries before adding; i-- keeps the entry that shifts into the removed
			// position from being skipped.
			for (int i = 0; i < this.alloutfit.Count; i++)
			{
				if (this.alloutfit[i] == null)
				{
					this.alloutfit.RemoveAt(i);
					i--;
				}
			}
			this.alloutfit.Add(item);
			// The item is already in alloutfit when its Init runs.
			item.Init(this);
		}

		public void AddNewItemFromAssetBundle(JSONClass data)
		{
			// The pk value is passed for both the second and third arguments.
			AssetBundleManager.manager.LoadItemWithName<GameObject>(data["name"].Value, data["pk"].Value, data["pk"].Value, new TwoParamMethod<bool, GameObject>(this.WhenloaditemDone), false);
		}

		private void WhenloaditemDone(bool _isOk, GameObject _object)
		{
			// A failed load is ignored with no log and no item.
			if (_isOk)
			{
				GameObject instance = UnityEngine.Object.Instantiate<GameObject>(_object);
				this.AddNewItem(instance.GetComponent<IItemMaid>());
			}
		}

		public void DestroyAll()
		{
			for (int i = 0; i < this.alloutfit.Count; i++)
			{
				if (this.alloutfit[i] != null)
				{
					this.alloutfit[i].DestroyItem(this.maid);
				}
			}
			// Clears the list after destroying, so later lookups return null.
			this.alloutfit.Clear();
		}

		public void HideAll(bool isShow)
		{
			for (int i = 0; i < this.alloutfit.Count; i++)
			{
				if (this.alloutfit[i] != null)
				{
					this.alloutfit[i].HideShowItem(this.maid, isShow);
				}
			}
		}

		private IMaid _maidImp;
	}
}
