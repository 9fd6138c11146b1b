/*
 * An outfit item whose own bones follow the maid's body bones. Init pairs each item bone with the
 * body bone of the same name, and LateUpdate copies the body bone's transform onto its pair every
 * frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Waifu
{
	public class ItemBoneInfo
	{
		public int idInListMaidTBody;

		public Transform transBinded;
	}

	public class ItemMaidBone : ItemMaid
	{
		[SerializeField]
		private Transform _masterTrans;

		private IBodyParamMaid _tBody;

		private List<ItemBoneInfo> _listBoneConnect = new List<ItemBoneInfo>();

		public override void Init(IItemMaidManager manager)
		{
			base.Init(manager);
			this._tBody = manager.maid.bodymaid;
			this.FindListTranCorrect(ref this._listBoneConnect, this._tBody, this._masterTrans, 0);
		}

		/// <summary>
		/// Depth-first name match against listBone. A child's search starts just after its parent's
		/// match; for example, a parent found at index 5 makes its children search from 6, so the
		/// body list is expected in parent-before-child order. An unmatched bone leaves nextStart
		/// at 0, so its children search the whole list.
		/// </summary>
		private void FindListTranCorrect(ref List<ItemBoneInfo> _listBind, IBodyParamMaid _bodyMaid, Transform _itemTrans, int startRun = 0)
		{
			int nextStart = 0;
			for (int i = startRun; i < _bodyMaid.listBone.Length; i++)
			{
				if (_bodyMaid.listBone[i].name == _itemTrans.name)
				{
					ItemBoneInfo itemBoneInfo = new ItemBoneInfo();
					itemBoneInfo.idInListMaidTBody = i;
					itemBoneInfo.transBinded = _itemTrans;
					_listBind.Add(itemBoneInfo);
					nextStart = i + 1;
					break;
				}
			}
			for (int j = 0; j < _itemTrans.childCount; j++)
			{
				Transform child = _itemTrans.GetChild(j);
				if (child != null && child != _itemTrans)
				{
					// Only children whose names start with B, m, F or M and do not end in "end"
					// are followed.
					if (child.name[0] == 'B' || child.name[0] == 'm' || child.name[0] == 'F' || child.name[0] == 'M')
					{
						if (!child.name.EndsWith("end"))
						{
							this.FindListTranCorrect(ref _listBind, _bodyMaid, child, nextStart);
						}
					}
				}
			}
		}

		private void LateUpdate()
		{
			if (this._listBoneConnect != null && this._listBoneConnect.Count != 0)
			{
				foreach (ItemBoneInfo itemBoneInfo in this._listBoneConnect)
				{
					this.CoppyTrans(this._tBody.listBone[itemBoneInfo.idInListMaidTBody], itemBoneInfo.transBinded);
				}
			}
		}

		private void CoppyTransVer2(Transform _copy, Transform _paste)
		{
			_paste = _copy;
		}

		/// <summary>
		/// Position and rotation are copied in world space but scale as localScale. The Unity bool
		/// check skips pairs where either transform is gone.
		/// </summary>
		private void CoppyTrans(Transform _copy, Transform _paste)
		{
			if (_copy && _paste)
			{
				_paste.position = _copy.position;
				_paste.localScale = _copy.localScale;
				_paste.rotation = _copy.rotation;
			}
		}

		[ContextMenu("Test Data")]
		public void TestData()
		{
			foreach (ItemBoneInfo itemBoneInfo in this._listBoneConnect)
			{
				Debug.LogError(itemBoneInfo.idInListMaidTBody + "\t" + itemBoneInfo.transBinded.name);
			}
		}
	}
}
