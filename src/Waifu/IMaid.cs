/*
 * The maid as a whole: its GameObject plus swappable parts for user data, body, outfit items,
 * expressions, animation, and hair and clothes hit bodies. It also holds the loader that hides,
 * destroys or replaces it.
 */
using UnityEngine;
using Hair_Clothes;

namespace Waifu{
	public interface IMaid {
		void Init();
		GameObject gameObjectMaid {
			get;
		}
		IMaidUserDefine userdefine {
			get;
			set;
		}
		IBodyParamMaid bodymaid {
			get;
			set;
		}
		IItemMaidManager itemManager {
			get;
			set;
		}
		IMaidBehaviour maidCamXuc {
			get;
			set;
		}
		IAnimationControl animationControl {
			get;
			set;
		}
		TBodyHit tBodyHitHair {
			get;
			set;
		}
		TBodyHit tBodyHitClothes {
			get;
			set;
		}
		IMaid_Load_Hide_Destroy showHideLoadManager {
			get;
			set;
		}
	}
}
