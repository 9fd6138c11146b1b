/*
 * Spawns random units from the inherited _listUnit ahead of the player. StartCloneObject restarts
 * IEClone, which waits for the player and its path marker, calls the inherited Init, and waits for
 * StartClone. It then hands off to CloneRandumn, which drops one unit every few seconds while
 * canClone holds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GirlSpace
{
	public class GirlSpace_CloneMapUnit : GirlSpace_CloneBase 
	{
		[SerializeField]
		private Vector2 _rangeUpDown;
		[SerializeField]
		private Vector2 _rangeRightLeft;
		
		[SerializeField]
		private Vector2 _scaleOffset = new Vector2 (0.2f, 1f);
		
		[SerializeField]
		private float _timeDelay = 3f;
		

		/// <summary>
		/// Holds IEClone at first and CloneRandumn afterwards, so stopping it on a restart ends
		/// whichever stage is running.
		/// </summary>
		private Coroutine ie;

		public override void StartCloneObject ()
		{
			base.StartCloneObject ();
			if (ie != null) {
				StopCoroutine (ie);
			}
			ie = StartCoroutine (IEClone ());
		}

		private IEnumerator IEClone()
		{
			while (GirlSpace_Player.mainPlayer == null || GirlSpace_Player.mainPlayer.headDectedPathTrans == null) {
				yield return null;
			}
			Init (GirlSpace_Player.mainPlayer);

			if (!canClone)
				yield break;
			while (!StartClone)
				yield return null;
			ie = StartCoroutine (CloneRandumn ());


		}
		
		private void Clone(Vector3 position)
		{
			// The integer Random.Range excludes its upper bound, so values 0..4 out of 0..9 give
			// an even chance of either side.
			float x = Random.Range (0, 10) < 5 ? 1 : -1;
			float y = Random.Range (0, 10) < 5 ? 1 : -1;

			Vector3 pos = position 
					+ Vector3.forward * Random.Range (-15f, 15f)
					+ Vector3.right * Random.Range (_rangeRightLeft.x, _rangeRightLeft.y) * x
					+ Vector3.up * Random.Range (_rangeUpDown.x, _rangeUpDown.y) * y;

			GameObject g = Instantiate (_listUnit [Random.Range (0, _listUnit.Count)], pos, Quaternion.identity) as GameObject;
			g.transform.localScale = Vector3.one * Random.Range (_scaleOffset.x, _scaleOffset.y);
			g.GetComponent<GirlSpace_Unit>().Init(GirlSpace_Player.mainPlayer);

		}

		private IEnumerator CloneRandumn()
		{
			while (player != null && canClone) {
				Clone (player.headDectedPathTrans.position + Vector3.forward * 160f);
	
				// With the default 3, each wait falls between 3 and 5 seconds.
				yield return new WaitForSeconds (Random.Range(_timeDelay, _timeDelay+2f));		
			}

		}


	}
}
