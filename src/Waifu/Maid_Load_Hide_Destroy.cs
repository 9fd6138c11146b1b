/*
 * Replaces the displayed maid with another one loaded from an asset bundle while keeping the place
 * it stood in. It also hides or destroys a maid together with its outfit items. Init must run
 * first, because it stores the maid, its item manager, and the maid's world position and rotation
 * at that moment. ReplaceThisMaid asks the asset bundle manager for the new model. The load
 * callback then spawns the model at the stored pose, makes it the main maid, and destroys the
 * stored maid with all its items.
 */
using UnityEngine;
using Manager;

namespace Waifu{
	/// <summary>
	/// class xử lý việc tạo ra maid khác, khi Item Outfit đã được lắp vào mã này, giúp chọn maid theo ý muốn, đồng thời thay đổi maid mà không cần phải thay đổi lại item outfit 
	/// </summary>
	public class Maid_Load_Hide_Destroy : IMaid_Load_Hide_Destroy{
		IMaid maidCurent;
		IItemMaidManager managerItemCurent;

        Vector3 _oldPos;
        Quaternion _oldRotation;

        /// <summary>
        /// Holds the caller's callback, because the bundle load answers later through
        /// CallBack_ReplaceThisMaid.
        /// </summary>
        TwoParamMethod<bool,Object> newMaidCallbackResuilt;
        /// <summary>
        /// Holds the renderer of the "body001" child, which is found on the first hide or show and
        /// reused afterwards.
        /// </summary>
        Renderer render;

      
        /// <summary>
		/// Init the specified maid and managerItem.
		/// </summary>
		/// <param name="maid">maid curent chứa  object gameMaid</param>
		/// <param name="managerItem">Manager item  của maid truyền vào.</param>
		public void Init(IMaid maid, IItemMaidManager managerItem){
			maidCurent = maid;
			managerItemCurent = managerItem;
            _oldPos = maid.gameObjectMaid.transform.position;
            _oldRotation = maid.gameObjectMaid.transform.rotation;
           
        }
		
		/// <summary>
        /// dữ liệu user dẫn tới maid mới
        /// </summary>
        /// <param name="nameNewMaid"></param>
		public void ReplaceThisMaid(string nameNewMaid,TwoParamMethod<bool,Object> newMaid = null){
            //tải assetbundle của maid
            MaidUserDefine mDefineNew = new MaidUserDefine(nameNewMaid);
            newMaidCallbackResuilt = newMaid;
            // The model_body entry of the new maid's data gives both the bundle name and the
            // resources path.
            AssetBundleManager.manager.LoadItemWithName<UnityEngine.GameObject>(nameNewMaid,mDefineNew.data["model_body"].Value, mDefineNew.data["model_body"].Value, CallBack_ReplaceThisMaid);
        }
		/// <summary>
		/// Callbacks chứa gameObject maid mới.
		/// </summary>
		/// <param name="isOK">If set to <c>true</c> tải thành công.</param>
		/// <param name="data">Data chứa maid mới tải.</param>
		void CallBack_ReplaceThisMaid(bool isOK, Object data){

            GameObject goMaid = null;
			if(isOK){

                goMaid = GameObject.Instantiate(data as GameObject) as GameObject;
                Maid maid2 = goMaid.GetComponent<Maid>();
                goMaid.name = maid2._name;
                // The pose comes from Init, so a maid moved after Init is replaced at its old
                // place.
                goMaid.transform.rotation = _oldRotation;
                goMaid.transform.position = _oldPos;
                Maid.mainMaid = maid2;
                DestroyMaidAndAllItem(maidCurent);
			}
            if(newMaidCallbackResuilt != null)
            {
                // Runs after the spawn, so the caller receives the spawned maid (false where the load failed).
                newMaidCallbackResuilt(isOK,goMaid);
            }
		}

        //ẩn maid hoặc những item 
        public void HideMaidAndAllItem(bool isShow = false){
			managerItemCurent.HideAll(isShow);
			HideShowItem(isShow);
		}
		public void DestroyMaidAndAllItem(IMaid maidDestroy){
			managerItemCurent.DestroyAll();
			DestroyItem(maidDestroy);
            
        }
		void DestroyItem(IMaid maid){
			GameObject.DestroyImmediate(maid.gameObjectMaid);
		}
		void HideShowItem(bool isShow = true){
			if(render == null)
                render = maidCurent.gameObjectMaid.transform.FindChild("body001").GetComponent<Renderer>();

            if (render != null) {
				render.enabled = isShow;
			}
		}

	}
}
