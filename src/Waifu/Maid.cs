/*
 * The maid on stage: Start builds her parts (user data, body params, hit bodies, expressions,
 * animation, outfit items, loader) and puts a HeadLookController on her head.
 */
using Hair_Clothes;
using SimpleJSON;
using UnityEngine;

namespace Waifu
{
	public class Maid : MonoBehaviour, IMaid
	{
		public static Maid mainMaid;

		public string _name;

		public GameObject gameObjectMaid
		{
			get
			{
				return base.gameObject;
			}
		}

		public IMaidUserDefine userdefine { get; set; }

		public IBodyParamMaid bodymaid { get; set; }

		public IItemMaidManager itemManager { get; set; }

		public IMaidBehaviour maidCamXuc { get; set; }

		public IAnimationControl animationControl { get; set; }

		public TBodyHit tBodyHitHair { get; set; }

		public TBodyHit tBodyHitClothes { get; set; }

		public IMaid_Load_Hide_Destroy showHideLoadManager { get; set; }

		private void Awake()
		{
			// The first Maid to wake becomes mainMaid; later ones leave it in place.
			if (Maid.mainMaid == null)
			{
				Maid.mainMaid = this;
			}
		}

		private void Start()
		{
			this.Init();
		}

		public void Init()
		{
			this.userdefine = new MaidUserDefine(this._name);
			JSONClass define = this.userdefine.data;
			// The body001 mesh carries both the body blendshapes and the expression weights that
			// MaidBehaviour drives.
			SkinnedMeshRenderer skin = base.transform.FindChild("body001").GetComponent<SkinnedMeshRenderer>();
			this.bodymaid = new BodyParamMaid(base.transform, skin);
			this.bodymaid.SetInitParam(define["body_param"].AsObject);
			// FindTrans only works after BodyParamMaid has collected the bones, so the hit checks
			// come after it; both take Bip01 as their root bone.
			Transform bip = this.bodymaid.FindTrans("Bip01");
			this.tBodyHitHair = base.gameObject.AddComponent<TBodyHit>();
			this.tBodyHitHair.Init(define["hitcheck_hair"].Value, bip, true);
			this.tBodyHitClothes = base.gameObject.AddComponent<TBodyHit>();
			this.tBodyHitClothes.Init(define["hitcheck_clothes"].Value, bip, false);
			this.maidCamXuc = new MaidBehaviour(define["morph"]);
			this.maidCamXuc.Init(skin);
			// pose_count sets the wrap range for PlayNext and PlayBack.
			this.animationControl = new AnimationControl(define["pose_count"].AsInt);
			this.animationControl.Init(base.GetComponent<Animator>());
			this.itemManager = new ItemMaidManager(this);
			// The item manager is built before the load-hide-destroy helper receives it, and it is
			// initialised with the user data only after that.
			this.showHideLoadManager = new Maid_Load_Hide_Destroy();
			this.showHideLoadManager.Init(this, this.itemManager);
			this.itemManager.Init(this.userdefine);
			// Added last, on the head bone; it turns the head only while HeadLookController.active
			// is set.
			this.bodymaid.FindTrans("Bip01 Head").gameObject.AddComponent<HeadLookController>();
		}
	}
}
