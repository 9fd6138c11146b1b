/*
 * Drives the lobby's character browser. Once shared data is ready, it finds the main maid's index
 * in the list. The next and previous buttons step through the list with wraparound and play a
 * button animation, then load the new entry after 0.75 s. Loading an entry writes its name into
 * PathGame.NAME_MAIN_MAID, refreshes the avatar and details, and half a second later calls Summon.
 * Summon swaps the shown maid, and for a locked entry it opens a gold panel with the entry's cost.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Manager;

namespace GirlSpace
{
    public class GirlSpace_UIMainInfoLobby : MonoBehaviour
    {

		[SerializeField] private Text _textName;
		[SerializeField] private Text _textData;
		[SerializeField] private Image _avatar;
		[SerializeField] private Text _TextCost;
		private int indexNow;
		private int maxIndex;
		private IDataJSON infoMaid;
		private bool _isEffect;
		
		[SerializeField] private GameObject panelUseGold;
		[SerializeField] private GameObject cover;
		public void NextChar()
		{
			// _isEffect blocks further presses until LoadData clears it, so rapid taps cannot skip
			// entries mid-animation.
			if (_isEffect) {
				return;
			}
			_isEffect = true;
			PlayEffectButton ();
			// Cancels every pending Invoke on this component, including a Summon queued by an
			// earlier ShowWithInDex.
			CancelInvoke();
			// Wraps around: with maxIndex 5, index 4 goes to 0.
			if (indexNow == maxIndex - 1)
				indexNow = 0;
			else
				indexNow++;
            Invoke("LoadData", 0.75f);
		}

		public void PreChar()
		{
			if (_isEffect) {
				return;
			}
			PlayEffectButton ();
			_isEffect = true;
			CancelInvoke();
			if (indexNow == 0)
				indexNow = maxIndex - 1;
			else
				indexNow--;
			Invoke("LoadData", 0.75f);
		}

		private void PlayEffectButton()
		{
			Animator animator = GetComponent<Animator> ();
			if (animator != null) {
				animator.SetTrigger ("show");
			}
		}

		private string _nameOld;
		private void LoadData()
		{
			ShowWithInDex (indexNow);
			_isEffect = false;
        }

		public void Summon()
		{
			// Replaces the scene maid only when the name differs from the last one summoned.
			if (_nameOld == null || _nameOld != PathGame.NAME_MAIN_MAID)
			{
				Waifu.Maid.mainMaid.showHideLoadManager.ReplaceThisMaid (PathGame.NAME_MAIN_MAID);
				_nameOld = PathGame.NAME_MAIN_MAID;
			}
			if (GirlSpace_SimpleSave.manager.data[PathGame.NAME_MAIN_MAID].AsBool == true || PathGame.NAME_MAIN_MAID == PathGame.NAME_FREE_MAID) // dã unlock hoac ban la free maid
			{
				return;
			}

			panelUseGold.SetActive(true);
			float value = 0;
			// A missing or unparsable cost leaves value at 0.
			float.TryParse(infoMaid.data["data"][PathGame.NAME_MAIN_MAID]["cost"].Value, out value);
			panelUseGold.GetComponent<GirlSpace_UIPanelUseGold>().SetInit(_avatar.sprite , value );
			Show();
			return;
		}

		IEnumerator Start()
		{
			// Waits a frame at a time until shared data is loaded, since infoMaid and the list
			// count come from it.
			while (!GirlSpace_ManagerData.dataOK) {
				yield return null;
			}
			infoMaid = GirlSpace_ManagerData.dataListWaifu;
			InitIndexNow ();
			Show ();
		}
		void OnEnable()
		{
			GirlSpace_TileChooseChar.eventShowHide += ShowWithInDex;
		}

		private void InitIndexNow()
		{
			maxIndex = GirlSpace_ManagerData.dataListWaifu.data ["list_name"].Count;
			// If several entries match, the last wins; with none, indexNow keeps its prior value.
			for (int i = 0; i < maxIndex; i++) {
				if (GirlSpace_ManagerData.dataListWaifu.data ["list_name"] [i].Value == PathGame.NAME_MAIN_MAID) {
					indexNow = i;
				}
			}
		}

		private void ShowWithInDex(int _index)
		{
			PathGame.NAME_MAIN_MAID = (string) GirlSpace_ManagerData.dataListWaifu.data ["list_name"] [_index];
			indexNow = _index;
			Show ();
			Invoke ("Summon" , 0.5f);
		}

		public void Show()
		{
			if (PathGame.NAME_MAIN_MAID == PathGame.NAME_FREE_MAID || GirlSpace_SimpleSave.manager.data[PathGame.NAME_MAIN_MAID].AsBool)
			{
				cover.SetActive(false);
			}
			else 
			{
				cover.SetActive(true);
			}
			Sprite s = GirlSpace_TileChooseChar.getSpriteAvata (PathGame.NAME_MAIN_MAID);
			if (s != null) {
				_avatar.sprite = s;
			} else {
				// Falls back to an asynchronous bundle load; OnLoadDataDone sets the sprite later,
				// so the old avatar shows meanwhile.
				AssetBundleManager.manager.LoadItemWithName<Texture2D> (PathGame.NAME_MAIN_MAID + "_avatar", PathGame.NAME_MAIN_MAID + ".pk", "avatar/", OnLoadDataDone);
			}
			if (GirlSpace_SimpleSave.manager.data[PathGame.NAME_MAIN_MAID].AsBool == true || PathGame.NAME_MAIN_MAID == PathGame.NAME_FREE_MAID) // dã unlock hoac ban la free maid
			{
				_TextCost.text = "<color=yellow> Summon </color>";
			}
			else
			{
				_TextCost.text = "<color=yellow>Unclock</color>";
			}
			var info = infoMaid.data ["data"] [PathGame.NAME_MAIN_MAID];
			// An entry without data keeps the previous name and details text.
			if (info == null) {
				return;
			}
			_textName.text = info ["name_show"].Value;
			_textData.text = "Age :\t" + info ["age"].Value + "\nBlood Type :\t" + info ["blood_type"].Value;
		}

        private void OnLoadDataDone(bool isOK, Texture2D data)
        {
            if (isOK)
            {
                Sprite sprite = Sprite.Create(data, new Rect(0, 0, data.width, data.height), new Vector2(0.5f, 0.5f));
                _avatar.sprite = sprite;
            }
        }

		void OnDisable()
		{
			GirlSpace_TileChooseChar.eventShowHide -= ShowWithInDex;
		}

    }
}
