using UnityEngine;

/// <summary>
/// Drives the replay recorder: starts and stops the recording, takes its thumbnail and hands the
/// run's highest multiplier, score and level to the recording's metadata, and shares the last
/// recording.
/// </summary>
public class EveryPlay_CustomController : MonoBehaviour {

	public static EveryPlay_CustomController epcc;

	public bool everyPlayIsSupported;

	void Awake () {
		epcc = this;
		everyPlayIsSupported = Everyplay.IsSupported ();
	}

	public void Start_EveryPlay_Recording () {
		Everyplay.StartRecording ();
	}

	public void Stop_EveryPlay_Recording () {
		Everyplay.StopRecording ();
	}

	public void Share_EveryPlay_Replay () {
		Everyplay.ShowSharingModal ();
	}

	public void TakeThumbnail_EveryPlay (float delay_) {
		Invoke ("TakeThumbnail", delay_);
	}

	void TakeThumbnail () {
		Everyplay.TakeThumbnail ();
	}

	public void UpdateHighestMult (int mult_) {
		Everyplay.SetMetadata ("highest_multiplier", mult_);
	}

	public void Update_EveryPlay_UI () {
		Everyplay.SetMetadata ("score", PlayerController.pc.GetScore ());
		Everyplay.SetMetadata ("level", GameController.gc.level + 1);
	}

	public void UpdateReplayThumbnailStatus (bool on_) {
		UIController.ui.replayThumbnailBorder.SetActive (on_);
	}
}
