/*
 * Sound effects of the main scene, numbered from 0 for the button.
 */
using UnityEngine;
using Manager;

namespace GirlSpace{
    /// <summary>
    /// chứa âm thanh cho man hình chính
    /// </summary>
	public enum ESoundMainScene{
		Button=0,
		Enter_Item,
		Enter_Rock,
		Count_Down,
		Start_Game,
		End_Game,
		New_ReCord

	}
}
