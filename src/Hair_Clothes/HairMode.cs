/*
 * Hair and clothes modes numbered 0 to 3, starting with non.
 */
using UnityEngine;

namespace Hair_Clothes{
	public enum HairMode{
		non = 0,
		hair = 1,
		ribbon= 2,
		skrt = 3
	}
}
