/*
 * Detects device shakes and triggers a teleport. Each frame, Update compares the accelerometer
 * reading with a slowly moving average. It calls ActivateTeleport whenever the difference reaches
 * the threshold while the player is alive and the game is past the pre-game screen.
 */
using UnityEngine;

public class ShakeDetection : MonoBehaviour {

	public static ShakeDetection instance;

	private float accelerometerUpdateInterval;
	private float lowPassKernelWidthInSeconds = 1f;
	private float lowPassFilterFactor;
	private float shakeDetectionThreshold = 1f;

	private Vector3 lowPassValue = Vector3.zero;
	private Vector3 acceleration;
	private Vector3 deltaAcceleration;

	void Awake() {
		instance = this;
	}
	void Start () {
		accelerometerUpdateInterval = 1.0f / 60.0f;
		// With 1/60 over 1 the factor is about 0.0167, so the average moves that fraction toward
		// each new reading every frame.
		lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;

		// The threshold is kept squared so Update can compare sqrMagnitude without a square root.
		shakeDetectionThreshold *= shakeDetectionThreshold;
		lowPassValue = Input.acceleration;
	}
	public void UpdateThreshold() {
		// The slider value is squared to match that comparison, and the label shows its square
		// root again.
		shakeDetectionThreshold = UIController.ui.shakeSensitivity.value * UIController.ui.shakeSensitivity.value;
		TextController.txt.UpdateText (TextController.txt.shakeSensitivy, Mathf.Sqrt(shakeDetectionThreshold).ToString ());
	}
	void Update () {
		acceleration = Input.acceleration;
		lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);
		deltaAcceleration = acceleration - lowPassValue;

		if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold && !PlayerController.pc.ReturnPlayerDeadStatus ()) {
			if (GameController.gc.CurrentGameState () != GAME_STATE.inPreGameScreen) {				
				PlayerController.pc.ActivateTeleport ();
			}
		}
	}
}
