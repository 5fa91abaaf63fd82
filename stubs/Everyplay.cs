// stand-in for the replay recorder (Everyplay), not the real thing: nothing is recorded or shared. It
// says that recording is supported, keeps whether it is recording, the metadata and the thumbnails
// taken, and logs each call.
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay {
	static bool recording;
	static Dictionary<string, object> metadata = new Dictionary<string, object>();
	static int thumbnails;

	public static bool IsSupported() { return true; }
	public static bool IsRecording() { return recording; }

	public static void StartRecording() {
		Debug.Log("Everyplay: start recording");
		recording = true;
	}

	public static void StopRecording() {
		Debug.Log("Everyplay: stop recording");
		recording = false;
	}

	public static void SetMetadata(string key_, object value_) {
		Debug.Log("Everyplay: metadata " + key_ + " = " + value_);
		metadata[key_] = value_;
	}

	public static void ShowSharingModal() {
		Debug.Log("Everyplay: sharing the last recording");
	}

	public static void TakeThumbnail() {
		Debug.Log("Everyplay: thumbnail");
		thumbnails++;
	}

	internal static void Reset() {
		recording = false;
		metadata.Clear();
		thumbnails = 0;
	}
}
