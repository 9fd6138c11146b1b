/*
 * A unit that Init binds to a player, with a StartClone flag.
 */
using UnityEngine;

namespace GirlSpace{
	public interface ICloneUnit  {
		void Init(IPlayer player);
		bool StartClone{
			get;
			set;
		}
	}
}
