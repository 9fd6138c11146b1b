/*
 * Contract for swapping, hiding and destroying a maid with its items; Init must come before the
 * other calls.
 */
using UnityEngine;

namespace Waifu{
	public interface IMaid_Load_Hide_Destroy {
		void Init(IMaid maid, IItemMaidManager managerItem);
		void ReplaceThisMaid(string nameNewMaid, TwoParamMethod<bool,Object> newMaid = null);
		void HideMaidAndAllItem(bool isShow = false);
		void DestroyMaidAndAllItem(IMaid maidDestroy);
	}
}
