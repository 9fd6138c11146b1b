/*
 * Base class for the GirlSpace spawners: it holds the serialized prefab list and the player. Init
 * records the player and allows cloning only when at least one prefab is listed. StartCloneObject
 * does nothing here and is virtual so subclasses can replace it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GirlSpace
{
	public class GirlSpace_CloneBase : MonoBehaviour, ICloneUnit
	{
		[SerializeField]
		protected List<GameObject> _listUnit;

		protected IPlayer player;
		protected bool canClone;

		public bool StartClone { get; set; }

		public void Init(IPlayer _player)
		{
			player = _player;
			canClone = _listUnit != null && _listUnit.Count > 0;
		}

		public virtual void StartCloneObject()
		{
		}
	}
}
