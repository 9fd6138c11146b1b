/*
 * Exposes a maid body's bones, found by name, and its blendshape weights by name. SetInitParam
 * takes starting parameters as JSON, and eventChangeParamBody passes a parameter with a float.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

namespace Waifu{
    /// <summary>
    /// tham số body của maid
    /// </summary>
	public interface IBodyParamMaid {
		Transform[] listBone {
			get;
		}
		Transform FindTrans(string _name);
		Dictionary<string,float> paraBlendShape {
			get;
		}
		TwoParamMethod<EnumParaBlendbody,float> eventChangeParamBody {
			get;
			set;
		}
		void SetInitParam(JSONClass paramSet);
	}
}
