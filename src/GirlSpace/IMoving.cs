/*
 * A movement component that Init binds to a player.
 */
using UnityEngine;

namespace GirlSpace{
    public interface IMoving
    {
        void Init(IPlayer player);
	}
}
