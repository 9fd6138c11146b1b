/*
 * Character-select camera around a target transform: Init and Reset set it up, and Zoom and Rotate
 * apply input deltas.
 */
using UnityEngine;

namespace Waifu.CodeGame{
    /// <summary>
    /// camera màn hình chọn nhân vật
    /// </summary>
	public interface ICamaraChooseChar {
		Transform target {
			get;
			set;
		}
		void Reset();
		void Init();
		void Zoom(float _delta);
		void Rotate(Vector2 _delta);
	}
}
