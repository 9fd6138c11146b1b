/*
 * Drives a maid's Animator: triggers "dance", "pose" (with int "pose") and "idle"; poses cycle
 * through the count her definition gives.
 */
using UnityEngine;

namespace Waifu
{
	public class AnimationControl : IAnimationControl
	{
		public AnimationControl(int poseCount)
		{
			this._poseCount = poseCount;
		}

		public Animator animator { get; private set; }

		public void Init(Animator _anim)
		{
			this.animator = _anim;
		}

		public void ResetToIdle()
		{
			this._idPose = -1;
			this.animator.SetTrigger("idle");
		}

		public void Play(int id)
		{
			this._idPose = id;
			this.animator.SetInteger("pose", id);
			this.animator.SetTrigger("pose");
		}

		public void PlayNext()
		{
			this.Play((this._idPose + 1) % this._poseCount);
		}

		public void PlayBack()
		{
			this.Play(this._idPose <= 0 ? this._poseCount - 1 : this._idPose - 1);
		}

		public void PlayDance()
		{
			this.animator.SetTrigger("dance");
		}

		private int _poseCount;

		private int _idPose = -1;
	}
}
