/*
 * Play mode of a space-jump player: normal or VR.
 */
using UnityEngine;

namespace GirlSpace{
	public enum ModePlay{
		Normal = 0,
		VR
	}
}
