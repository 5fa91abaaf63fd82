/*
 * Moves the player's ship by itself along a wandering path. FixedUpdate pushes the ship along its
 * local up axis. Update turns it for random spans, and a coroutine picks the next spans after a
 * two-second straight run. Both pause while PlayerController.pc reports a teleport or a return to
 * start.
 */
using UnityEngine;
using System.Collections;

public class PlayerRandomFlyAround : MonoBehaviour {
	private Rigidbody2D rb;
	private Transform thisTransform;
	private bool switchDir;
	private float timer_steer;
	private float timer_changeDirection;

	public float minSteerTime = -3f;
	public float maxSteerTime = 3f;
	public float minCHangeDirTime = 1f;
	public float maxCHaneDirTime = 4f;

	void Awake() { 
		rb = GetComponent<Rigidbody2D> ();
		thisTransform = transform;
	}
	void FixedUpdate() {
		if(!PlayerController.pc.ReturnTeleportingState() && !PlayerController.pc.ReturnTeleportInToStart()) {
			// Velocity is rebuilt from the facing on each physics step and then capped at speed.
			rb.velocity = transform.up * Time.deltaTime * PlayerController.pc.speed;
			rb.velocity = Vector2.ClampMagnitude (rb.velocity, PlayerController.pc.speed);
		}
	}
	void Update () {		
		PlayerController.pc.RunEngineEffects ();

		if(!PlayerController.pc.ReturnTeleportingState() && !PlayerController.pc.ReturnTeleportInToStart()) {			
			timer_changeDirection -= Time.deltaTime;
			if(timer_changeDirection > 0.0f) {
				// A positive timer_steer turns one way and counts down, and a negative one turns
				// the other way and counts up. For example, 1.5 turns for about 1.3 s until it
				// reaches 0.2, unless timer_changeDirection runs out first. Inside ±0.2 the turn
				// ends at once.
				if (timer_steer > 0.2f) {
					timer_steer -= Time.deltaTime;
					thisTransform.Rotate (Vector3.forward * Time.deltaTime * PlayerController.pc.torque);
				}
				else if (timer_steer < -0.2f) {
					timer_steer += Time.deltaTime;
					thisTransform.Rotate (Vector3.forward * Time.deltaTime * -PlayerController.pc.torque);
				}
				else {
					timer_changeDirection = 0f;
				}
			} else {
				// switchDir makes sure only one coroutine starts while the timer stays at or below
				// zero.
				if(!switchDir) {
					StartCoroutine(ChangeDirection ());
					switchDir = true;
				}
			}
		}
	}

	IEnumerator ChangeDirection () {
		yield return new WaitForSeconds (2f);		
		timer_changeDirection = Random.Range (minCHangeDirTime, maxCHaneDirTime);
		timer_steer = Random.Range(minSteerTime, maxSteerTime);
		switchDir = false;
	}
}
