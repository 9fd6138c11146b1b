/*
 * Builds the character chooser once GirlSpace_ManagerData.dataOK is set. The scene's template tile
 * is slot 0, and clones are added beside it until there is one per entry in the "data" list; each
 * is then initialised in list order. Camera rotation and zoom are disabled while the chooser is
 * shown, and Escape opens the exit panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace GirlSpace
{
	public class GirlSpace_UIFullCharChoose : MonoBehaviour {
		public GameObject context;
		public GameObject _buttonPrefabs;
		public GameObject _panelExits;
		private List<GirlSpace_TileChooseChar> allButton;

		
		void OnEnable()	{
			GamePlay.CameraCharacter mySetting = Camera.main.GetComponent<GamePlay.CameraCharacter>();
			if (mySetting != null)
			{
				mySetting.isAlowRotate = false;
				mySetting.isAlowZoom = false;
			}
		}	

		IEnumerator Start () {
			_panelExits.SetActive (false);
			context.SetActive(false);

			while (!GirlSpace_ManagerData.dataOK) {
				yield return null;
			}
			context.SetActive(true);
			ShowData ();
		}

		
		void OnGUI () {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				_panelExits.SetActive (true);
			}
		}


		public void Quit()
		{
			Application.Quit ();
		}

		public void Reutrn(){
			_panelExits.SetActive (false);
		}
		
		public void Show()
		{
			context.SetActive(true);
			ShowData();
		}
		
		public void Hide()
		{
			context.SetActive(false);
		}
		
		private Manager.IDataJSON infoMaid;
		private Vector2 _oldPos;
		private int indexNow;
		private bool _isStarted;
		private void ShowData()
		{
			infoMaid = GirlSpace_ManagerData.dataListWaifu;
			if (infoMaid == null || !infoMaid.hasExits)
				return;
			if (allButton == null) {
				allButton = new List<GirlSpace_TileChooseChar> ();
				// The template itself is the first tile. Buttons are never removed, so with fewer
				// entries than tiles the extra tiles keep their previous content.
				allButton.Add (_buttonPrefabs.GetComponent<GirlSpace_TileChooseChar> ());
			}

			RectTransform rectContent = context.transform.FindChild("Viewport/Content") as RectTransform;
			RectTransform rectViewport = rectContent.parent as RectTransform;
			// Width fits about 3.3 tiles per viewport width: a 990-wide viewport with 6 entries
			// gives 300 × 6 = 1800.
			rectContent.sizeDelta = new Vector2(rectViewport.rect.width / 3.3f * infoMaid.data["data"].Count, rectViewport.rect.height);

			rectContent.anchoredPosition = rectViewport.anchoredPosition - Vector2.right * rectContent.rect.width/2 + Vector2.up * (rectViewport.rect.height/2);

			for (int i = allButton.Count; i < infoMaid.data["data"].Count; i++) {
				GameObject go =  (GameObject)Instantiate(_buttonPrefabs);
				go.transform.SetParent(_buttonPrefabs.transform.parent);
				allButton.Add (go.GetComponent<GirlSpace_TileChooseChar> ());
			}

			int index = 0;
			foreach (SimpleJSON.JSONNode maid in infoMaid.data["data"].Childs) {
				allButton[index].Init(maid["name"].Value, index);
				index++;
			}
		}



	}
}
