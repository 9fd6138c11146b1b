/*
 * Declares the morph contract, current blend values plus a Blend step over MorphData entries, and
 * Morph, which implements it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Waifu{
	internal interface IMorph{
		float[] valueNow {
			get ;
			set ;
		}
		void Blend(List<MorphData> listBlend);
	}

	public class Morph : IMorph{
		public Morph(){}

		public float[] valueNow {
			get ;
			set ;
		}
		public void Blend(List<MorphData> _listBlend){
        }
		
	}
}
