/*
 * An outfit piece worn by a maid. Init connects any TBoneHair inside it to the maid's hair or
 * clothes body hit, caches its renderers, and reads the blend shape names of its first skinned
 * mesh. For each body parameter whose enum name matches one of those shapes, it copies the body's
 * current value and then subscribes to the body's change event so the values stay in step.
 * DestroyItem unsubscribes before destroying the object.
 */
using System;
using System.Collections.Generic;
using Manager;
using SimpleJSON;
using UnityEngine;

namespace Waifu
{
	public class ItemMaid : MonoBehaviour, IItemMaid
	{
		/// <summary>
		/// Added to every synced weight, so a body value of 30 is written as 40 with the default of
		/// 10.
		/// </summary>
		[SerializeField]
		private int _extent = 10;

		[SerializeField]
		private TypeOutfit _typeOutfit;

		/// <summary>
		/// Name and index of the last matched shape, letting a repeated parameter skip the name
		/// search.
		/// </summary>
		private string _lastParamBlenShapeChange;

		private SkinnedMeshRenderer _skinFirst;

		private string[] _nameBlendShape = new string[0];

		private int _lastIndexparamChange = -1;

		private Renderer[] render;

		public GameObject gameObjectItem
		{
			get
			{
				return base.gameObject;
			}
		}

		/// <summary>
		/// Searched again on every access; it is not cached.
		/// </summary>
		public SkinnedMeshRenderer skinMeshRender
		{
			get
			{
				return base.GetComponentInChildren<SkinnedMeshRenderer>();
			}
		}

		public TypeOutfit typeOutfit
		{
			get
			{
				return this._typeOutfit;
			}
		}

		public string nameOutfit
		{
			get
			{
				return base.name;
			}
		}

		public void DestroyItem(IMaid maid)
		{
			maid.bodymaid.eventChangeParamBody -= new TwoParamMethod<EnumParaBlendbody, float>(this.SynsParamBody);
			UnityEngine.Object.DestroyImmediate(base.gameObject);
		}

		public void HideShowItem(IMaid maid, bool isShow = true)
		{
			if (this.render != null)
			{
				for (int i = 0; i < this.render.Length; i++)
				{
					this.render[i].enabled = isShow;
				}
			}
		}

		/// <summary>
		/// Without a skinned mesh, _nameBlendShape keeps its previous contents, which start out
		/// empty.
		/// </summary>
		public virtual void SetCorectParaBlendShape()
		{
			this._skinFirst = base.GetComponentInChildren<SkinnedMeshRenderer>();
			if (this._skinFirst != null)
			{
				Mesh sharedMesh = this._skinFirst.sharedMesh;
				this._nameBlendShape = new string[sharedMesh.blendShapeCount];
				for (int i = 0; i < sharedMesh.blendShapeCount; i++)
				{
					this._nameBlendShape[i] = sharedMesh.GetBlendShapeName(i);
				}
			}
		}

		private void SynsParamBody(EnumParaBlendbody _type, float _param)
		{
			// A cache hit writes the weight directly. Otherwise the names are searched linearly,
			// the match is cached, and the recursive call then takes the cache path once. A name
			// that matches no shape does nothing.
			if (_type.ToString() == this._lastParamBlenShapeChange)
			{
				this._skinFirst.SetBlendShapeWeight(this._lastIndexparamChange, _param + this._extent);
			}
			else
			{
				for (int i = 0; i < this._nameBlendShape.Length; i++)
				{
					if (_type.ToString() == this._nameBlendShape[i])
					{
						this._lastIndexparamChange = i;
						this._lastParamBlenShapeChange = this._nameBlendShape[i];
						this.SynsParamBody(_type, _param);
						break;
					}
				}
			}
		}

		public virtual void Init(IItemMaidManager manager)
		{
			Hair_Clothes.TBoneHair boneHair = base.transform.GetComponentInChildren<Hair_Clothes.TBoneHair>();
			if (boneHair != null)
			{
				// _isHair chooses which of the maid's two body-hit sets the bone chains collide
				// with.
				if (boneHair._isHair)
				{
					boneHair.Init(manager.maid.tBodyHitHair);
				}
				else
				{
					boneHair.Init(manager.maid.tBodyHitClothes);
				}
			}
			this.render = base.transform.GetComponentsInChildren<Renderer>();
			this.SetCorectParaBlendShape();
			if (manager.maid != null)
			{
				Dictionary<string, float> paraBlendShape = manager.maid.bodymaid.paraBlendShape;
				bool synced = false;
				foreach (EnumParaBlendbody enumParaBlendbody in Enum.GetValues(typeof(EnumParaBlendbody)))
				{
					for (int j = 0; j < this._nameBlendShape.Length; j++)
					{
						if (this._nameBlendShape[j] == enumParaBlendbody.ToString())
						{
							// paraBlendShape must contain an entry for every matched name, since
							// the dictionary indexer throws on a missing key.
							this.SynsParamBody(enumParaBlendbody, paraBlendShape[this._nameBlendShape[j]]);
							synced = true;
						}
					}
				}
				// Subscribes only when at least one shape matched, so items without matching
				// shapes get no event calls.
				if (synced)
				{
					manager.maid.bodymaid.eventChangeParamBody += new TwoParamMethod<EnumParaBlendbody, float>(this.SynsParamBody);
				}
			}
			else
			{
				Debug.LogError("Object is Null " + this.name);
			}
		}
	}
}
