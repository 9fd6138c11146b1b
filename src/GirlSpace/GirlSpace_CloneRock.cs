/*
 * Spawns rocks ahead of the player and makes it harder over time. After the same wait for the
 * player, Init and StartClone, CloneRandumn scatters rocks in a cube around a point 150 units
 * ahead, then shortens both the delay and the scatter each cycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GirlSpace
{
	public class GirlSpace_CloneRock : GirlSpace_CloneBase 
	{

		[SerializeField]
		private Vector2 _scaleOffset = new Vector2 (0.2f, 1f);

		private float _timeDelay = 3f;
		private float _ranage = 25f;

		public override void StartCloneObject ()
		{
			base.StartCloneObject ();
			// Both coroutines are started by name, so they must be stopped by name. The ramp
			// fields are not reset here, so a restart carries on at the difficulty already
			// reached.
			StopCoroutine ("IEClone");
			StopCoroutine ("CloneRandumn");
			StartCoroutine("IEClone");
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
			StartCoroutine ("CloneRandumn");
			
		}
		
		private void Clone(Vector3 position)
		{
			Vector3 pos = position 
					+ Vector3.forward * Random.Range (-_ranage, _ranage)
					+ Vector3.right * Random.Range (-_ranage, _ranage)
					+ Vector3.up * Random.Range (-_ranage, _ranage);

			GameObject g = Instantiate (_listUnit [Random.Range (0, _listUnit.Count)], pos, Quaternion.identity) as GameObject;
			g.transform.localScale = Vector3.one * Random.Range (_scaleOffset.x, _scaleOffset.y);
			g.GetComponent<GirlSpace_Unit>().Init(GirlSpace_Player.mainPlayer);

		}

		private IEnumerator CloneRandumn()
		{
			while (player != null && canClone) {
				Clone (player.headDectedPathTrans.position + Vector3.forward * 150f);

				// From 3, losing 0.2 per cycle, the delay drops below 2.2 after about five cycles,
				// which adds a rock at 200. Below 1.6 it adds a third at 250.
				if (_timeDelay < 2.2f)
					Clone (player.headDectedPathTrans.position + Vector3.forward * 200f);
				if (_timeDelay < 1.6f)
					Clone (player.headDectedPathTrans.position + Vector3.forward * 250f);

				yield return new WaitForSeconds (Random.Range(_timeDelay, _timeDelay+1f));

				if (_timeDelay > 1f)
					_timeDelay -= 0.2f;
				if (_ranage > 15f)
					_ranage--;
			}

		}


	}
}
