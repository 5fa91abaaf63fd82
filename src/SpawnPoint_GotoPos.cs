/*
 * Eases a spawn point from the origin toward the target set by GotoPosition, covering
 * 1.5×deltaTime of the remaining gap each frame. It stops within 0.05 units, and disabling it
 * resets it to the origin.
 */
using UnityEngine;

public class SpawnPoint_GotoPos : MonoBehaviour {

	private float speed = 1.5f;

	private Vector3 gotoPos, direction;
	private Transform thisTransform;
	private bool inPlace;

	void Start() {
		thisTransform = transform;
		thisTransform.position = Vector3.zero;		
	}
	public void GotoPosition(Vector2 pos_) {
		gotoPos = pos_;
	}
	void Update () {
		if (!inPlace) {
			thisTransform.position = Vector3.Lerp (thisTransform.position, gotoPos, Time.deltaTime * speed);
			if ((thisTransform.position - gotoPos).magnitude <= 0.05f) {
				inPlace = true;				
			}
		}
	}

	void OnDisable() {
		inPlace = false;
		thisTransform.position = Vector3.zero;
	}
}
