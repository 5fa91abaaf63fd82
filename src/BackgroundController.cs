using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows one of its backgrounds at a time.
/// </summary>
public class BackgroundController : MonoBehaviour {

	public static BackgroundController bg;

	public List<GameObject> backgrounds = new List<GameObject>();

	void Awake () {
		bg = this;
	}

	public void RandomiseBackground () {
		int pick = Random.Range (0, backgrounds.Count);
		for (int i = 0; i < backgrounds.Count; i++) {
			backgrounds[i].SetActive (i == pick);
		}
	}
}
