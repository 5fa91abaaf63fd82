/*
 * Plays audioClip through SoundController.sc each time this object becomes enabled.
 */
using UnityEngine;

public class PlaySoundOnEnable : MonoBehaviour {

	public AudioClip audioClip;



	void OnEnable()
	{
		if (audioClip != null) 
		{
			SoundController.sc.PlaySound (audioClip);
		}
	}
}
