/*
 * Holds the data for one collision sphere, filled and updated by TBodyHit: the bone and offset it
 * hangs from, its radius and squared radius, world centre now and last frame, side and region
 * codes, and an optional marker transform.
 */
using UnityEngine;
namespace Hair_Clothes
{
    public class THitSphere
    {
        public int SKRT;
        public int RL;
        public Vector3 wv;
        public Vector3 wv_old;
        public float len;
        public float len_;
        public float lenxlen;
        public float lenxlen_;
        public Transform t;
        public int type;
        public Vector3 vs;
        public string name;
        public string pname;
        public Transform tPtr;
    }

}
