/*
 * Flags that allow zoom and rotation, and whether rotation recovers when it ends.
 */
using UnityEngine;
namespace GamePlay{
	public interface ICameraCharacter  {
		bool isAlowZoom{
			get;
			set;
		}
		bool isAlowRotate{
			get;
			set;
		}
		bool isRecoverRotationWhenEndRotate{
			get;
			set;
		}
	}
}
