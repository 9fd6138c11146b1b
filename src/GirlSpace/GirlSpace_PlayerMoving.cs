/*
 * Drives the flight each frame while the player is Flying. The path marker is pushed straight
 * forward, and the model chases a target offset from that marker by device tilt, turning toward
 * it. Speed ramps from 0.5 to 1 over the first seconds after Init.
 */
using UnityEngine;
using System.Collections;

namespace GirlSpace
{
	public class GirlSpace_PlayerMoving : MonoBehaviour, IMoving 
	{
        private bool isready = false;
        private IPlayer player;

		[SerializeField]
		private float _speedMoveHorizontal = 50f;
		
		[SerializeField]
		private float _rangeFly = 50f;

		private Transform _modelTrans;
		private Rigidbody _rig;
		private Vector3 _targetMove;

        /// <summary>
        /// Static sentinel where -2 means not yet calibrated. dir is clamped to unit length, so a
        /// captured dir.x lies in -1..1 and never equals the sentinel. Because it is static, the
        /// calibration survives across player instances.
        /// </summary>
        private static float DELTA_Y_OFFSET = -2f;
        public static float sensitivityMouse = 50f;

        private Vector3 dir;

		private float smoothX, smoothZ;

		private float _speedNow = 0.5f;
		public float speedNow
		{
			get {return _speedNow;}
		}
        public void Init(IPlayer _player)
		{
            player = _player;

			_modelTrans = player.modelTrans;
            _rig = GetComponent<Rigidbody>();

            if (_rig == null)
            {
                _rig = gameObject.AddComponent<Rigidbody>();
                _rig.useGravity = false;
				// The added body is kinematic and gravity-free, so only this script moves it.
				_rig.isKinematic = true;
			}

			isready = true;
			StartCoroutine (UpSpeed ());
		}

		private IEnumerator UpSpeed()
		{
			// Adds 0.1 per second (0.5, 0.6, …) and reaches about 1 after five seconds, then
			// stops.
			while (isready && _speedNow < 1f) {
				yield return new WaitForSeconds(1f);
				_speedNow += 0.1f;
			}

		}

		private void ModelControl()
		{
			if (!isready)
				return;

            dir = Vector3.zero;
            if (player.mode == ModePlay.VR)
            {
                dir.x = Input.acceleration.z;
            }
            else
            {
                dir.x = Input.acceleration.y;
            }
            dir.z = Input.acceleration.x;
            if (dir.sqrMagnitude > 1.0f)
                dir.Normalize();

            if (DELTA_Y_OFFSET == -2)
            {
                // On the first flying frame, records the resting tilt as neutral and snaps the
                // model to its target, so the flight starts level whatever the device angle.
                DELTA_Y_OFFSET = dir.x;
                _modelTrans.position = player.headDectedPathTrans.position + _rangeFly * (dir.z * player.headDectedPathTrans.right + (dir.x - DELTA_Y_OFFSET) * player.headDectedPathTrans.up) * 0.75f;
            }

			float speedHorizontal = 0f;
            switch (player.mode)
            {
                case ModePlay.Normal:

					// Example: with _rangeFly 50, lateral tilt 0.4 and no vertical change, 50 ×
					// 0.4 × 0.75 = 15 units to the marker's right. The VR branch adds a 1.25
					// factor, giving 18.75.
					_targetMove = player.headDectedPathTrans.position + _rangeFly * (dir.z * player.headDectedPathTrans.right
                            + (dir.x - DELTA_Y_OFFSET) * player.headDectedPathTrans.up) * 0.75f;

					// Speed equals the remaining distance, so MoveTowards covers roughly a
					// deltaTime fraction of the gap per frame. VR multiplies this by 5 to close
					// the gap faster.
					speedHorizontal = Vector3.Distance(_targetMove, _modelTrans.position); 

					smoothX = Mathf.LerpAngle(_modelTrans.eulerAngles.x, -(dir.x - DELTA_Y_OFFSET) * 30f, 2f * Time.deltaTime);
					smoothZ = Mathf.LerpAngle(_modelTrans.eulerAngles.z, -(dir.z) * 80f, 3f * Time.deltaTime);

					Vector3 _targetForwad = (_targetMove + _modelTrans.position + player.headDectedPathTrans.forward * 10) / 2;
					_modelTrans.forward = Vector3.Slerp(_modelTrans.forward, (_targetForwad - _rig.position).normalized, 5f * Time.deltaTime);
					
					_modelTrans.eulerAngles = new Vector3(smoothX, _modelTrans.eulerAngles.y, smoothZ);
                    break;
                case ModePlay.VR:
                    
					_targetMove = player.headDectedPathTrans.position + _rangeFly * (dir.z * player.headDectedPathTrans.right*1.25f
                            + (dir.x - DELTA_Y_OFFSET) * player.headDectedPathTrans.up) * 0.75f;

					speedHorizontal = Vector3.Distance(_targetMove, _modelTrans.position) * 5f; 

					smoothX = Mathf.LerpAngle(_modelTrans.eulerAngles.x, -(dir.x - DELTA_Y_OFFSET) * 30f, 10f * Time.deltaTime);
					smoothZ = Mathf.LerpAngle(_modelTrans.eulerAngles.z, -(dir.z) * 80f, 15f * Time.deltaTime);

					Vector3 _target = (_targetMove + _modelTrans.position + player.headDectedPathTrans.forward * 10) / 2;
					_modelTrans.forward = Vector3.Slerp(_modelTrans.forward, (_target - _rig.position).normalized, 15f * Time.deltaTime);
					_modelTrans.eulerAngles = new Vector3(smoothX, _modelTrans.eulerAngles.y, _modelTrans.eulerAngles.z);
                    break;

            }
			
			Debug.DrawLine(_modelTrans.position, _targetMove, Color.red);

			// The model only moves when the target lies ahead along the path direction, so a model
			// ahead of the marker waits instead of sliding back.
			bool isRunForward = Vector3.Dot (player.headDectedPathTrans.forward, (_targetMove - _modelTrans.position)) > 0;
            if(isRunForward)
				_modelTrans.position = Vector3.MoveTowards(_modelTrans.position, _targetMove, speedHorizontal * Time.smoothDeltaTime);

        }

        private void ControlHeadDetected()
        {
            // Moves speedNow units per Update along the marker's own forward, not scaled by frame
            // time.
            player.headDectedPathTrans.Translate(Vector3.forward * speedNow);
        }

        private void Update()
        {
			if (!(isready && player.statePlayer == StatePlayer.Flying))
                return;

            ControlHeadDetected();
            ModelControl(); 
        }
    }
}
