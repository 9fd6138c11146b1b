/*
 * Plays clips by index through one shared AudioSource at half volume. The last instance to run
 * Awake becomes the static manager used by every method, the instance ones included.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GirlSpace
{
	public class GirlSpace_SoundManager : MonoBehaviour 
	{
		[SerializeField]
		private List<AudioClip> clipsAudio;
		
		private AudioSource audioSources;

		
		private static GirlSpace_SoundManager manager;

		void Awake()
		{
			manager = this;

	        audioSources = gameObject.AddComponent<AudioSource>();
	        audioSources.playOnAwake = false;
	        audioSources.volume = 0.5f;
	    }

	    private static bool isOK(int id)
	    {
	        // Rejects a missing manager, list or clip, and any id at or beyond the list length.
	        // PlayOneShot lets sounds overlap.
	        if (manager != null &&
			    manager.clipsAudio != null 
			    && manager.clipsAudio.Count > id
			    && manager.clipsAudio[id] != null)
	            return true;
	        return false;
	    }

		public void PlayButton() {
			if (isOK((int)ESoundMainScene.Button)) {
				manager.audioSources.PlayOneShot(manager.clipsAudio[(int)ESoundMainScene.Button]);
			}
		}
		
		public void PlaySoundNoStatic(int id)
		{
			if (isOK(id)) {
				manager.audioSources.PlayOneShot(manager.clipsAudio[id]);
			}
		}

		public static void PlaySound(int id)
		{
			if (isOK(id)) {
				manager.audioSources.PlayOneShot(manager.clipsAudio[id]);
			}
		}
	}
}
