/*
 * Ties a spawned object's lifetime to the player passed to Init. The object is destroyed once it
 * falls far behind that player. When the player dies, it flies to the player's model, shrinks to
 * nothing and is destroyed.
 */
using UnityEngine;
using System.Collections;

namespace GirlSpace
{
    public class GirlSpace_Unit : MonoBehaviour
    {
		private IPlayer player;
		public void Init(IPlayer _player)
		{
			GirlSpace_Player.OnDead += OnPlayerDead;
			player = _player;
			StartCoroutine(Check());
		}

		void OnDisable()
		{
			GirlSpace_Player.OnDead -= OnPlayerDead;
		}

		/// <summary>
		/// Check this instance when player is far goto 100f.
		/// </summary>
		/// <returns>The check.</returns>
		private IEnumerator Check()
		{
			// Polls once per second; an object whose z is more than 100 below
			// headDectedPathTrans's z is destroyed.
			while (player != null) {
				yield return new WaitForSeconds (1);
				if (transform.position.z < player.headDectedPathTrans.position.z - 100f) {
					Destroy (gameObject);
				}
			}
		}

		private void OnPlayerDead(int counDead)
		{
			EffectWhenCharIntersectRock ();
		}

		/// <summary>
		/// Effects the when char intersect rock.
		/// </summary>
		public void EffectWhenCharIntersectRock()
		{
			// Disabling the collider stops further trigger hits while the object animates.
			Collider c = GetComponent<Collider> ();
			if (c != null) {
				c.enabled = false;
			}
			iTween.MoveTo(gameObject, iTween.Hash(
				"position", player.modelTrans.position,
				"time", 3,
				"easetype", iTween.EaseType.easeInExpo,
				"oncomplete" , "Completed"));
		}

		private void Completed()
		{
			iTween.ScaleTo(gameObject, iTween.Hash(
				"scale", Vector3.zero,
				"time", 3,
				"easetype", iTween.EaseType.easeInExpo,
				"oncomplete" , "CompletedScale"));
		}

		private void CompletedScale()
		{
			Destroy (gameObject);
		}
    }

}
