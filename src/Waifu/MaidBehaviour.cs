/*
 * A maid's expressions: for each CamXuc a list of ten face weights (MorphData.TypeCanMorphBlend
 * order) from her definition's "morph", played on her face mesh.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

namespace Waifu
{
	public class MaidBehaviour : IMaidBehaviour
	{
		/// <summary>
		/// For each CamXuc name, reads every entry under that key in morph and keeps its first ten
		/// values as one weight set. A missing key gives that expression an empty list.
		/// </summary>
		public MaidBehaviour(JSONNode morph)
		{
			this.allDataMorph = new Dictionary<CamXuc, List<float[]>>();
			foreach (CamXuc camXuc in Enum.GetValues(typeof(CamXuc)))
			{
				List<float[]> list = new List<float[]>();
				foreach (JSONNode entry in morph[camXuc.ToString()].Childs)
				{
					float[] weights = new float[MaidBehaviour.COUNT_MORPH];
					for (int i = 0; i < weights.Length; i++)
					{
						weights[i] = entry[i].AsFloat;
					}
					list.Add(weights);
				}
				this.allDataMorph[camXuc] = list;
			}
		}

		public bool setChopMat { get; set; }

		public Dictionary<CamXuc, List<float[]>> allDataMorph { get; private set; }

		public CamXuc camXuc { get; set; }

		public void Init(SkinnedMeshRenderer _skin)
		{
			this._skin = _skin;
			this._indexMorph = new int[MaidBehaviour.COUNT_MORPH];
			for (int i = 0; i < this._indexMorph.Length; i++)
			{
				// Index i of every weight set maps to the blendshape named by TypeCanMorphBlend
				// value i.
				this._indexMorph[i] = _skin.sharedMesh.GetBlendShapeIndex(((MorphData.TypeCanMorphBlend)i).ToString());
			}
		}

		public void Reset()
		{
			// Sets all ten weights to zero.
			this.SetWeights(new float[MaidBehaviour.COUNT_MORPH]);
		}

		public void Play(CamXuc _camXuc)
		{
			this.Play(_camXuc, 0);
		}

		public void Play(CamXuc _camXuc, int id)
		{
			this.camXuc = _camXuc;
			this._id = id;
			this.SetWeights(this.allDataMorph[_camXuc][id]);
		}

		public void PlayNext()
		{
			// _id starts at -1, so the first PlayNext plays entry 0 of the current expression.
			// Past the last entry it moves to the next CamXuc, wrapping from the last to the
			// first; the cast assumes CamXuc values run from 0 with no gaps.
			int id = this._id + 1;
			CamXuc next = this.camXuc;
			if (id >= this.allDataMorph[next].Count)
			{
				next = (CamXuc)(((int)next + 1) % this.allDataMorph.Count);
				id = 0;
			}
			this.Play(next, id);
		}

		public void PlayBack()
		{
			int id = this._id - 1;
			CamXuc back = this.camXuc;
			if (id < 0)
			{
				// Adding Count - 1 before the modulo avoids a negative result. Example with three
				// expressions: going back from entry 0 of expression 0 gives (0 + 2) % 3 = 2, and
				// that expression's last entry plays.
				back = (CamXuc)(((int)back + this.allDataMorph.Count - 1) % this.allDataMorph.Count);
				id = this.allDataMorph[back].Count - 1;
			}
			this.Play(back, id);
		}

		private void SetWeights(float[] weights)
		{
			for (int i = 0; i < this._indexMorph.Length; i++)
			{
				this._skin.SetBlendShapeWeight(this._indexMorph[i], weights[i]);
			}
		}

		private const int COUNT_MORPH = 10;

		private SkinnedMeshRenderer _skin;

		private int[] _indexMorph;

		private int _id = -1;
	}
}
