/*
 * Plays a four-stage break-open of a spawner after Explode is called. As elapsed time passes each
 * threshold, one explosion object is shown and one layer hidden, and the last stage calls
 * GameController.gc.ReleaseTheSpawnPoints. The object deactivates once explode_04 is inactive
 * again, and OnDisable restores the layers and flags so the sequence can run again.
 */
using UnityEngine;

public class SpawnerController : MonoBehaviour {

	public GameObject outerLayer_01, outerLayer_02, outerLayer_03, centreEgg;

	public GameObject explode_01, explode_02, explode_03, explode_04;

	public bool explode;
	/// <summary>
	/// This has no default, so it is 0 unless set in the inspector, and the first stage then fires
	/// on the first exploding frame.
	/// </summary>
	public float explodeTime1;

	public float explodeTime2 = 0.3f;
	public float explodeTime3 = 0.6f;
	public float explodeTime4 = 1f;

	private float timer_explode;

	private float explodeTime_01, explodeTime_02, explodeTime_03, explodeTime_04;
	private bool ex1, ex2, ex3, ex4;

	private Vector3 hidePosition, resetPosition;

	void Start () {
		hidePosition = Vector3.up * 20f;
		resetPosition = Vector3.zero;

		// Thresholds are copied from the public fields, so inspector changes take effect only
		// after the next reset or disable.
		explodeTime_01 = explodeTime1;
		explodeTime_02 = explodeTime2;
		explodeTime_03 = explodeTime3;
		explodeTime_04 = explodeTime4;
	}
	void HidePosition(GameObject go_) {
		go_.transform.localPosition = hidePosition;
	}
	void ResetAnimatorPos(GameObject go_) {
		go_.transform.localPosition = resetPosition;
	}

	void Update() {
		if (explode) {
			timer_explode += Time.deltaTime;
			// The stages are checked independently, so a long frame that passes several thresholds
			// fires them all, in order, in that frame. The ex flags keep each stage from firing
			// twice.
			if(timer_explode >= explodeTime_01 && !ex1) {
				explode_01.SetActive(true);
				outerLayer_01.SetActive(false);
				ex1 = true;
			}
			if(timer_explode >= explodeTime_02 && !ex2) {
				explode_02.SetActive(true);
				outerLayer_02.SetActive(false);
				ex2 = true;
			}
			if(timer_explode >= explodeTime_03 && !ex3) {
				explode_03.SetActive(true);
				outerLayer_03.SetActive(false);
				ex3 = true;
			}
			if(timer_explode >= explodeTime_04 && !ex4) {
				explode_04.SetActive(true);
				centreEgg.SetActive(false);			
				GameController.gc.ReleaseTheSpawnPoints();
				ex4 = true;
			}

			// Because ex4 means explode_04 was switched on, this waits until it becomes inactive
			// again.
			if(ex4 && !explode_04.activeSelf) {
				gameObject.SetActive(false);
				explode = false;
				timer_explode = 0f;
			}
		}

	}

	public void ResetSpawner() {
		explode = false;
		timer_explode = 0f;

		// Unlike OnDisable, this moves the layers back to their local origin but does not
		// reactivate them.
		ResetAnimatorPos(outerLayer_01);
		ResetAnimatorPos(outerLayer_02);
		ResetAnimatorPos(outerLayer_03);
		ResetAnimatorPos(centreEgg);

		explodeTime_01 = explodeTime1;
		explodeTime_02 = explodeTime2;
		explodeTime_03 = explodeTime3;
		explodeTime_04 = explodeTime4;

		ex1 = false;
		ex2 = false;
		ex3 = false;
		ex4 = false;
	}

	void OnDisable() {
		explode = false;
		timer_explode = 0f;

		outerLayer_01.SetActive(true);
		outerLayer_02.SetActive(true);
		outerLayer_03.SetActive(true);
		centreEgg.SetActive(true);

		explodeTime_01 = explodeTime1;
		explodeTime_02 = explodeTime2;
		explodeTime_03 = explodeTime3;
		explodeTime_04 = explodeTime4;
		
		ex1 = false;
		ex2 = false;
		ex3 = false;
		ex4 = false;
	}

	public void Explode() {
		explode = true;
	}
}
