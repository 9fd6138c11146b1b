/*
 * Sets up a hair or clothes hit body from a check file name and a master bone.
 */
using UnityEngine;
namespace Hair_Clothes{
	public interface ITBodyHit {
		void Init(string _nameFileCheck, Transform masterBone,bool _isHair);
	}

}
