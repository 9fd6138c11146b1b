/*
 * Drives a maid's Animator: Init supplies it, then Play by id, step next or back, dance, or reset
 * to idle.
 */
using UnityEngine;

namespace Waifu{
    /// <summary>
    /// điều khiển animation của maid
    /// </summary>
	public interface IAnimationControl {
		Animator animator {
			get;
		}
		void Init(Animator _anim);
		void ResetToIdle();
		void Play(int id);
		void PlayNext();
		void PlayBack();
		void PlayDance();
	}
}
