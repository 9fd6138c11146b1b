/*
 * Finds bone chains under this object by name markers, builds a THair1 simulation for each, and
 * steps them every frame against a TBodyHit collision body. Init stores the body hit and calls
 * SearchGameObj, which runs the recursive SearchHair. SearchHair puts skirt chains into 12 fixed
 * slots and all other chains into hair1list. When all 12 skirt slots are filled, they are linked
 * into a ring and interleaved with 12 generated in-between chains, giving a ring of 24. LateUpdate
 * does nothing until Init has run with a non-null body hit, and it steps hair chains before skirt
 * chains.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hair_Clothes
{
	/// <summary>
	/// Data holder for one point of a chain. In this file, SearchHair reads t and sets SoftPer and
	/// SoftTgtG.
	/// </summary>
	public class THp
	{
		public Vector3 v;

		public Vector3 vTGT;

		public Vector3 v_old;

		public Vector3 g;

		public float len;

		public float lenxlen;

		public Transform t;

		public Transform t_oya;

		public Quaternion defQ;

		public Quaternion invQ;

		public Vector3 vec_up;

		public Vector3 defLclPos_child;

		public bool Secchi;

		public bool boUmari;

		public float rotRev;

		public float SegLength;

		public Vector3 vone;

		public float mae;

		public float MST;

		public float PairLength;

		public THp PrevSeg;

		public float WideCircleLen;

		public float SoftTgtG;

		public float SoftPer;
	}
	public class TBoneHair : MonoBehaviour
	{
		private Transform JumpChkT;

		private Vector3 JumpChkPos = new Vector3(0f, 0f, 0f);

		/// <summary>
		/// Static switch shared by every instance. When it is true, only components with
		/// uuTienKhongGiam set keep simulating, through the use property.
		/// </summary>
		public static bool IS_OPTIMIZE;

		private bool _isAlow;

		public bool uuTienKhongGiam;

		public bool isSkirt;

		public bool _isHair;

		private List<THair1> hair1list;

		private THair1[] SkirtList = new THair1[12];

		private THair1[] SkirtListDBL = new THair1[24];

		private TBodyHit bodyhit;

		private bool use
		{
			get
			{
				return !IS_OPTIMIZE || this.uuTienKhongGiam;
			}
		}

		public void SearchGameObj(GameObject obj)
		{
			// Returns early only when there is no body hit and use is false. With a body hit, the
			// chains are rebuilt even if use is false.
			if (this.bodyhit == null && !this.use)
			{
				return;
			}
			// Fresh containers, so calling this again rebuilds every chain instead of adding
			// duplicates.
			this.hair1list = new List<THair1>();
			this.SkirtList = new THair1[12];
			this.SkirtListDBL = new THair1[24];
			this.isSkirt = false;
			this.SearchHair(base.transform, obj.transform);
			int skirtCount = 0;
			int boneCount = 0;
			int i = 0;
			// Counts the filled skirt slots, and each must have the same point count as the first.
			// On a mismatch it logs and stops counting, so skirtCount stays below 12 and no skirt
			// ring is built.
			while (i < 12)
			{
				if (this.SkirtList[i] != null)
				{
					if (boneCount == 0)
					{
						boneCount = this.SkirtList[i].hplist.Count;
					}
					else if (boneCount != this.SkirtList[i].hplist.Count)
					{
						UnityEngine.Debug.LogError("Skirt Bone Count ERROR!!");
						break;
					}
					skirtCount++;
				}
				i++;
			}
			if (skirtCount >= 1 && skirtCount < 12)
			{
				UnityEngine.Debug.LogError("error.  skirt 12!=" + skirtCount + "\t" + boneCount);
			}
			if (skirtCount == 12)
			{
				this.isSkirt = true;
				for (int j = 0; j < 12; j++)
				{
					// (j + 11) % 12 is the previous slot and (j + 1) % 12 the next, so slot 0
					// pairs with 11 and 1, closing the ring.
					this.SkirtList[j].SetPair(this.SkirtList[(j + 11) % 12], this.SkirtList[(j + 1) % 12]);
				}
				for (int k = 0; k < 12; k++)
				{
					// Even slots of the 24-ring hold the original chains. The odd slots get a new
					// chain built between chain k and chain k + 1; for example, slot 23 lies
					// between 11 and 0.
					this.SkirtListDBL[k * 2] = this.SkirtList[k];
				}
				for (int l = 0; l < 12; l++)
				{
					this.SkirtListDBL[l * 2 + 1] = new THair1(this, this.SkirtList[l].root, this.SkirtList[l].root_oya, this.bodyhit, this.SkirtList[l], this.SkirtList[(l + 1) % 12]);
				}
				for (int m = 0; m < 24; m++)
				{
					// The neighbours are set again on the 24-ring, so each original is now paired
					// with the generated chains on either side of it.
					this.SkirtListDBL[m].SetPair(this.SkirtListDBL[(m + 23) % 24], this.SkirtListDBL[(m + 1) % 24]);
				}
				for (int n = 0; n < 24; n++)
				{
					this.SkirtListDBL[n].CheckPair(n);
				}
			}
		}

		/// <summary>
		/// Depth-first search. A leaf transform is never a chain root, and once t starts a chain
		/// its children are not searched, so a bone belongs to at most one chain.
		/// </summary>
		private void SearchHair(Transform t, Transform t_oya = null)
		{
			bool found = false;
			if (t.transform.childCount == 0)
			{
				return;
			}
			HairMode hairMode = HairMode.non;
			Vector3 softG = new Vector3(0f, -0.003f, 0f);
			float softTgtG = 0.05f;
			float softPow = 0.5f;
			int skirtIdx = -1;
			// The skirt slot is the first of "01" to "12" found in the name. A skirt name with
			// none of these leaves the mode at non, so the search goes on into its children.
			if (t.name.Contains("_yure_"))
			{
				if (t.name.Contains("_skirt_"))
				{
					for (int i = 1; i <= 12; i++)
					{
						if (t.name.Contains(i.ToString("D2")))
						{
							skirtIdx = i - 1;
							break;
						}
					}
					if (skirtIdx >= 0)
					{
						hairMode = HairMode.skrt;
					}
				}
				else if (t.name.Contains("_yure_hair_"))
				{
					hairMode = HairMode.hair;
				}
				else if (t.name.Contains("_yure_soft_"))
				{
					hairMode = HairMode.ribbon;
				}
				else if (t.name.Contains("_yure_hard_"))
				{
					hairMode = HairMode.ribbon;
				}
			}
			if (hairMode != HairMode.non)
			{
				if (this.JumpChkT == null)
				{
					this.JumpChkT = t;
				}
				THair1 hair = new THair1(this, t, t_oya, this.bodyhit, null, null);
				// Chains with two or fewer points are logged but still kept and simulated.
				if (hair.hplist.Count <= 2)
				{
					UnityEngine.Debug.LogError(t.name + " " + hair.hplist.Count);
				}
				hair.Mode = hairMode;
				if (hairMode != HairMode.hair)
				{
					if (hairMode == HairMode.ribbon)
					{
						if (t.name.Contains("_yure_hard_"))
						{
							hair.boHard = true;
						}
						if (hair.pointCount == 1)
						{
							softPow = 10f;
							if (hair.boHard)
							{
								softTgtG *= 2f;
							}
						}
					}
					else if (hairMode == HairMode.skrt)
					{
						softTgtG = 0.05f;
						softPow = 0.3f;
						softG = new Vector3(0f, -0.01f, 0f);
					}
				}
				hair.SoftG = softG;
				if (hairMode == HairMode.skrt)
				{
					// A second skirt with the same number replaces the earlier one in its slot.
					this.SkirtList[skirtIdx] = hair;
				}
				else
				{
					// KusariIDX records the chain's position in hair1list.
					hair.KusariIDX = this.hair1list.Count;
					this.hair1list.Add(hair);
				}
				int index = 0;
				foreach (THp hp in hair.hplist)
				{
					Transform hpT = hp.t;
					// Per-point markers override softTgtG and softPow, and the values carry
					// forward. A point without "_yure_" in its name reuses whatever the previous
					// point, or the chain setup, left.
					if (hpT.name.Contains("_yure_"))
					{
						if (hpT.name.Contains("_skirt_"))
						{
							softTgtG = 2.5f;
							softPow = 1.9f;
							if (hpT.name.Contains("_h_"))
							{
								softTgtG = 4.95f;
								softPow = 99999f;
							}
						}
						else if (hpT.name.Contains("_yure_hair_"))
						{
							softTgtG = 0.05f;
							softPow = 0.15f;
							if (hpT.name.Contains("_h_"))
							{
								softTgtG = 0.5f;
								softPow = 3f;
							}
							if (hpT.name.Contains("_h50_"))
							{
								softTgtG = 0.2f;
								softPow = 1.5f;
							}
						}
						else if (hpT.name.Contains("_yure_soft_"))
						{
							softTgtG = 0.05f;
							softPow = 0.5f;
						}
						else if (hpT.name.Contains("_yure_hard_"))
						{
							softTgtG = 0.5f;
							softPow = 5f;
						}
					}
					// SoftPer = (index / count) ^ softPow, so it rises from 0 at the root and
					// stays below 1. With 4 points and softPow 0.5 the values are 0, 0.5, 0.707
					// and 0.866, while softPow 99999 keeps nearly every point at 0.
					float softPer = Mathf.Pow((float)index / hair.hplist.Count, softPow);
					hp.SoftPer = softPer;
					hp.SoftTgtG = softTgtG;
					index++;
				}
				found = true;
			}
			if (found)
			{
				return;
			}
			foreach (Transform child in t)
			{
				this.SearchHair(child, t);
			}
		}

		/// <summary>
		/// With a null body hit, bodyhit is cleared and _isAlow stays false, so LateUpdate stays
		/// idle.
		/// </summary>
		public void Init(TBodyHit _bodyHit)
		{
			this.bodyhit = _bodyHit;
			if (_bodyHit == null)
			{
				return;
			}
			this.hair1list = new List<THair1>();
			this.SearchGameObj(base.gameObject);
			this._isAlow = true;
		}

		/// <summary>
		/// Builds a new body hit from rootBody and empties the chain list, but does not set
		/// _isAlow, so simulation does not start from here.
		/// </summary>
		public void SaveData(Transform rootBody, string SaveName)
		{
			this.bodyhit = new TBodyHit();
			this.bodyhit.SetSphere(rootBody, SaveName);
			this.hair1list = new List<THair1>();
		}

		public void LateUpdate()
		{
			if (this.bodyhit == null)
			{
				return;
			}
			if (!this._isAlow || !this.use)
			{
				return;
			}
			this.bodyhit.PreUpdate();
			bool warp = false;
			if (this.JumpChkT != null)
			{
				// A move of more than 25.8 units in one frame by the first chain root is treated
				// as a warp. JumpChkPos starts at the origin, so a root placed farther than that
				// from it reports a warp on the first frame.
				warp = ((this.JumpChkPos - this.JumpChkT.position).magnitude > 25.8f);
				this.JumpChkPos = this.JumpChkT.position;
			}
			for (int i = 0; i < this.hair1list.Count; i++)
			{
				// (i + 4) % Count visits each chain once, starting at index 4 and wrapping; with 6
				// chains the order is 4, 5, 0, 1, 2, 3. With an empty list the loop never runs, so
				// there is no modulo by zero. All chains finish a phase before the next phase
				// starts.
				this.hair1list[(i + 4) % this.hair1list.Count].SetUpDefTgt(warp);
			}
			for (int j = 0; j < this.hair1list.Count; j++)
			{
				this.hair1list[(j + 4) % this.hair1list.Count].Calc(this.bodyhit);
			}
			for (int k = 0; k < this.hair1list.Count; k++)
			{
				this.hair1list[(k + 4) % this.hair1list.Count].Proc(this.bodyhit);
			}
			// Skirt targets are set for the originals before the generated in-between chains.
			if (this.isSkirt)
			{
				for (int l = 0; l < 12; l++)
				{
					this.SkirtListDBL[l * 2].SetUpDefTgt(warp);
				}
				for (int m = 0; m < 12; m++)
				{
					this.SkirtListDBL[m * 2 + 1].SetUpDefTgt(warp);
				}
				// Works layer by layer from point 1: all 24 chains are solved at layer p before
				// layer p + 1. Slot 0's point count stands for all of them, because SearchGameObj
				// only builds the ring when the counts agree.
				for (int p = 1; p < this.SkirtListDBL[0].hplist.Count; p++)
				{
					for (int s = 0; s < 24; s++)
					{
						this.SkirtListDBL[s].Calc_skirt2(p);
					}
				}
				for (int p = 1; p < this.SkirtListDBL[0].hplist.Count; p++)
				{
					for (int s = 0; s < 24; s++)
					{
						this.SkirtListDBL[s].Calc_skirt_up(p);
					}
				}
				for (int s = 0; s < 24; s++)
				{
					this.SkirtListDBL[s].Proc(this.bodyhit);
				}
			}
		}
	}
}
