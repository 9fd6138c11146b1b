/*
 * Simulates one strand of hair or skirt as a chain of points laid along a bone chain, then poses
 * the bones to follow those points. The constructor samples HairDiv points per bone along the
 * first-child chain; a strand given two neighbours (boDBL) averages their points instead.
 * SetUpDefTgt computes each point's rest target from the bones' rest rotations. Calc, or the
 * per-point Calc_skirt2 and Calc_skirt_up, move the points by velocity, length limits and body
 * collision, and Proc rotates and scales the bones to match. Each point's state lives in a THp in
 * hplist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hair_Clothes
{
	public class THair1
	{
		public HairMode Mode = HairMode.hair;

		/// <summary>
		/// The number of points per bone. With 2, one point sits halfway along a bone and the next
		/// at its child.
		/// </summary>
		public int HairDiv = 2;

		public bool boWarpInitMode;

		public TBoneHair bonehair;

		public TBodyHit BodyHit;

		public bool boDebugLine;

		/// <summary>
		/// Velocity added each step, weighted by each point's SoftPer; the default is a small
		/// downward pull.
		/// </summary>
		public Vector3 SoftG;

		public bool boXREV;

		public List<THp> hplist;

		public int pointCount;

		public Transform root;

		public Transform root_oya;

		private THair1 pair;

		private THair1 pair2;

		public Vector3 root_oya_eulerAngles;

		public Vector3 Calf_L_pos_old;

		public Vector3 Calf_R_pos_old;

		public Vector3 Thigh_L_pos_old;

		public Vector3 Thigh_R_pos_old;

		public int KusariIDX;

		/// <summary>
		/// For skirt bones, the first number from 01 to 12 found in the bone name, e.g. "skirt_07"
		/// gives 7; otherwise 0.
		/// </summary>
		public int SkirtIDX;

		public bool boHard;

		/// <summary>
		/// The floor height below which Calc pushes points back up; SetUpDefTgt sets it to 0.03.
		/// </summary>
		public float HitHeightY;

		public bool boDBL;

		/// <summary>
		/// A scratch field reused by several methods to hold the current point.
		/// </summary>
		private THp thp;

		public THair1(TBoneHair bonehair_, Transform t, Transform root_oya_, TBodyHit bh, THair1 p1 = null, THair1 p2 = null)
		{
			// Only p1 decides the doubled mode, and whenever p1 is given, p2 is dereferenced as
			// well.
			boDBL = (p1 != null);
			if (boDBL)
			{
				boDBL = true;
				pair = p1;
				pair2 = p2;
			}
			BodyHit = bh;
			bonehair = bonehair_;
			string lowerName = t.name.ToLower();
			if (lowerName.Contains("skirt"))
			{
				for (int i = 1; i <= 12; i++)
				{
					if (t.name.Contains(i.ToString("D2")))
					{
						SkirtIDX = i;
						break;
					}
				}
			}
			if (lowerName.Contains("_h_"))
			{
				boHard = true;
			}
			root = t;
			root_oya = root_oya_;
			root_oya_eulerAngles = new Vector3(root_oya.eulerAngles.x, root_oya.eulerAngles.y, root_oya.eulerAngles.z);
			SoftG = new Vector3(0f, -0.003f, 0f);
			pair = null;
			hplist = new List<THp>();
			// Point 0 stands for root_oya itself: it stores the strand root's local position and
			// world position, and it is the only point without a target computed in the loop.
			THp prevHp = new THp();
			prevHp.t = root_oya;
			prevHp.PrevSeg = null;
			prevHp.defQ = prevHp.t.localRotation;
			prevHp.defLclPos_child = t.localPosition;
			prevHp.v = t.position;
			hplist.Add(prevHp);
			Vector3 prevPos = t.position;
			if (p1 != null)
			{
				// With neighbours given, the first link length is measured from the midpoint of
				// their first points.
				prevPos = (p1.hplist[0].v + p2.hplist[0].v) * 0.5f;
			}
			Transform t_oya = root_oya;
			int depth = 0;
			// Follows first children at most 30 bones deep. Each bone that has a child adds
			// HairDiv points; the last bone adds none.
			while (depth < 30 && t.childCount != 0)
			{
				Transform child = t.GetChild(0);
				if (child == null)
				{
					break;
				}
				for (int j = 1; j <= HairDiv; j++)
				{
					THp hp = new THp();
					// Linear interpolation between the bone and its child: with HairDiv 2, j=1
					// lies halfway and j=2 lies at the child.
					hp.v = (child.position * j + t.position * (HairDiv - j)) / HairDiv;
					if (p1 != null)
					{
						// A doubled point averages the neighbours' points at this index and the
						// one before, so each neighbour needs at least as many points as this
						// strand.
						hp.v = (p1.hplist[hplist.Count].v + p1.hplist[hplist.Count - 1].v + p2.hplist[hplist.Count].v + p2.hplist[hplist.Count - 1].v) * 0.25f;
					}
					if (bh.SphereCheck(hp.v))
					{
						hp.boUmari = true;
					}
					hp.defLclPos_child = child.localPosition * j / HairDiv;
					Vector3 flatPos = t.TransformPoint(hp.defLclPos_child);
					flatPos.y = 0f;
					// vone is the horizontal direction from the world origin to the rest point.
					// mae maps its z to 0..1: z=1 gives 1 (1.2 clamped), z=0 gives 0.5, and z=-1
					// gives 0 (-0.2 clamped).
					hp.vone = flatPos.normalized;
					hp.mae = Mathf.Clamp(hp.vone.z * 0.7f + 0.5f, 0f, 1f);
					hp.WideCircleLen = (hp.v - hplist[0].t.position).magnitude;
					// The rest distance to the previous point; Calc uses it as the maximum link
					// length.
					hp.len = (hp.v - prevPos).magnitude;
					hp.lenxlen = hp.len * hp.len;
					// The distance from the bone to this point; at j=HairDiv it is the full bone
					// length, which Proc divides by.
					hp.SegLength = (t.position - hp.v).magnitude;
					if (hp.SegLength <= 0f)
					{
						UnityEngine.Debug.LogError("hp seg len==0");
					}
					hp.t = t;
					hp.t_oya = t_oya;
					hp.defQ = t.localRotation;
					hp.invQ = Quaternion.Inverse(t.localRotation);
					hp.vec_up = hp.t.up;
					hp.rotRev = 90f;
					if (t.transform.right.y < 0f)
					{
						boXREV = true;
					}
					hp.PrevSeg = prevHp;
					// prevHp moves on only at a bone's last point, so every point of a bone links
					// PrevSeg to the last point of the previous bone, or to point 0.
					if (j % HairDiv == 0)
					{
						prevHp = hp;
					}
					hplist.Add(hp);
					prevPos = hp.v;
				}
				t_oya = t;
				t = child;
				depth++;
			}
			if (boDBL)
			{
				// A doubled strand copies gravity and per-point softness from p1, index by index.
				SoftG = p1.SoftG;
				for (int k = 1; k < hplist.Count; k++)
				{
					hplist[k].SoftPer = p1.hplist[k].SoftPer;
					hplist[k].SoftTgtG = p1.hplist[k].SoftTgtG;
				}
			}
			// Example: 3 bones with children and HairDiv 2 give 1 + 6 = 7 points, and 7 / 2 = 3.
			pointCount = hplist.Count / HairDiv;
		}

		/// <summary>
		/// PairLength is half the distance to tp's point at the same index, so tp needs at least as
		/// many points.
		/// </summary>
		public void SetPair(THair1 tp, THair1 tp2)
		{
			pair = tp;
			pair2 = tp2;
			for (int i = 0; i < hplist.Count; i++)
			{
				hplist[i].PairLength = (hplist[i].v - tp.hplist[i].v).magnitude * 0.5f;
			}
		}

		public void CheckPair(int i)
		{
			if (pair == null)
			{
				UnityEngine.Debug.LogError("ERR CheckPair " + i.ToString());
			}
			if (pair2 == null)
			{
				UnityEngine.Debug.LogError("ERR CheckPair2 " + i.ToString());
			}
		}

		public void SetUpDefTgt(bool boInit = false)
		{
			HitHeightY = 0.03f;
			boWarpInitMode = boInit;
			if (hplist.Count < 2)
			{
				return;
			}
			for (int i = 0; i < hplist.Count; i++)
			{
				hplist[i].v_old = hplist[i].v;
			}
			for (int j = 1; j < hplist.Count; j++)
			{
				thp = hplist[j];
				if (pair != null)
				{
					THp pairHp = pair.hplist[j];
					Vector3 diff = thp.v - pairHp.v;
					// The result is squared distance divided by PairLength, then doubled,
					// evaluated left to right.
					thp.MST = (float)(diff.sqrMagnitude / thp.PairLength * 2.0);
				}
			}
			if (boDBL)
			{
				// Doubled strands average their neighbours' targets, so the neighbours'
				// SetUpDefTgt must run first in the same step.
				for (int k = 1; k < hplist.Count; k++)
				{
					thp = hplist[k];
					thp.vTGT = (pair.hplist[k].vTGT + pair2.hplist[k].vTGT + pair.hplist[k - 1].vTGT + pair2.hplist[k - 1].vTGT) * 0.25f;
				}
				hplist[0].vTGT = (pair.hplist[0].vTGT + pair2.hplist[0].vTGT) * 0.5f;
				hplist[0].v = hplist[0].vTGT;
				if (boInit)
				{
					for (int l = 0; l < hplist.Count; l++)
					{
						hplist[l].v = hplist[l].vTGT;
						hplist[l].v_old = hplist[l].vTGT;
						hplist[l].g = Vector3.zero;
					}
				}
				return;
			}
			Vector3 basePos = hplist[1].t.position;
			Quaternion rotation = root_oya.rotation;
			// Walks the chain forward. At a bone's first point (m % HairDiv == 1) its rest
			// rotation is added, and at its last point basePos moves to that bone's end. With
			// HairDiv 2, m=1 adds bone 1's rotation, m=2 moves the base, and m=3 adds bone 2's
			// rotation.
			for (int m = 1; m < hplist.Count; m++)
			{
				thp = hplist[m];
				if (m % HairDiv == 1)
				{
					rotation *= thp.defQ;
					if (boXREV)
					{
						// For mirrored strands each bone is also turned 180 degrees about y.
						rotation *= Quaternion.Euler(0f, 180f, 0f);
					}
				}
				Vector3 target = basePos + rotation * thp.defLclPos_child;
				if (m % HairDiv == 0)
				{
					basePos = target;
				}
				thp.vTGT = target;
			}
			hplist[0].vTGT = root.position;
			hplist[0].v = root.position;
			// Initial mode puts every point on its target with zero velocity, so the simulation
			// starts at rest.
			if (boInit)
			{
				for (int n = 0; n < hplist.Count; n++)
				{
					hplist[n].v = hplist[n].vTGT;
					hplist[n].v_old = hplist[n].vTGT;
					hplist[n].g = Vector3.zero;
				}
			}
		}

		public void Calc(TBodyHit bh)
		{
			if (hplist.Count < 2)
			{
				return;
			}
			// The first pass runs from tip to root. Each point gets SoftG*SoftPer plus its rest
			// link vector scaled by SoftTgtG and (1-SoftPer): SoftPer 1 is pure gravity and 0 is
			// pure pull toward the rest shape. Velocity is then damped by 1% and applied.
			for (int idx = hplist.Count - 1; idx >= 1; idx--)
			{
				thp = hplist[idx];
				float softPer = thp.SoftPer;
				Vector3 tgtForce = (thp.vTGT - hplist[idx - 1].vTGT) * thp.SoftTgtG;
				thp.g += SoftG * softPer + tgtForce * (1f - softPer);
				thp.g *= 0.99f;
				thp.v += thp.g;
			}
			// The second pass runs from root to tip. A point farther than len from its predecessor
			// is put at exactly len along the same direction, and 5% of that correction goes into
			// its velocity unless it touched the body last step. Body collision runs next.
			for (int i = 1; i < hplist.Count; i++)
			{
				thp = hplist[i];
				Vector3 diff = thp.v - hplist[i - 1].v;
				if (diff.sqrMagnitude > thp.lenxlen)
				{
					float dist = diff.magnitude;
					Vector3 clamped = hplist[i - 1].v + diff / dist * thp.len;
					if (!thp.Secchi)
					{
						thp.g += (clamped - thp.v) * 0.05f;
					}
					thp.v = clamped;
				}
				thp.Secchi = bh.SphereMove_hair2(ref thp.v, ref thp.g, thp.v_old);
				if (thp.v.y < HitHeightY)
				{
					thp.v.y = HitHeightY;
					// Points below the floor are lifted to it and lose 10% of their velocity.
					thp.g *= 0.9f;
				}
			}
		}

		public void Calc_skirt2(int i)
		{
			// Needs i >= 1 and a pair set. PairLength is refreshed here from the current targets.
			thp = hplist[i];
			hplist[i].PairLength = (hplist[i].vTGT - pair.hplist[i].vTGT).magnitude * 0.5f;
			float softPer = thp.SoftPer;
			Vector3 tgtForce = (thp.vTGT - hplist[i - 1].vTGT) * thp.SoftTgtG;
			thp.g += SoftG * softPer + tgtForce * (1f - softPer);
			// Integer division happens before the conversion: Count 9, i 2, HairDiv 2 gives 7 / 2
			// = 3. Points nearer the root get a larger share of the root's movement since the last
			// step.
			float tailFactor = (hplist.Count - i) / HairDiv;
			thp.g += (hplist[0].v - hplist[0].v_old) * 0.2f * tailFactor;
			thp.g *= 0.999f;
			thp.v += thp.g;
		}

		public void Calc_skirt_up(int i)
		{
			thp = hplist[i];
			Vector3 diff = thp.v - hplist[i - 1].v;
			if (diff.sqrMagnitude > thp.lenxlen)
			{
				float dist = diff.magnitude;
				Vector3 clamped = hplist[i - 1].v + diff / dist * thp.len;
				// Like Calc's length limit, but half the correction goes into velocity and
				// collision uses the BodyHit field with the skirt test.
				thp.g += (clamped - thp.v) * 0.5f;
				thp.v = clamped;
			}
			thp.Secchi = BodyHit.SphereMove_skrt(ref thp.v, ref thp.g);
		}

		public void Proc(TBodyHit bh)
		{
			if (hplist.Count < 2)
			{
				return;
			}
			// Doubled strands never move bones; only their points are simulated.
			if (boDBL)
			{
				return;
			}
			float scale = 1f;
			Transform bone = root;
			int segCount = hplist.Count / HairDiv;
			int seg = 0;
			while (seg < segCount && bone.childCount != 0)
			{
				Transform child = bone.GetChild(0);
				if (child == null)
				{
					break;
				}
				Quaternion rotation = default(Quaternion);
				Vector3 segVec = hplist[seg * HairDiv + HairDiv].v - hplist[seg * HairDiv].v;
				float magnitude = segVec.magnitude;
				if (magnitude != 0f)
				{
					// Dividing by the previous bone's scale makes up for scale inherited from the
					// parent. Example: a first ratio of 1.2 gives scale 1.2, and a second ratio of
					// 1.2 gives 1.2 / 1.2 = 1. The result is kept between 0.1 and 50.
					scale = magnitude / hplist[seg * HairDiv + HairDiv].SegLength / scale;
					if (scale <= 0f)
					{
						UnityEngine.Debug.LogError("scl<=0");
					}
					if (scale < 0.1f)
					{
						scale = 0.1f;
					}
					if (scale > 50f)
					{
						scale = 50f;
					}
					bone.localScale = new Vector3(scale, scale, scale);
					Vector3 upwards = hplist[seg * HairDiv + 1].vec_up;
					if (segVec != Vector3.zero)
					{
						rotation.SetLookRotation(segVec, upwards);
					}
					rotation *= Quaternion.Euler(0f, hplist[seg * HairDiv + 1].rotRev, 0f);
					Vector3 eulerAngles = root_oya.eulerAngles;
					if (pointCount > 1)
					{
						rotation *= Quaternion.Euler(eulerAngles.y, 0f, 0f);
					}
					bone.rotation = rotation;
					bone.localRotation = hplist[seg * HairDiv + 1].defQ;
					// The final turn is the smallest rotation that points the bone's direction to
					// its child along the simulated segment.
					Vector3 boneDir = child.position - bone.position;
					Vector3 targetDir = hplist[seg * HairDiv + HairDiv].v - hplist[seg * HairDiv].v;
					bone.rotation = Quaternion.FromToRotation(boneDir, targetDir) * bone.rotation;
					bone = child;
				}
				seg++;
			}
		}
	}
}
