/*
 * Space-jump player: Init sets its name, and it exposes model and head-path transforms, play mode
 * and state.
 */
using UnityEngine;
namespace GirlSpace{
	public interface IPlayer  {
		void Init (string namePlayer);
		string namePlayer {
			get;
			set;
		}
		Transform headDectedPathTrans {
			get;
		}
		Transform modelTrans {
			get;
		}
		ModePlay mode {
			get;
			set;
		}
		StatePlayer statePlayer {
			get;
			set;
		}
	}
}
