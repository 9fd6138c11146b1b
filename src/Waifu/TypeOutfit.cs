/*
 * Outfit slots numbered 0 to 17. Each item reports one, and the item manager looks up items and
 * skinned meshes by it.
 */
using UnityEngine;

namespace Waifu{
    /// <summary>
    /// loại outfit của maid
    /// </summary>
	public enum TypeOutfit{
		Mu = 0,
		Buom = 1,
		Ao = 2,
		VongTay = 3,
		UnderHair = 4,
		Quan = 5,
		Vay_Ngu = 6,
		Ao_Lien = 7,
		Ao_Nguc = 8,
		Chip = 9,
		Tat = 10,
		Giay = 11,
		HeadSet = 12,
		Face = 13,
		FrontHair = 14,
		BackHair = 15,
		Twinhair = 16,
		slideHair = 17
	}
}
