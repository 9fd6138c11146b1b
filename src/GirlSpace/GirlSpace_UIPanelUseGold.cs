/*
 * Unlock dialog for the current main maid. SetInit shows her avatar and price. UseGold pays from
 * gold, marks her true in the simple save and saves, then closes and refreshes the info panel.
 * WatchAds shows an interstitial, records her name in NAME_ADS_MAID and closes.
 */
using UnityEngine;
using UnityEngine.UI;
using Manager;

namespace GirlSpace
{
	public class GirlSpace_UIPanelUseGold : MonoBehaviour
	{
		public static string NAME_ADS_MAID;

		[SerializeField] private Image _avatar;
		[SerializeField] private Text _textCost;
		[SerializeField] private GirlSpace_UIMainInfoLobby _mainInfo;
		private float _cost;

		public void SetInit(Sprite avatar, float cost)
		{
			_cost = cost;
			_avatar.sprite = avatar;
			_textCost.text = cost.ToString();
		}

		public void UseGold()
		{
			// With too little gold nothing changes and the panel stays open.
			if (GirlSpace_ManagerData.gold < _cost)
			{
				return;
			}
			GirlSpace_ManagerData.gold -= _cost;
			GirlSpace_SimpleSave.manager.data[PathGame.NAME_MAIN_MAID].AsBool = true;
			GirlSpace_SimpleSave.Save();
			gameObject.SetActive(false);
			_mainInfo.Show();
		}

		public void WatchAds()
		{
			Ads.manager.ShowInterstitial();
			NAME_ADS_MAID = PathGame.NAME_MAIN_MAID;
			gameObject.SetActive(false);
		}
	}
}
