/*
 * Gives the player a trigger capsule and reacts to contacts while flying. A first rock hit sets
 * Dead_1, a second sets Dead_2, and a touched item gets OnTriggerPlayer. State changes are also
 * mirrored into animator triggers.
 */
using UnityEngine;

namespace GirlSpace
{
	[RequireComponent(typeof(GirlSpace_Player))]
	public class GirlSpace_PlayerBehavious : MonoBehaviour 
	{

        private IPlayer player;
		private bool _isDead_1;
		private Animator animator;
        public void Init(IPlayer _player)
		{
			player = _player;
			CapsuleCollider coll  =gameObject.AddComponent<CapsuleCollider>();
            coll.center = new Vector3(0, 0, 0.5f);
            coll.radius = 1;
			coll.height = 5;
			coll.isTrigger = true;

			animator = GetComponent<Animator>();
            
        }
		
		public StatePlayer setStatePlayer
		{
			set { 
				// Without an Animator on the player, state changes are silently ignored here.
				if (animator == null)
					return;
				switch(value)
				{
					case StatePlayer.Flying:
						animator.SetTrigger("run");
						break;
					case StatePlayer.Dead_1:
					case StatePlayer.Dead_2:
						animator.SetTrigger("dead");
						break;

				}

			}	
		}

		void  OnTriggerEnter (Collider _collider)
		{
			var state = player.statePlayer;
			// Once Dead_1 is set the state is no longer Flying, so further rocks are ignored until
			// something sets Flying again.
			if (state != StatePlayer.Flying)
				return;

			if (_collider.tag == "rock") {
				GirlSpace_SoundManager.PlaySound((int)ESoundMainScene.Enter_Rock);
                if (_isDead_1)
                {
                    player.statePlayer = StatePlayer.Dead_2;
                }
                else
                {
                    _isDead_1 = true;
                    player.statePlayer = StatePlayer.Dead_1;
                }
			}

			if (_collider.tag == "item")
			{
				_collider.GetComponent<GirlSpace_Item>().OnTriggerPlayer();
			}
		}
    }

}
