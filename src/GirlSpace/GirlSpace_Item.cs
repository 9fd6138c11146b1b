/*
 * Gold pickup: adds its scaled value to shared gold and destroys itself on player contact.
 */
using UnityEngine;

namespace GirlSpace
{
	public class GirlSpace_Item : MonoBehaviour {

		public int _value =  10;

		void Start()
		{
			// Truncates toward zero: 10 at x scale 1.5 gives 15.
			_value = (int)(_value * transform.localScale.x);
			if (GirlSpace_Player.mainPlayer.mode == ModePlay.VR) {
				_value *= 2;
			}
		}

		public void OnTriggerPlayer()
		{
			GirlSpace_SoundManager.PlaySound ((int)ESoundMainScene.Enter_Item);
			GirlSpace_ManagerData.gold += _value;
			Destroy(gameObject);
		}
	}

}
