/*
 * Runs one GirlSpace round. Start loads the main maid from her pack; once she is loaded she
 * becomes the player, every spawner in _clones is prepared, the player is set flying, the spawners
 * are switched on and the start sound plays. While enabled it listens to GirlSpace_Player.OnDead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Manager;

namespace GirlSpace
{
	public class GirlSpace_StartGame : MonoBehaviour
	{
		[SerializeField]
		private List<GirlSpace_CloneBase> _clones;

		private GirlSpace_Player _player;

		void OnEnable()
		{
			GirlSpace_Player.OnDead += OnPlayerDead;
		}

		void OnDisable()
		{
			GirlSpace_Player.OnDead -= OnPlayerDead;
		}

		void Start()
		{
			string nameMaid = PathGame.NAME_MAIN_MAID;
			AssetBundleManager.manager.LoadItemWithName<GameObject>(nameMaid, nameMaid + ".pk", string.Empty, OnLoadMaid);
		}

		private void OnLoadMaid(bool isOK, GameObject data)
		{
			if (!isOK)
				return;
			GameObject go = Instantiate(data);
			_player = go.AddComponent<GirlSpace_Player>();
			_player.Init(PathGame.NAME_MAIN_MAID);
			// Spawners are prepared before the player flies and before StartClone is set on any of
			// them.
			foreach (GirlSpace_CloneBase clone in _clones)
				clone.StartCloneObject();

			_player.statePlayer = StatePlayer.Flying;
			foreach (GirlSpace_CloneBase clone in _clones)
				clone.StartClone = true;
			GirlSpace_SoundManager.PlaySound((int)ESoundMainScene.Start_Game);
		}

		private void OnPlayerDead(int countDead)
		{
			// The first death revives the player after three seconds. Any other count plays the
			// end sound and loads MainScene.
			if (countDead == 1) {
				StartCoroutine(Relife());
			} else {
				GirlSpace_SoundManager.PlaySound((int)ESoundMainScene.End_Game);
				ManagerGame.manager.LoadLevel("MainScene");
			}
		}

		private IEnumerator Relife()
		{
			yield return new WaitForSeconds(3f);
			_player.statePlayer = StatePlayer.Flying;
		}
	}
}
