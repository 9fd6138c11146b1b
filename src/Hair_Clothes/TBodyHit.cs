/*
 * Builds and queries collision spheres attached to a character's bones, which push hair and skirt
 * simulation points out of the body. Spheres are authored in the scene and written to a binary
 * hitcheck file by SetSphere and MakeList. At runtime, Init reads them from a Resources TextAsset
 * and creates a marker transform for each one. PreUpdate must run each frame before SphereCheck,
 * SphereMove_skrt or SphereMove_hair2, since those compare points against the world centres it
 * refreshes. MST and MST_v hold the results of the last skirt move.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace Hair_Clothes
{
    public class TBodyHit : MonoBehaviour, ITBodyHit
    {
        public float RotOffset;
        public List<THitSphere> spherelist;
        [SerializeField]
        private Transform tRoot;

        [HideInInspector]
        public float MST;
        [HideInInspector]
        public Vector3 MST_v;

        /// <summary>
        /// This flag keeps PreUpdate idle until Init has run. Init sets it even if loading stopped
        /// at a bad header, leaving the list empty.
        /// </summary>
        private bool _isReady;
        #region StartInit
        public void Init(string _fileNameHitCheck, Transform masterBone, bool _isHair)
        {
            spherelist = new List<THitSphere>();
            tRoot = masterBone;
            LoadSphereFromFile(masterBone, _fileNameHitCheck);
            RotOffset = 90.0f;
            _isReady = true;
        }

        [ContextMenu("Save")]
        public void Save()
        {
            SetSphere(tRoot, "save.hitcheck");
        }

        public void SetSphere(Transform t, string SaveName)
        {
            tRoot = t;
            // MakeList appends to the existing spherelist and does not clear it, so any entries
            // already in the list are written too.
            MakeList(t, "ROOT", t);
            Debug.Log("BodyHit=" + spherelist.Count);

            // The path is relative to the working directory. The folder is created if it is
            // missing.
            string path = "G_Assets/_DAT/hitcheck";

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            BinaryWriter b = new BinaryWriter(File.Create(path + "/" + SaveName + ".hitcheck"));

            int cnt = spherelist.Count;

            // The record layout is a header string and a count, then per sphere: type, len,
            // lenxlen, name, parent name, local x/y/z, SKRT and RL. LoadSphereFromFile reads the
            // same order, so both methods must change together.
            b.Write("HitCheck");
            b.Write(cnt);

            for (int i = 0; i < cnt; i++)
            {
                b.Write(spherelist[i].type);

                b.Write(spherelist[i].len);
                spherelist[i].len_ = spherelist[i].len;

                b.Write(spherelist[i].lenxlen);
                spherelist[i].lenxlen_ = spherelist[i].lenxlen;

                b.Write(spherelist[i].t.name);
                // The parent's name is stored because loading uses it to find the bone the sphere
                // hangs from.
                b.Write(spherelist[i].t.parent.name);

                b.Write(spherelist[i].t.localPosition.x);
                b.Write(spherelist[i].t.localPosition.y);
                b.Write(spherelist[i].t.localPosition.z);


                b.Write(spherelist[i].SKRT);
                b.Write(spherelist[i].RL);
            }

            b.Close();
        }
        public void LoadSphereFromFile(Transform t, string FileName)
        {
            tRoot = t;
            // Reads from Resources under HitCheck/, not from the folder SetSphere writes to. The
            // asset must exist there.
            byte[] b = Resources.Load<TextAsset>("HitCheck/" + FileName).bytes;


            MemoryStream mm = new MemoryStream(b);
            BinaryReader br = new BinaryReader(mm);

            string str = br.ReadString();
            if (str != "HitCheck")
            {
                br.Close();
                Debug.LogError("HitCheck header error!"); return;
            }
            int cnt = br.ReadInt32();
            for (int i = 0; i < cnt; i++)
            {
                THitSphere ts = new THitSphere();
                ts.type = br.ReadInt32();

                ts.len = br.ReadSingle();

                ts.lenxlen = br.ReadSingle();
                // The stored square is still read to keep the stream aligned, then replaced by len
                // * len.
                ts.lenxlen = ts.len * ts.len;

                ts.lenxlen_ = ts.lenxlen;
                ts.len_ = ts.len;
                ts.name = br.ReadString();
                ts.pname = br.ReadString();



                // Only the x component of the saved offset is scaled by 5. The resulting vs is the
                // marker's local position under the bone.
                ts.vs.x = br.ReadSingle() * 5;
                ts.vs.y = br.ReadSingle();
                ts.vs.z = br.ReadSingle();

                ts.SKRT = br.ReadInt32();
                ts.RL = br.ReadInt32();

                ts.t = SearchObj(ts.pname, tRoot);
                // A missing bone is only logged. The sphere is still added, and its marker then
                // gets no parent.
                if (ts.t == null) Debug.LogError("Hit sphere t=null " + ts.pname);
                spherelist.Add(ts);

                GameObject marker = new GameObject();
                // The marker scale is set before parenting. For example, len 0.1 with num2 0.2
                // gives 0.5. PreUpdate later takes the marker's localScale.x as the live radius.
                marker.transform.localScale = new Vector3(ts.len / num2, ts.len / num2, ts.len / num2);
                marker.transform.parent = ts.t;
                marker.transform.localPosition = ts.vs;


                if (ts.RL != 0)
                {
                    marker.name = "SphereHIT_L";
                }
                else
                {
                    marker.name = "SphereHIT_R";
                }
                // Linking the marker makes PreUpdate use the marker's position and scale instead
                // of t.TransformPoint(vs).
                ts.tPtr = marker.transform;
            }
            br.Close();
        }
        #endregion

        Transform SearchObj(string name, Transform t)
        {
            // A depth-first search that returns the first match. Any subtree whose root name
            // contains "_IA_" is skipped entirely.
            if (t.name.Contains("_IA_"))
            {
                return null;
            }

            if (t.name == name)
            {
                return t;
            }

            foreach (Transform it in t)
            {
                Transform a = SearchObj(name, it);
                if (a != null)
                {
                    return a;
                }
            }
            return null;
        }

        /// <summary>
        /// Counts every match in the subtree, skipping "_IA_" subtrees. Recursive calls start at 0
        /// and add their totals to this level's count.
        /// </summary>
        int SearchCountObj(string name, Transform t, int cnt = 0)
        {
            if (t.name.Contains("_IA_"))
            {
                return 0;
            }

            if (t.name == name)
            {
                cnt++;
            }

            foreach (Transform it in t)
            {
                cnt += SearchCountObj(name, it);
            }
            return cnt;
        }


        #region TAttachEffect
        /// <summary>
        /// Recursively turns each transform whose name contains "Sphere" or "_SKRT_" into a sphere
        /// whose radius is half its x scale. The type becomes 1 when the parent is "Bip01 Head",
        /// and RL starts at 1.
        /// </summary>
        void MakeList(Transform t, string oyax, Transform root)
        {
            if (t.name.Contains("Sphere") || t.name.Contains("_SKRT_"))
            {
                string parentName = t.parent.name;

                THitSphere ts = new THitSphere();
                ts.t = t;
                ts.len = t.localScale.x * 0.5f;
                ts.lenxlen = ts.len * ts.len;

                ts.SKRT = 0;
                // The checks run in order and later ones win, so a name holding both "_2_" and
                // "_MUNE_" ends with SKRT 99.
                if (t.name.Contains("_1_")) ts.SKRT = 1;
                if (t.name.Contains("_2_")) ts.SKRT = 2;
                if (t.name.Contains("_3_")) ts.SKRT = 3;

                if (t.name.Contains("_MUNE_")) ts.SKRT = 99;
                if (t.name.Contains("_UDE_")) ts.SKRT = 98;
                if (t.name.Contains("_HARA_")) ts.SKRT = 97;
                if (t.name.Contains("_MOMO_")) ts.SKRT = 96;

                ts.RL = 1;
                ts.type = 0;

                if (t.parent.name == "Bip01 Head") ts.type = 1;


                spherelist.Add(ts);

                Transform pa = null;

                // Right-side spheres get a mirrored copy. With "_R_" in its own name, the copy
                // stays under the same parent. Otherwise every 'R' in the parent name is swapped
                // for 'L' to find the mirror bone, so "Bip01 R Thigh" becomes "Bip01 L Thigh".
                if (parentName.Contains("R") || t.name.Contains("_R_"))
                {
                    if (t.name.Contains("_R_"))
                    {
                        pa = t.parent;
                    }
                    else
                    {
                        string nn = string.Empty;
                        int tlen = parentName.Length;
                        for (int i = 0; i < tlen; i++)
                        {
                            char c = parentName[i];
                            if (c == 'R')
                                c = 'L';
                            nn += c.ToString();
                        }

                        pa = SearchObj(nn, tRoot);
                    }

                    if (pa != null)
                    {
                        Transform destT = (Instantiate(t) as Transform);
                        if (destT.name.Contains("_R_"))
                            destT.name = "hit_copy";
                        THitSphere ts2 = new THitSphere();
                        ts2.t = destT;
                        ts2.SKRT = ts.SKRT;

                        // The original is marked -1 once a mirror exists. The copy keeps RL at its
                        // default of 0.
                        ts.RL = -1;
                        // The copy is mirrored across the root's world x, keeping y and z. For
                        // example, root x 0 and sphere x 0.3 give -0.3. The world position is set
                        // before parenting.
                        destT.position = new Vector3(root.position.x * 2 - t.position.x, t.position.y, t.position.z);
                        destT.parent = pa;

                        ts2.len = destT.localScale.x * 0.5f;
                        ts2.lenxlen = ts.len * ts.len;
                        ts2.type = 0;

                        spherelist.Add(ts2);
                    }
                }


            }

            // Iterates over a snapshot of the children, so copies parented during the walk don't
            // change this loop.
            foreach (Transform it in new List<Transform>(t))
            {
                MakeList(it, t.name, root);
            }
        }
        #endregion

        /// <summary>
        /// Saves last frame's centre in wv_old, which the hair check uses, then recomputes it.
        /// Spheres with a marker take the marker's world position and localScale.x as the radius,
        /// and the marker's rotation is reset to identity.
        /// </summary>
        public void PreUpdate()
        {
            if (!_isReady)
                return;
            foreach (THitSphere ptr in spherelist)
            {
                ptr.wv_old = ptr.wv;

                Vector3 v = ptr.t.TransformPoint(ptr.vs);
                ptr.wv = v;
                if (ptr.tPtr != null)
                {
                    ptr.len = ptr.tPtr.localScale.x;
                    ptr.lenxlen = ptr.len * ptr.len;
                    ptr.tPtr.rotation = Quaternion.identity;
                    ptr.wv = ptr.tPtr.position;
                }

            }
        }

        /// <summary>
        /// Returns true if the point is strictly inside any sphere. Comparing squared distances
        /// avoids a square root, and an empty list returns false.
        /// </summary>
        public bool SphereCheck(Vector3 v)
        {
            foreach (THitSphere ptr in spherelist)
            {
                if ((v - ptr.wv).sqrMagnitude < ptr.lenxlen)
                {
                    return true;
                }
            }
            return false;
        }

        private bool _hit = false;
        private float _overlap;
        [SerializeField]
        private float num2 = 0.2f;

        private Vector3 _pushSkirt = Vector3.zero;
        private Vector3 _pushHair = Vector3.zero;
        private Vector3 _moveHair = Vector3.zero;

        /// <summary>
        /// Each sphere within reach = 1.99 * len adds depth = 1 - dist/reach, which is 0 at the
        /// edge and near 1 at the centre. The summed depth damps g, capped at 0.8, so at least 20%
        /// of g is kept. Only total overlap beyond 0.5 moves v. Example: len 0.1 gives reach 0.199,
        /// and a point at 0.0995 gives depth 0.5, so g is halved and v stays put.
        /// </summary>
        public bool SphereMove_skrt(ref Vector3 v, ref Vector3 g)
        {
            _pushSkirt = Vector3.zero;
            _hit = false;
            _overlap = 0.0f;

            float damping = 0.0f;
            foreach (THitSphere ts in spherelist)
            {
                Vector3 pv = v - ts.wv;

                float reach = ts.len * 1.99f;
                if (pv.sqrMagnitude < (reach * reach))
                {
                    float dist = pv.magnitude;
                    Vector3 normal = pv / dist;
                    float depth = 1.0f - (dist / reach);

                    damping += depth;
                    _overlap += depth;
                    _pushSkirt += (normal * ts.len) * depth;
                    _hit = true;
                }
            }

            // MST keeps the total overlap. MST_v keeps the displacement applied to v, or zero when
            // nothing was pushed.
            MST = _overlap;

            if (damping > 0.8f)
            {
                damping = 0.8f;
            }

            g = g * (1.0f - damping);

            if (_overlap > 0.5f)
            {
                float mst2 = _overlap - 0.5f;
                MST_v = _pushSkirt * mst2;
                v = v + MST_v;
            }
            else
            {
                MST_v = Vector3.zero;
            }
            return _hit;
        }

        /// <summary>
        /// Works like SphereMove_skrt but with tunable reach and damping. It also accumulates each
        /// touching sphere's movement since the last PreUpdate, weighted by depth.
        /// </summary>
        public bool SphereMove_hair2(ref Vector3 v, ref Vector3 g, Vector3 v_old)
        {
            _pushHair = Vector3.zero;
            _moveHair = Vector3.zero;
            _hit = false;
            _overlap = 0.0f;

            float damping = 0.0f;
            foreach (THitSphere ts in spherelist)
            {
                Vector3 pv = v - ts.wv;

                // With TestVal2 at 0.22, reach is 1.44 times the radius.
                float reach = ts.len * (1.0f + (_TS.TestVal2 * 2.0f));
                if (pv.sqrMagnitude < (reach * reach))
                {
                    float dist = pv.magnitude;
                    pv = pv / dist;

                    float depth = 1.0f - (dist / reach);

                    damping += depth;
                    _overlap += depth;
                    _pushHair += (pv * ts.len) * depth;


                    Vector3 a = ts.wv - ts.wv_old;
                    _moveHair += a * depth;


                    _hit = true;
                }
            }


            // With TestVal at 0.25, a depth sum of 2 damps g by 0.5, and a sum of 3.2 or more hits
            // the 0.8 cap.
            float dampingHair = damping * _TS.TestVal;
            if (dampingHair > 0.8f)
            {
                dampingHair = 0.8f;
            }

            g = g * (1.0f - dampingHair);

            if (_overlap > 0.5f)
            {
                float mst2 = _overlap - 0.5f;
                v = v + _pushHair * mst2;
            }
            return _hit;
        }
    }

}
