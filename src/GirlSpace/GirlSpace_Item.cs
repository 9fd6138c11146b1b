using UnityEngine;

namespace GirlSpace
{
	public class GirlSpace_Item : MonoBehaviour {

		public int _value =  10;

		void Start()
		{
			_value = (int)(_value * transform.localScale.x);
			if (GirlSpace_Player.mainPlayer.mode == ModePlay.VR) {
				_value *= 2;
			}
		}

		public void OnTriggerPlayer()
		{
			GirlSpace_SoundManager.PlaySound (1);
			GirlSpace_ManagerData.gold += _value;
			Destroy(gameObject);
		}
	}

}
