/*
 * One outfit item: Init ties it to an item manager. The item reports its slot, name, object and
 * skinned mesh, and can be hidden or destroyed for a given maid.
 */
using UnityEngine;

namespace Waifu{
    /// <summary>
    /// item outfit của maid
    /// </summary>
	public interface IItemMaid {
		void SetCorectParaBlendShape();
		TypeOutfit typeOutfit {
			get;
		}
		string nameOutfit {
			get;
		}
		void Init(IItemMaidManager manager);
		GameObject gameObjectItem {
			get;
		}
		SkinnedMeshRenderer skinMeshRender {
			get;
		}
		void DestroyItem(IMaid maid);
		void HideShowItem(IMaid maid, bool isShow = false);
	}
}
