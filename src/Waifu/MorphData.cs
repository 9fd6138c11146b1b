/*
 * Holds one morph blendshape entry, a name with its float values, and lists the blend names that
 * can be morphed. A list of these entries is what IMorph.Blend takes.
 */
using UnityEngine;
namespace Waifu
{
    /// <summary>
    /// dữ liệu cho việc thay đổi giá trị cho morph blendshape
    /// </summary>
    public class MorphData
    {

        public MorphData ()
		{
		}
		public string name {
			get ;
			set ;
		}
		public float[] value {
			get;
			set ;
		}
        public enum TypeCanMorphBlend
        {
            hohol,
            hoho,
            hohos,
            tear3,
            tear2,//nước mắt 2
            tear1,//nước mắt 1
            holo2,
            namida, //nước mắt theo json
            yodere, // nước mắt
            shock // những bé ngất ngây
        }
    }
}
