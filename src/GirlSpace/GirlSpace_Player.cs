/*
 * Registers the scene's player as the static mainPlayer and creates the "Run" path marker that the
 * camera follows and movement pushes forward. It attaches the moving and behaviour components and
 * turns state changes into the static StartGame and OnDead events.
 */
using UnityEngine;

namespace GirlSpace
{
	public class GirlSpace_Player : MonoBehaviour, IPlayer
	{
		public static ModePlay modePlay = ModePlay.VR;
		private static IPlayer _mainPlayer;
		public static IPlayer mainPlayer
		{
			get {return _mainPlayer;}
		}
		private Transform _modelTrans;
		public Transform modelTrans {get {return _modelTrans;} }

		private Transform _headDectedPathTrans;
		public Transform headDectedPathTrans {get {return _headDectedPathTrans;} }

		private ModePlay _mode;
		public ModePlay mode
		{
			get { return _mode;}
			set { _mode = value;}
		}
		
		private StatePlayer _statePlayer; 
		public StatePlayer statePlayer
		{
			get {return _statePlayer;}
			set { 
				_statePlayer = value;
				// Init sets Ready before the behaviour exists, which is why this null check is
				// needed.
				if (behaviour != null)
					behaviour.setStatePlayer = value;
					
				switch(value)
				{
					case StatePlayer.Flying:
						if (StartGame != null)
							StartGame();
						break;
					case StatePlayer.Dead_1:
						if (OnDead != null)
							OnDead(1);
						break;
					case StatePlayer.Dead_2:
						if (OnDead != null)
							OnDead(2);
						break;

				}
			}
		}
		public string namePlayer { get;set; }


		public static VoidMethod StartGame {get;set;}
		public static OneParamMethod<int> OnDead {get;set;}

		private GirlSpace_PlayerBehavious _behaviour;
		public GirlSpace_PlayerBehavious behaviour {get {return _behaviour;} }
	

		
		public void Init(string namePlayer)
		{
			_mainPlayer = this;
			// modePlay is the static choice made in the lobby; it is copied once here, so toggling
			// it later does not affect this player.
			mode = modePlay;
			statePlayer = StatePlayer.Ready;


            _modelTrans = transform;
			_headDectedPathTrans = new GameObject ("Run").transform;
			// Camera.main must carry a CameraCharacter; otherwise this line throws before the
			// marker is placed and the other components are added.
			Camera.main.GetComponent<GamePlay.CameraCharacter>()._lookAtTarget = _headDectedPathTrans;
			_headDectedPathTrans.transform.position = transform.position;

			IMoving iMoving = gameObject.AddComponent<GirlSpace_PlayerMoving>();
			iMoving.Init(this);

			_behaviour = gameObject.AddComponent<GirlSpace_PlayerBehavious>();
			_behaviour.Init(this);
		}
	}
}
