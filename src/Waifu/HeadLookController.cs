/*
 * Sits on the maid's head bone; while active it turns the head toward the main camera,
 * and gives the head back its own local rotation when it goes off.
 */
using UnityEngine;

namespace Waifu
{
	public class HeadLookController : MonoBehaviour
	{
		public static bool active;

		private bool _looking;
		private Quaternion _restRotation;

		private void LateUpdate()
		{
			Camera camera = Camera.main;
			if (HeadLookController.active && camera != null)
			{
				if (!_looking)
				{
					_restRotation = base.transform.localRotation;
					_looking = true;
				}
				base.transform.rotation = Quaternion.LookRotation(camera.transform.position - base.transform.position);
			}
			else if (_looking)
			{
				base.transform.localRotation = _restRotation;
				_looking = false;
			}
		}
	}
}
