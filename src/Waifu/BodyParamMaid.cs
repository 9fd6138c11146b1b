/*
 * A maid's bones and body blendshape parameters; SetInitParam writes them to body001 and tells
 * the items through eventChangeParamBody.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

namespace Waifu
{
	public class BodyParamMaid : IBodyParamMaid
	{
		/// <summary>
		/// Collects every Transform under root, root included, and starts each EnumParaBlendbody
		/// name at weight 0. This gives paraBlendShape a key for every value before SetInitParam
		/// runs.
		/// </summary>
		public BodyParamMaid(Transform root, SkinnedMeshRenderer skin)
		{
			this._skin = skin;
			this.listBone = root.GetComponentsInChildren<Transform>();
			this.paraBlendShape = new Dictionary<string, float>();
			foreach (EnumParaBlendbody type in Enum.GetValues(typeof(EnumParaBlendbody)))
			{
				this.paraBlendShape[type.ToString()] = 0f;
			}
		}

		public Transform[] listBone { get; private set; }

		public Dictionary<string, float> paraBlendShape { get; private set; }

		public TwoParamMethod<EnumParaBlendbody, float> eventChangeParamBody { get; set; }

		/// <summary>
		/// Searches linearly by name and returns the first match in hierarchy order, or null when
		/// no bone has that name.
		/// </summary>
		public Transform FindTrans(string _name)
		{
			for (int i = 0; i < this.listBone.Length; i++)
			{
				if (this.listBone[i].name == _name)
				{
					return this.listBone[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Only keys present in paramSet change. Each one sets the body mesh's blendshape of the
		/// same name, records the value and, when a listener is set, reports it. Absent keys keep
		/// their earlier weight.
		/// </summary>
		public void SetInitParam(JSONClass paramSet)
		{
			foreach (EnumParaBlendbody type in Enum.GetValues(typeof(EnumParaBlendbody)))
			{
				string key = type.ToString();
				if (paramSet[key] != null)
				{
					float value = paramSet[key].AsFloat;
					this._skin.SetBlendShapeWeight(this._skin.sharedMesh.GetBlendShapeIndex(key), value);
					this.paraBlendShape[key] = value;
					if (this.eventChangeParamBody != null)
					{
						this.eventChangeParamBody(type, value);
					}
				}
			}
		}

		private SkinnedMeshRenderer _skin;
	}
}
