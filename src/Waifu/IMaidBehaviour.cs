/*
 * Plays maid expressions: Init takes a skinned mesh, and allDataMorph holds morph value arrays per
 * CamXuc. Play picks an expression and an optional entry, while PlayNext and PlayBack step through
 * them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Waifu{
    /// <summary>
    /// cảm xúc của maid
    /// </summary>
	public interface IMaidBehaviour {
		void Init(SkinnedMeshRenderer _skin);
		void Reset();
		bool setChopMat {
			get;
			set;
		}
		Dictionary<CamXuc,List<float[]>> allDataMorph {
			get;
		}
		void PlayNext();
		void PlayBack();
		void Play(CamXuc _camXuc);
		void Play(CamXuc _camXuc, int id);
		CamXuc camXuc {
			get;
			set;
		}
	}
}
