/*
 * Static tuning values. TBodyHit's hair check reads TestVal to scale damping and TestVal2 to widen
 * reach.
 */
using UnityEngine;

namespace Hair_Clothes
{
    public class _TS : MonoBehaviour
    {
        public static float TestVal = 0.25f;
        public static float TestVal2 = 0.220f;
        public static float TestVal3 = 0.99f;
    }



}
