/*
 * Handles one character tile in the chooser. Init stores the name and index, unlocks the tile when
 * the character is free or flagged in the save, and fills the avatar from a static sprite cache or
 * an asset-bundle load. Tapping an unlocked tile selects that character, re-enables camera
 * rotation and zoom, and raises eventShowHide with the tile index.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

namespace GirlSpace
{
	public class GirlSpace_TileChooseChar : MonoBehaviour {
		public string _nameWaifu;
		public int _index;

		public Image avatar;
		public GameObject cover;
		public static OneParamMethod<int> eventShowHide = null;

		public static Dictionary<string, Sprite> spriteChar;

	    public static Sprite getSpriteAvata(string _key)
	    {
	        if (spriteChar != null && spriteChar.ContainsKey(_key))
	        {
	            return spriteChar[_key];
	        }
	        return null;
	    }
		private bool _canOpen = false;

		void OnEnable()
		{
			ShowData();
			// If the tile is enabled before Init, Open waits for _isInitDone and then checks the
			// unlock again.
			if (!_isInitDone)
				StartCoroutine("Open");
		}

		void OnDisable()
		{
			StopCoroutine ("Open");
		}

		private bool _isInitDone = false;

		private IEnumerator Open(){
			while (!_isInitDone)
				yield return null;
			ShowData ();
		}
		/// <summary>
		/// De mo cac char trong chuoi
		/// </summary>
		private void ShowData()
		{
	        // This only ever unlocks; a tile that is already uncovered stays uncovered.
	        if ((_nameWaifu != null && PathGame.NAME_FREE_MAID == this._nameWaifu) || GirlSpace_SimpleSave.manager.data[_nameWaifu].AsBool)
			{
					cover.SetActive(false);
					_canOpen = true;
			}
		}

		public void Init(string _nameWaifu_, int index)
		{
	        if (PathGame.NAME_FREE_MAID == _nameWaifu_ || GirlSpace_SimpleSave.manager.data[_nameWaifu_].AsBool)
	        {
				cover.SetActive(false);
				_canOpen = true;
			}
			
	        this._nameWaifu = _nameWaifu_;
			this._index = index;

			if (spriteChar != null && spriteChar.ContainsKey(_nameWaifu)) {
				avatar.sprite = spriteChar[_nameWaifu];
			} else {
				// Loads "<name>_avatar" from "<name>.pk" under "avatar/", and OnDone receives the
				// texture.
				Manager.AssetBundleManager.manager.LoadItemWithName<Texture2D>(_nameWaifu+"_avatar", _nameWaifu+".pk", "avatar/", OnDone, false);
			}
			_isInitDone = true;
		}
		

		private void OnDone(bool isOk, Texture2D data)
		{
			if (isOk) {
				Sprite _sprite = Sprite.Create (data, new Rect (0, 0, data.width, data.height), new Vector2 (.5f, .5f));
				avatar.sprite =_sprite;
				if  (spriteChar == null){
						spriteChar =new Dictionary<string, Sprite>();
				}
				if (!spriteChar.ContainsKey(_nameWaifu)) {
						spriteChar.Add(_nameWaifu, _sprite);
				}
				
				// An existing null cache entry is replaced, so later tiles with the same name can
				// use the cache.
				if (spriteChar[_nameWaifu] == null){
						spriteChar[_nameWaifu] = _sprite;
				}
				
			}
		}


		
		public void OnTap(GameObject _object_)
		{
			if (!_canOpen)
				return;

			// This selection is what the lobby's Play checks to decide whether the level may
			// start.
			PathGame.NAME_MAIN_MAID = _nameWaifu;

			Camera cam = Camera.main;
			if (cam != null)
			{
				GamePlay.CameraCharacter myCam = cam.GetComponent<GamePlay.CameraCharacter>();
				if (myCam != null)
				{
					myCam.isAlowRotate = true;
					myCam.isAlowZoom = true;
				}
			}
			
			if (eventShowHide != null) {
				eventShowHide(_index);
			}	

			_object_.SetActive (false);
		}
		

	}
}
