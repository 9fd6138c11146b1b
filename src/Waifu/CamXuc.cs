/*
 * Maid expressions numbered 0 to 7, used as keys for IMaidBehaviour morph data.
 */
using UnityEngine;

namespace Waifu{
    /// <summary>
    /// cảm xúc của maid
    /// </summary>
	public enum CamXuc{
		RatVui = 0,
		Vui = 1,
		RatBun = 2,
		Nguong = 3,
		Chan = 4,
		Gian = 5,
		Bun = 6,
		Thuong = 7
	}
}
