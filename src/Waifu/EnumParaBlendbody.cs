/*
 * Body blendshape parameters with fixed, non-contiguous values, reported through
 * IBodyParamMaid.eventChangeParamBody.
 */
using UnityEngine;

namespace Waifu{
    /// <summary>
    /// tham số blendshape của body
    /// </summary>
	public enum EnumParaBlendbody{
		hara = 0,
		regfat = 3,
		regmeet = 4,
		munetare = 5,
		arml = 6,
		munel = 8
	}
}
