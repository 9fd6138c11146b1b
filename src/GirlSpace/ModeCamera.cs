/*
 * Camera modes for the space-jump game, from full-map view to user control.
 */
using UnityEngine;

namespace GirlSpace{
	public enum ModeCamera{
		None = 0,
		MovingToFullmap,
		InShowFullMap,
		UserFullControl,
		ContraintPositionRotation,
		HalfControl
	}
}
