/*
 * Shows a WWW's progress as step index of total, both defaulting to 1.
 */
using UnityEngine;

namespace Manager {
	/// <summary>
	/// Load progress.
	/// </summary>
	internal interface ILoadProgress {
		void Show (WWW www, int indexInPregress = 1, int allPregress = 1);
		void Resetvalue ();
	}
}
