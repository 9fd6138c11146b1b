/*
 * Player states, from ready and flying through two deaths and relife.
 */
using UnityEngine;

namespace GirlSpace{
	public enum StatePlayer{
		Ready = 0,
		Flying,
		Dead_1,
		Completed_effect_dead_1,
		Relife,
		Dead_2
	}
}
