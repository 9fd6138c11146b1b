/*
 * Sits on the maid's head bone; while active it turns the head toward the main camera.
 */
using UnityEngine;

namespace Waifu
{
	public class HeadLookController : MonoBehaviour
	{
		public static bool active;

		private void LateUpdate()
		{
			Camera camera = Camera.main;
			if (HeadLookController.active && camera != null)
			{
				base.transform.rotation = Quaternion.LookRotation(camera.transform.position - base.transform.position);
			}
		}
	}
}
