/*
 * Runs the lobby. Awake sets up the data objects and shows the saved gold, and Start shows the VR
 * state and cycles hints every five seconds. ChangeModeVR toggles the static play mode used by the
 * next scene, and Play loads the VR or non-VR level only for a playable character.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GirlSpace
{
	public class GirlSpace_UILobby : MonoBehaviour {
		[SerializeField]
		private Text _textNoteSys;
		[SerializeField]
		private Image _imageStateVR;
		[SerializeField][Header("0=false, 1 = true")]
		private Sprite[] _checkICon;
		[SerializeField]
		private Text _textStateVR;
		[SerializeField]
		private Text _textGold;

		private string[] notes = {"Drag character to Rotate", "Zoom with two fingers"};

		private void OnEnable()
		{
			// Paired with the removal in OnDisable, so a disabled lobby receives no gold updates.
			GirlSpace_ManagerData.eventGoldChange += GoldChange;
		}

		private void OnDisable()
		{
			GirlSpace_ManagerData.eventGoldChange -= GoldChange;
		}

		private void GoldChange(float _value)
		{
			if (_textGold != null)
				_textGold.text = _value.ToString ();
		}

		public static GirlSpace_UILobby manager;
		void Awake()
		{
			manager = this;

			// The instance is not kept; it is created only for what its constructor does.
			new GirlSpace_ManagerData();
			Manager.DataJSON.mainSave.Init(null);
			Manager.DataJSON.mainSave.LoadFroomFile ();

			// A fresh save starts with gold "0", stored as a string.
			if (!Manager.DataJSON.mainSave.hasExits)
			{
				Manager.DataJSON.mainSave.data["gold"] = "0";
	            Manager.DataJSON.mainSave.Save();
	        }

			_textGold.text = Manager.DataJSON.mainSave.data["gold"].Value;

	    }
		
		void Start()
		{
			CheckStateVR ();

	        StartCoroutine (Note ());
		}

		private IEnumerator Note()
		{
			int i=0;
			while (true) {
				if (i >= notes.Length) i =0;
				
				_textNoteSys.text = notes[i];
				yield return new WaitForSeconds(5f);
				i++;
			}
		}

		private void CheckStateVR()
		{
			if (GirlSpace_Player.modePlay == ModePlay.VR) {
				// Index 1 is the "on" icon and 0 the "off" one, matching the field's header.
				_imageStateVR.sprite = _checkICon[1];
				_textStateVR.text = "VR: <color=green>On</color>";
			} else {
				_imageStateVR.sprite = _checkICon[0];
				_textStateVR.text = "VR: <color=red>OF</color>";
			}
		}

		public void ChangeModeVR()
		{
			
			if ( GirlSpace_Player.modePlay == ModePlay.VR) {
				GirlSpace_Player.modePlay = ModePlay.Normal;
			} else {
				GirlSpace_Player.modePlay = ModePlay.VR;
			}
			CheckStateVR ();
		}

		[SerializeField]
		private GameObject loading;

		[SerializeField]
		private GameObject objectNote;


		public void Play()
		{
			objectNote.SetActive (false);
			loading.SetActive (false);

			// A character is playable if it is the free one, is unlocked in the save, or is the
			// one named in GirlSpace_UIPanelUseGold.NAME_ADS_MAID.
			if (PathGame.NAME_MAIN_MAID == PathGame.NAME_FREE_MAID 
			    || GirlSpace_SimpleSave.manager.data[PathGame.NAME_MAIN_MAID].AsBool
			    || PathGame.NAME_MAIN_MAID == GirlSpace_UIPanelUseGold.NAME_ADS_MAID)
			{
				loading.SetActive(true);
				// That name is cleared before loading, so it counts for this play only unless it
				// is set again.
				GirlSpace_UIPanelUseGold.NAME_ADS_MAID = null;
				if (GirlSpace_Player.modePlay == ModePlay.VR) {
					SceneManager.LoadScene("GirlSpace_VR");
				} else {
					SceneManager.LoadScene("GirlSpace_NonVR");
				}
			} else {
				objectNote.SetActive(true);
			}



		}
	}
}
