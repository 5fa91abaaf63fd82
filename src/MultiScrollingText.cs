using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A floating label: shown at the screen point of a world position, it drifts up for showTime
/// seconds, then disables itself so that TextController hands it out again.
/// </summary>
public class MultiScrollingText : MonoBehaviour {

	public float scrollSpeed = 40f;
	public float showTime = 1f;

	private float timer_show;

	public void UpdateData (Vector3 worldPos_, string text_) {
		TextController.txt.UpdateText (GetComponent<Text> (), text_);
		transform.position = Camera.main.WorldToScreenPoint (worldPos_);
		timer_show = showTime;
	}

	void Update () {
		transform.position += Vector3.up * scrollSpeed * Time.deltaTime;
		timer_show -= Time.deltaTime;
		if (timer_show <= 0f) {
			gameObject.SetActive (false);
		}
	}
}
