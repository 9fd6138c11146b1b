/*
 * Slides its UI element out by 100 units when ManagerUI sends MoveOut(true), and back home when it
 * sends false, using half-second iTween moves. The direction is up, else left, else right, and up
 * wins over left. The home and offset positions are captured once in Awake.
 */
using UnityEngine;

namespace GamePlay
{
	public class UIMovingEffect : MonoBehaviour 
	{
		
		private Vector3 _position;
		private Vector3 _effectPostion;
		public bool _isLeft;
		public bool _isUp;
		// Use this for initialization
		void Awake () {
			_position = transform.position;

			if (_isUp)
			{
				_effectPostion = _position +Vector3.up* 100;
				return;
			}
			if (_isLeft)
			{
				_effectPostion = _position - Vector3.right * 100;
			}
			else
			{
				_effectPostion = _position +Vector3.right* 100;
			}
		}

		void OnEnable()
		{
			ManagerUI.MoveOut += MoveOut;
		}
		void OnDisable()
		{
			ManagerUI.MoveOut -= MoveOut;

		}
		void MoveOut(bool _isOut)
		{
			if (_isOut)
			{
				iTween.MoveTo(gameObject, _effectPostion, 0.5f);
				return;
			}

			// Jumping to the offset first makes every return animate in from outside, even if the
			// element was already home.
			transform.position= _effectPostion;
			iTween.MoveTo(gameObject, _position, 0.5f);
		}
	}

}
