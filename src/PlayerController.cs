/*
 * Controls the player ship. FixedUpdate turns the activated, teleporting and stopMod fields into a
 * Rigidbody2D velocity. Update reads the GameController state and runs one of three branches each
 * frame: normal play (touch steering, shooting, multiplier decay), the level-complete transition,
 * or the death transition. Shoot casts the ship's ray plus three copies offset by twice the
 * boundaryRH and boundaryUPR values, and hands the first accepted hit to ProcessEnemyHit. That
 * method and OnTriggerEnter2D both feed DestroyEnemy, which drives the score, the bonus multiplier
 * and the level-complete check. Teleports and power-ups are timed state machines, spread over
 * Update frames and coroutines, that share fields such as teleporting, timer_shoot and shootTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerController : MonoBehaviour {

	/// <summary>
	/// Set to this instance in Awake. Other code reaches the ship through it, including this class
	/// at the power-up pickup text.
	/// </summary>
	public static PlayerController pc;

	private Rigidbody2D		rb;
	public float 			speed;
	public float			torque;
	private int			score;

	private bool			activated;
	private bool			turretMode;

	private float			timer_stopPwrUp;
	/// <summary>
	/// Multiplies the velocity in FixedUpdate. The turret power-up sets it to 0 to hold the ship in
	/// place, and its expiry restores 1.
	/// </summary>
	private float			stopMod = 1;

		
	GameObject		currentProjectile;
	private float		timer_shoot;
	private float		shootTimePwrUp =0.25f;
	private float		shootTimeDefault = 0.5f;
	/// <summary>
	/// The cooldown copied into timer_shoot after every shot. Fast shot lowers it to shootTimePwrUp
	/// (0.25 s), and expiry restores shootTimeDefault (0.5 s).
	/// </summary>
	private float		shootTime = 0.5f;

	GameObject 		pwrupGO; 

	/// <summary>
	/// Counts down from bonusTime after each kill or destroyed enemy projectile. A new one arriving
	/// while it is still above zero raises bonus.
	/// </summary>
	private float		timer_bonus;
	private int 		bonus = 1;
	private float 		bonusTime = 3;

	private bool		shield;
	public GameObject 	shieldGO;

	/// <summary>
	/// Enemies destroyed since ResetPlayer. Check_AllEnemiesDestroyed compares it to the pool
	/// totals, and it also gates the rippedOff flag and thumbnail capture.
	/// </summary>
	private int			destroyed = 0;

	private static Dictionary<string,int>	p;


	private Ray2D				shootRay1;
	private Ray2D				shootRay2;
	private Ray2D				shootRay3;	
	private Ray2D				shootRay4;
	private RaycastHit2D		shootHit;
	private LayerMask			shootableMask;
	/// <summary>
	/// Ray length in world units. It also becomes the projectile range when nothing is hit.
	/// </summary>
	private float 				range = 8;
	/// <summary>
	/// Position where the "+ multi" scrolling text appears. ProcessEnemyHit and DestroyEnemy set it
	/// before they call AddMultiplier.
	/// </summary>
	private Vector3				multiHitPosition;
	private GameObject			hitPE;

	/// <summary>
	/// Together with teleportPhase2 this encodes the three stages of TeleportPlayer: neither set,
	/// only phase 1 set, then both set.
	/// </summary>
	private bool				teleportPhase1;
	private bool				teleportPhase2;
	public GameObject			teleportOutEffectPrefab;
	public GameObject			teleportInEffectPrefab;
	private float				teleportTime = 0.5f;
	private float			timer_teleport;
	/// <summary>
	/// Set only when two touches lie on opposite halves of the screen. It stays set until a start
	/// succeeds.
	/// </summary>
	private bool				startTouchesDetected;

	/// <summary>
	/// Makes the one-time work at the start of the death transition run once, then is cleared when
	/// the transition ends.
	/// </summary>
	private bool				updateEveryPlayUI;

	private int					highestMultiplier = 1;

	/// <summary>
	/// Keeps TeleportOut from repeating every frame of the level transition.
	/// </summary>
	private bool				teleportedOut;
	/// <summary>
	/// Set by TeleportIn. Update counts timer_teleportToStart to 0.5 s before activating the ship.
	/// </summary>
	private bool				teleportingInToStart;
	private float				timer_teleportToStart;

	private GameObject			engineEffectGO;
	private Transform			engineTransform;

	private int touchCount;
	private Touch 				touch;

	Transform 					thisTransform;

	RaycastHit2D 				hit1;
	RaycastHit2D 				hit2;
	RaycastHit2D 				hit3;
	RaycastHit2D 				hit4;

	GameObject			currentProjectile2;
	GameObject			currentProjectile3;
	GameObject			currentProjectile4;

	private		bool			hitDetected;
	private RaycastHit2D	currentHit;
	private float			distLaserTravelled;
	private BubbleObjectController currentBub;

	private Transform		currentProjectile1Transform;
	private Transform		currentProjectile2Transform;
	private Transform		currentProjectile3Transform;
	private Transform		currentProjectile4Transform;

	private GameObject	explosionFX;

	/// <summary>
	/// Counts up after death until deathTransitionTime: 3 s, or 5 s when no lives remain.
	/// </summary>
	private float 		timer_death;
	private float 		deathTransitionTime = 3;
	private bool 		engines = true;
	private bool playerDestroyed;
	public GameObject 	playerExplosion;

	private bool 		levelCompleted;
	private float 		levelTransitionToNextTime = 3;
	private float 		timer_levelTransition;

	private GameObject 	scrollingTextGO;

	private bool		teleporting;

	void Awake()
	{
		pc = this;
		rb = GetComponent<Rigidbody2D> ();
		thisTransform = transform;
		// Shifts a single bit to the layer's index, so layer 8 gives the mask 256. Raycasts then
		// only report colliders on that layer.
		shootableMask = (1 << LayerMask.NameToLayer ("Enemy"));
	}



	void FixedUpdate()
	{
		if (activated && !teleporting) 
		{
			// Velocity is already per second, so the extra fixedDeltaTime factor only scales
			// speed. For example, speed 100 with a 0.02 s step gives 2 units/s, and stopMod 0
			// gives zero.
			rb.velocity = transform.up * Time.fixedDeltaTime * speed * stopMod  ;
		} 
		else 
		{
			// Zero while inactive or teleporting, so the ship cannot drift during the teleport
			// stages or before the start teleport-in finishes.
			rb.velocity = Vector3.zero;
		}
	}




	void Update()
	{

		if (GameController.gc.CurrentGameState () == GAME_STATE.inPreGameScreen) 
		{
			// Hidden until the start teleport-in completes.
			this.GetComponent<SpriteRenderer> ().enabled = false;

			// The arrow keys pass this test, but only the touch checks below set
			// startTouchesDetected. Starting therefore needs one touch on each half of the screen.
			if ((Input.GetKeyDown (KeyCode.LeftArrow) || Input.GetKeyDown (KeyCode.RightArrow)) || (Input.touchCount > 1)) 
			{
				if (Input.touchCount > 1) 
				{
					// Screen.width >> 1 is half the width; for example 1080 gives 540. This check
					// and the one below accept the two touches in either index order.
					if (Input.GetTouch (0).position.x < (Screen.width >> 1))
					{
						if (Input.GetTouch (1).position.x > (Screen.width >> 1)) 
						{
							startTouchesDetected = true;
						}
					}
				}
				if (Input.touchCount > 1) 
				{
					if (Input.GetTouch (0).position.x > (Screen.width >> 1)) 
					{
						if (Input.GetTouch (1).position.x < (Screen.width >> 1)) 
						{
							startTouchesDetected = true;
						}
					}	
				}

				// No start while the everyplayUI object is showing.
				if (!UIController.ui.everyplayUI.activeSelf && startTouchesDetected) 
				{
					UIController.ui.inGameTapToStart.SetActive (false);
					GameController.gc.UpdateGameState (GAME_STATE.inGame);
					// Spawns at (0, -2, 0), the same pose ResetPlayer uses.
					TeleportIn ((Vector3.up *  -2f));
					startTouchesDetected = false;

				}

			}

		}




		// Runs in every game state; it does nothing unless ActivateTeleport has set teleporting.
		TeleportPlayer ();


		if (teleportingInToStart) 
		{
			timer_teleportToStart += Time.deltaTime;

			// After 0.5 s the ship is shown and activated, so FixedUpdate starts moving it.
			if (timer_teleportToStart >= 0.5f) 
			{
				activated = true;
				GetComponent<SpriteRenderer> ().enabled = true;
				timer_teleportToStart = 0;
				teleportingInToStart = false;


			}
		}

		// Gameplay runs both in a game and on the how-to-play screen.
		if (GameController.gc.CurrentGameState () == GAME_STATE.inGame || GameController.gc.CurrentGameState () == GAME_STATE.inHowToPlayScreen) 
		{

			if (!playerDestroyed) {
				if (!levelCompleted) {
					// Steering, shooting and engine effects pause while teleporting, but the shot
					// and bonus timers below keep counting.
					if (!teleporting) {
						TouchControls ();
						PowerUp_Updates ();
						RunEngineEffects ();
					}
					if (timer_shoot > 0) {
						timer_shoot -= Time.deltaTime;
					}


					if (timer_bonus > 0) {
						timer_bonus -= Time.deltaTime;
						// Decay example: with bonus 3 and no kills, it drops to 2 at 3 s and to 1
						// at 4.5 s. At 6 s bonus is 1, so the timer is not re-armed and the
						// countdown stops.
						if (timer_bonus <= 0 && bonus > 1) {
							RemoveMultiplier (1);
							timer_bonus = bonusTime * 0.5f;
						}
					} 



				} else {

					timer_levelTransition += Time.deltaTime;

					// One second into the transition the shield is dropped and the teleport-out
					// effect plays.
					if (timer_levelTransition >= 1 && !teleportedOut) 
					{
						DeactivateShield ();
						TeleportOut ();
						teleportedOut = true;
					}



					// At levelTransitionToNextTime (3 s) endless mode saves the score and the
					// level advances. The flags are then reset so the next level completion runs
					// this sequence again.
					if (timer_levelTransition >= levelTransitionToNextTime) 
					{

						if (GameController.gc.ReturnIsGameModeEndless ()) 
						{
							GameController.gc.UpdateEndlessScore (score);
						}
						GameController.gc.AdvanceLevel ();
						teleportedOut = false;
						levelCompleted = false;
						timer_levelTransition = 0;
					}




				}
			} else 
			{

				// First frame after death. RemovePlayerLife has already decremented lives, so a
				// value below 0 means the game is over and the longer 5 s wait applies.
				if (!updateEveryPlayUI) 
				{
					EveryPlay_CustomController.epcc.Update_EveryPlay_UI ();

					if (GameController.gc.lives < 0) 
					{
						UIController.ui.gameOverText.SetActive (true);
						deathTransitionTime = 5;

					} 
					else 
					{
						deathTransitionTime = 3;
					}

					updateEveryPlayUI = true;


				}

				timer_death += Time.deltaTime;

				if (timer_death >= deathTransitionTime) {

					// More than 10 enemies destroyed before this death sets GameController's
					// rippedOff flag.
					if (destroyed > 10) 
					{
						GameController.gc.rippedOff = true;
					}

					updateEveryPlayUI = false;
					timer_death = 0;

					ProcessPlayerDeath ();

				}



			}




		}
	}



	/// <summary>
	/// Spreads a teleport over several frames. The first frame disables the collider, plays the out
	/// effect, hides the sprite, jumps to a random location and arms a 0.5 s timer. The middle
	/// frames keep the in effect at the new spot while the timer runs. The frame after it expires
	/// restores the sprite and collider and clears every flag. The disabled collider means no
	/// triggers fire during the jump.
	/// </summary>
	public void TeleportPlayer()
	{

		if (teleporting) 
		{
			if (!teleportPhase1 && !teleportPhase2) 
			{
				GetComponent<PolygonCollider2D> ().enabled = false;
				teleportOutEffectPrefab.transform.position = transform.position;
				teleportOutEffectPrefab.transform.rotation = transform.rotation;
				teleportOutEffectPrefab.SetActive (true);
				GetComponent<SpriteRenderer> ().enabled = false;

				transform.position = GameController.gc.RandomiseScreenLocation ();

				teleportPhase1 = true;
				timer_teleport = teleportTime;
			} else if (teleportPhase1 && !teleportPhase2) 
			{
				// Repeated every frame of phase 1. SetActive on an already active object does not
				// restart it.
				teleportInEffectPrefab.transform.position = transform.position;
				teleportInEffectPrefab.transform.rotation = transform.rotation;
				teleportInEffectPrefab.SetActive (true);


				timer_teleport -= Time.deltaTime;

				if (timer_teleport <= 0) 
				{
					teleportPhase2 = true;
				}

			}
			else if (teleportPhase1 && teleportPhase2) 
			{
				GetComponent<SpriteRenderer> ().enabled = true;
				GetComponent<PolygonCollider2D> ().enabled = true;
				teleporting = false;
				teleportPhase1 = false;
				teleportPhase2 = false;

			}

		}

	}



	public bool ReturnTeleportInToStart()
	{
		return teleportingInToStart;
	}


	/// <summary>
	/// Only plays the out effect and hides the sprite. The ship is not moved and its collider stays
	/// on.
	/// </summary>
	public void TeleportOut()
	{
		teleportOutEffectPrefab.transform.position = transform.position;
		teleportOutEffectPrefab.transform.rotation = transform.rotation;
		teleportOutEffectPrefab.SetActive (true);
		GetComponent<SpriteRenderer> ().enabled = false;
	}

	/// <summary>
	/// Only places the ship and plays the effect. Update finishes the start after 0.5 s through
	/// teleportingInToStart.
	/// </summary>
	public void TeleportIn(Vector3 pos_)
	{
		teleportingInToStart = true;	
		transform.position = pos_;
		teleportInEffectPrefab.transform.position = transform.position;
		teleportInEffectPrefab.transform.rotation = transform.rotation;
		teleportInEffectPrefab.SetActive (true);

	}


	/// <summary>
	/// Clearing engines keeps only one RunEngines wait pending at a time. This gives one engine
	/// effect every 0.05–0.15 s plus a frame.
	/// </summary>
	public void RunEngineEffects()
	{
		if (engines) 
		{
			StartCoroutine( RunEngines (Random.Range (0.05f, 0.15f)) );
			engines = false;

		}
	}


	private IEnumerator RunEngines(float wait_)
	{
		yield return new WaitForSeconds (wait_);
		engines = true;
		// The pool may return null, in which case no effect is spawned this time.
		engineEffectGO = ObjectPool.pool.ReturnObject (POOL_TYPE.playerEngineEffect);

		if (engineEffectGO != null) 
		{
			engineTransform = engineEffectGO.transform;
			engineTransform.position = transform.position;
			engineTransform.rotation = transform.rotation;
			engineEffectGO.SetActive (true);
		}

	}


	private void PowerUp_Updates()
	{
		// With turret mode on, the ship fires whenever the cooldown has expired, with no touch
		// needed.
		if (turretMode && timer_shoot <= 0) {
			Shoot ();
		}
	}



	/// <summary>
	/// Two or more touches fire and do not rotate. One touch turns the ship at torque degrees per
	/// second: counter-clockwise on the left half (positive z), clockwise on the right half.
	/// </summary>
	private void TouchControls()
	{
		if (activated) 
		{
			touchCount = Input.touchCount;

			if (touchCount > 0) 
			{
				if (touchCount > 1) {
					if (timer_shoot <= 0) {
						Shoot ();
					}

				} else if (Input.GetTouch (0).position.x <= (Screen.width >> 1)) 
				{
					thisTransform.Rotate (Vector3.forward * Time.deltaTime * torque);
				} else {
					thisTransform.Rotate (-Vector3.forward * Time.deltaTime * torque);
				}

			}
		}
	}


	private IEnumerator PlayHihat()
	{
		// Checked when the coroutine starts, so the extra sound plays only at the default
		// cooldown, 0.25 s after the shot. During fast shot it never plays.
		if (shootTime == shootTimeDefault) 
		{
			yield return new WaitForSeconds (shootTime * 0.5f);
			SoundController.sc.PlaySound (SoundController.sc.ac_shoot_hihat);
		}

	}


	/// <summary>
	/// Keyboard version of TouchControls: each arrow rotates the ship, and holding both fires when
	/// the cooldown allows.
	/// </summary>
	private void KeyboardControls()
	{
		if (activated) 
		{
			if (Input.GetKey (KeyCode.LeftArrow)) {
				transform.Rotate (Vector3.forward * Time.deltaTime * torque);
			}
			if (Input.GetKey (KeyCode.RightArrow)) {
				transform.Rotate (-Vector3.forward * Time.deltaTime * torque);
			}

			if (Input.GetKey (KeyCode.LeftArrow) && Input.GetKey (KeyCode.RightArrow) && timer_shoot <= 0) {
				Shoot ();
			}

		}
	}








	private void Shoot()
	{

		SoundController.sc.PlaySound (SoundController.sc.ac_shoot);
		StartCoroutine (PlayHihat ());

		shootRay1.origin = transform.position;
		shootRay1.direction = transform.up;

		// The four quadrant blocks place the copies on the side opposite the aim, one 2×boundaryRH
		// and/or 2×boundaryUPR step away. Facing up-right from (1,1) with boundaryRH 5 and
		// boundaryUPR 3 gives origins (-9,1), (1,-5) and (-9,-5). A direction component of exactly
		// 0 counts as positive.
		if (shootRay1.direction.x >= 0) {
			if (shootRay1.direction.y >= 0) {
				shootRay2.origin = (transform.position +  new Vector3(-GameController.gc.boundaryRH * 2 ,0));
				shootRay3.origin = (transform.position +  new Vector3(0 ,-GameController.gc.boundaryUPR * 2));
				shootRay4.origin = (transform.position +  new Vector3(-GameController.gc.boundaryRH * 2 ,-GameController.gc.boundaryUPR * 2));
			}
		} 

		if (shootRay1.direction.x >= 0) {
			if (shootRay1.direction.y < 0) {
				shootRay2.origin = (transform.position +  new Vector3(-GameController.gc.boundaryRH * 2 ,0));
				shootRay3.origin = (transform.position +  new Vector3(0 ,GameController.gc.boundaryUPR * 2));
				shootRay4.origin = (transform.position +  new Vector3(-GameController.gc.boundaryRH * 2 ,GameController.gc.boundaryUPR * 2));
			}
		} 

		if (shootRay1.direction.x < 0) {
			if (shootRay1.direction.y >= 0) {
				shootRay2.origin = (transform.position +  new Vector3(GameController.gc.boundaryRH * 2 ,0));
				shootRay3.origin = (transform.position +  new Vector3(0 ,-GameController.gc.boundaryUPR * 2));
				shootRay4.origin = (transform.position +  new Vector3(GameController.gc.boundaryRH * 2 ,-GameController.gc.boundaryUPR * 2));
			}
		} 

		if (shootRay1.direction.x < 0) {
			if (shootRay1.direction.y < 0) {
				shootRay2.origin = (transform.position +  new Vector3(GameController.gc.boundaryRH * 2 ,0));
				shootRay3.origin = (transform.position +  new Vector3(0 ,GameController.gc.boundaryUPR * 2));
				shootRay4.origin = (transform.position +  new Vector3(GameController.gc.boundaryRH * 2 ,GameController.gc.boundaryUPR * 2));
			}
		} 


		// Pool slots 0–3 are fetched by index, placed at the four ray origins and activated only
		// after the raycasts decide their range.
		currentProjectile = ObjectPool.pool.ReturnObjectByIndex (POOL_TYPE.projectilePlayer, 0);

		if (currentProjectile != null) 
		{
			currentProjectile1Transform = currentProjectile.transform;
			currentProjectile1Transform.position = shootRay1.origin  ;
			currentProjectile1Transform.rotation = transform.rotation;
		}

		currentProjectile2 = ObjectPool.pool.ReturnObjectByIndex (POOL_TYPE.projectilePlayer, 1);

		if (currentProjectile2 != null)
		{
			currentProjectile2Transform = currentProjectile2.transform;
			currentProjectile2Transform.position = shootRay2.origin  ;
			currentProjectile2Transform.rotation = transform.rotation;
		}

		currentProjectile3 = ObjectPool.pool.ReturnObjectByIndex (POOL_TYPE.projectilePlayer, 2);

		if (currentProjectile3 != null) 
		{
			currentProjectile3Transform = currentProjectile3.transform;
			currentProjectile3Transform.position = shootRay3.origin  ;
			currentProjectile3Transform.rotation = transform.rotation;
		}

		currentProjectile4 = ObjectPool.pool.ReturnObjectByIndex (POOL_TYPE.projectilePlayer,3);

		if (currentProjectile4 != null) 
		{
			currentProjectile4Transform = currentProjectile4.transform;
			currentProjectile4Transform.position = shootRay4.origin  ;
			currentProjectile4Transform.rotation = transform.rotation;
		}


	
		// All four rays share range and the enemy layer mask built in Awake; the same range is
		// handed to the projectiles when nothing is hit.
		hit1 = Physics2D.Raycast (shootRay1.origin, shootRay1.direction, range, shootableMask);
		// Only shootRay1 has a direction set, so all four rays travel parallel to the ship's
		// facing.
		hit2 = Physics2D.Raycast (shootRay2.origin, shootRay1.direction, range, shootableMask);
		hit3 = Physics2D.Raycast (shootRay3.origin, shootRay1.direction, range, shootableMask);
		hit4 = Physics2D.Raycast (shootRay4.origin, shootRay1.direction, range, shootableMask);



		// The rays are tried in order 1 to 4, and the first with any collider decides the shot. A
		// later ray is never used even if its hit would be nearer.
		if (hit1.collider != null) 
		{
			if (hit1.collider.tag == "enemy") 
			{
				 currentBub = hit1.collider.GetComponent <BubbleObjectController>();

			}
			else if (hit1.collider.tag == "innerProtection" || hit1.collider.tag == "outerProtection")
			{
				currentBub = hit1.collider.GetComponentInParent <BubbleObjectController>();

			}
			else if (hit1.collider.tag == "projectileEnemy") 
			{
				currentBub = null;

			}

			// A bubble whose ReturnHitStatus is true does not stop the laser. The shot then counts
			// as a miss and all projectiles fly the full range.
			if (currentBub == null || !currentBub.ReturnHitStatus ()) 
			{

				hitPE = ObjectPool.pool.ReturnObject(POOL_TYPE.particleEffect_Hit);
				hitPE.transform.position = hit1.point;
				hitPE.SetActive (true);

				// This one distance becomes the range of all four projectiles, so the copies stop
				// at the same length as the ray that hit.
				distLaserTravelled = (shootRay1.origin - hit1.point).magnitude;
				currentHit = hit1;
				hitDetected = true;
			}
			else 
			{
				hitDetected = false;
			}

		} 
		else if (hit2.collider != null) 
		{
			if (hit2.collider.tag == "enemy") 
			{
				 currentBub = hit2.collider.GetComponent <BubbleObjectController>();

			}
			else if (hit2.collider.tag == "innerProtection" || hit2.collider.tag == "outerProtection")
			{
				currentBub = hit2.collider.GetComponentInParent <BubbleObjectController>();

			}
			else if (hit2.collider.tag == "projectileEnemy") 
			{
				currentBub = null;

			}

			if (currentBub == null || !currentBub.ReturnHitStatus ()) 
			{

				hitPE = ObjectPool.pool.ReturnObject(POOL_TYPE.particleEffect_Hit);
				hitPE.transform.position = hit2.point;
				hitPE.SetActive (true);

				distLaserTravelled = (shootRay2.origin - hit2.point).magnitude;
				currentHit = hit2;
				hitDetected = true;

			}
			else
			{
				hitDetected = false;
			}
		} 

		else if (hit3.collider != null) 
		{
			if (hit3.collider.tag == "enemy") 
			{
				 currentBub = hit3.collider.GetComponent <BubbleObjectController>();

			}
			else if (hit3.collider.tag == "innerProtection" || hit3.collider.tag == "outerProtection")
			{
				currentBub = hit3.collider.GetComponentInParent <BubbleObjectController>();

			}
			else if (hit3.collider.tag == "projectileEnemy") 
			{
				currentBub = null;

			}

			if (currentBub == null ||!currentBub.ReturnHitStatus ()) 
			{
				

				hitPE = ObjectPool.pool.ReturnObject(POOL_TYPE.particleEffect_Hit);
				hitPE.transform.position = hit3.point;
				hitPE.SetActive (true);

				distLaserTravelled = (shootRay3.origin - hit3.point).magnitude;
				currentHit = hit3;
				hitDetected = true;
			}
			else 
			{
				hitDetected = false;
			}
		} 

		else if (hit4.collider != null) 
		{
			if (hit4.collider.tag == "enemy") 
			{
				 currentBub = hit4.collider.GetComponent <BubbleObjectController>();

			}
			else if (hit4.collider.tag == "innerProtection" || hit4.collider.tag == "outerProtection")
			{
				currentBub = hit4.collider.GetComponentInParent <BubbleObjectController>();

			}
			else if (hit4.collider.tag == "projectileEnemy") 
			{
				currentBub = null;

			}

			if (currentBub == null || !currentBub.ReturnHitStatus ()) 
			{


				hitPE = ObjectPool.pool.ReturnObject(POOL_TYPE.particleEffect_Hit);
				hitPE.transform.position = hit4.point;
				hitPE.SetActive (true);

				distLaserTravelled = (shootRay4.origin - hit4.point).magnitude;
				currentHit = hit4;
				hitDetected = true;
			}
			else 
			{
				hitDetected = false;
			}
		} 
		else 
		{
			hitDetected = false;
		}

		if (hitDetected) {
			ProcessEnemyHit (currentHit);
			hitDetected = false;
			currentProjectile.GetComponent <Projectile01Controller> ().UpdateRange (shootRay1.origin, distLaserTravelled);
			currentProjectile2.GetComponent <Projectile01Controller> ().UpdateRange (shootRay2.origin, distLaserTravelled);
			currentProjectile3.GetComponent <Projectile01Controller> ().UpdateRange (shootRay3.origin, distLaserTravelled);
			currentProjectile4.GetComponent <Projectile01Controller> ().UpdateRange (shootRay4.origin, distLaserTravelled);

			currentProjectile.SetActive (true);
			currentProjectile2.SetActive (true);
			currentProjectile3.SetActive (true);
			currentProjectile4.SetActive (true);

		} 
		else 
		{
			currentProjectile.GetComponent <Projectile01Controller> ().UpdateRange (shootRay1.origin, range);
			currentProjectile2.GetComponent <Projectile01Controller> ().UpdateRange (shootRay2.origin, range);
			currentProjectile3.GetComponent <Projectile01Controller> ().UpdateRange (shootRay3.origin, range);
			currentProjectile4.GetComponent <Projectile01Controller> ().UpdateRange (shootRay4.origin, range);

			currentProjectile.SetActive (true);
			currentProjectile2.SetActive (true);
			currentProjectile3.SetActive (true);
			currentProjectile4.SetActive (true);
		}
		// Set at the end of every shot, hit or miss. Callers only fire again once the countdown in
		// Update reaches zero.
		timer_shoot = shootTime;




	}

	/// <summary>
	/// Applies a laser hit by tag. An outer protection hit only removes the shell. An inner
	/// protection hit flags the parent bubble through Hit(). An enemy hit destroys it. Each of
	/// these is skipped if the bubble is already flagged. An enemy projectile is removed for a flat
	/// 4 points, which the multiplier does not scale, and it can raise the multiplier like a kill.
	/// </summary>
	private void ProcessEnemyHit(RaycastHit2D hit_)
	{

		switch(hit_.collider.tag)
		{
		case "outerProtection":
			if (!hit_.collider.GetComponentInParent <BubbleObjectController>().ReturnHitStatus()) {

				explosionFX = ObjectPool.pool.ReturnObject (POOL_TYPE.particleEffect_OuterExplosion);
				explosionFX.transform.position = hit_.point;
				explosionFX.SetActive (true);

				hit_.collider.gameObject.SetActive (false);
			}
			break;

		case "innerProtection":
			if(!hit_.collider.GetComponentInParent <BubbleObjectController>().ReturnHitStatus())
			{
				hit_.collider.GetComponentInParent <BubbleObjectController>().Hit ();

				explosionFX = ObjectPool.pool.ReturnObject (POOL_TYPE.particleEffect_InnerExplosion);
				explosionFX.transform.position = hit_.point;
				explosionFX.SetActive (true);

			}
			break;

		case "enemy":
			if(!hit_.collider.GetComponent <BubbleObjectController>().ReturnHitStatus())
			{
				DestroyEnemy (hit_.collider.gameObject);

				// Spawned in addition to the explosion DestroyEnemy places at the enemy's centre;
				// this one sits at the ray's hit point.
				explosionFX = ObjectPool.pool.ReturnObject (POOL_TYPE.particleEffect_CircleExplosion);
				explosionFX.transform.position = hit_.point;
				explosionFX.SetActive (true);

			}
			break;

		case "projectileEnemy":
			SoundController.sc.PlaySound (SoundController.sc.ac_enemyProjectileDestroy);

			explosionFX = ObjectPool.pool.ReturnObject (POOL_TYPE.particleEffect_InnerExplosion);
			explosionFX.transform.position = hit_.point;
			explosionFX.SetActive (true);
			hit_.collider.gameObject.SetActive (false);

			multiHitPosition = hit_.point;

			if (timer_bonus > 0) {
				AddMultiplier (1);
			}

			timer_bonus = bonusTime;
			AddScore (4);




			break;
		}

	}







	/// <summary>
	/// Used by laser hits, collisions and the shield. Splitting happens first, then the multiplier
	/// is raised and the score added.
	/// </summary>
	public void DestroyEnemy(GameObject other)
	{
		// Large enemies split into two medium and medium into two small; small enemies spawn
		// nothing. Each new bubble keeps the parent's type and outer-protection status.
		SpawnChildren(other.GetComponent <BubbleObjectController> ().size, other.GetComponent <BubbleObjectController> ().type, other.GetComponent <BubbleObjectController>().GetOuterProtectionStatus());

		multiHitPosition = other.transform.position;

		explosionFX = ObjectPool.pool.ReturnObject (POOL_TYPE.particleEffect_CircleExplosion);
		explosionFX.transform.position = other.transform.position;
		explosionFX.SetActive (true);
		other.SetActive (false);

		if (timer_bonus > 0) {
			AddMultiplier (1);
		}

		timer_bonus = bonusTime;

		// The multiplier is raised above before scoring. With bonus 2 and a kill inside the
		// window, bonus becomes 3 and an enemy worth 10 adds 30.
		score += other.GetComponent <BubbleObjectController> ().ReturnValue () * bonus;
		UpdateScoreText ();
		destroyed++;
		Check_AllEnemiesDestroyed ();
	}


	void OnTriggerEnter2D(Collider2D other)
	{
		// The tag checks are independent ifs. Touching a flagged bubble's shell destroys the
		// bubble; an unflagged shell just pops without harming the player.
		if (other.tag == "outerProtection" ) 
		{
			if (other.GetComponentInParent <BubbleObjectController> ().ReturnHitStatus ()) 
			{
				DestroyEnemy (other.transform.parent.gameObject);
			}
			else 
			{
				other.gameObject.SetActive (false);

				explosionFX = ObjectPool.pool.ReturnObject (POOL_TYPE.particleEffect_OuterExplosion);
				explosionFX.transform.position = transform.position;
				explosionFX.SetActive (true);
			}

		}

		if (other.tag == "innerProtection" )
		{
			// Flying through a flagged bubble destroys it. Touching an unflagged core counts as a
			// hit on the player and passes the parent object along.
			if (other.GetComponentInParent <BubbleObjectController> ().ReturnHitStatus ()) 
			{
				SoundController.sc.PlaySound (SoundController.sc.ac_enemyDestroyFlyThrough);
				DestroyEnemy (other.transform.parent.gameObject);

			} else 
			{
				RegisterPlayerHit (other.transform.parent.gameObject);

			}

		}

		if (other.tag == "enemy" )
		{
			if (other.GetComponent <BubbleObjectController> ().ReturnHitStatus ()) 
			{ 
				DestroyEnemy (other.gameObject);

			} else  
			{
				RegisterPlayerHit (other.gameObject);
			}

		}




		if (other.tag == "powerup" )
		{
				// Shows "+" followed by the enum name at the ship, for example "+shield".
				ActivatePowerup (other.GetComponent <Powerup>().powerupType);
				other.gameObject.SetActive (false);

				scrollingTextGO = TextController.txt.ReturnScrollingText ();
			scrollingTextGO.GetComponent <MultiScrollingText>().UpdateData (pc.transform.position, "+" + other.GetComponent <Powerup>().powerupType.ToString ());
				scrollingTextGO.SetActive (true);




		}

	}






	/// <summary>
	/// With a shield, the hit is absorbed: objects tagged enemy are destroyed, the shield is
	/// removed and an explosion plays at the object. Without one, the ship dies. The multiplier
	/// resets to 1 in both cases.
	/// </summary>
	public void RegisterPlayerHit(GameObject other_)
	{
		if (shield) 
		{

			if (other_.tag == "enemy") {
				DestroyEnemy (other_);
			}

			explosionFX = ObjectPool.pool.ReturnObject ( POOL_TYPE.particleEffect_InnerExplosion);
			explosionFX.transform.position = other_.transform.position;
			explosionFX.SetActive (true);

			DeactivateShield ();
			ResetMultiplier ();

		} 
		else 
		{
			PlayerDestroyed ();
			ResetMultiplier ();




		}

	}



	public bool ReturnPlayerDeadStatus()
	{
		return playerDestroyed;
	}


	/// <summary>
	/// Runs once the death delay ends. When lives are below 0 the run resets to level 0 with zero
	/// score and full lives. Otherwise endless mode reloads the stored endless score and gives a
	/// life back, up to defaultlives. In both cases the ship object is deactivated and the state
	/// returns to the pre-game screen.
	/// </summary>
	public void ProcessPlayerDeath()
	{
		GameController.gc.CheckHighScore (score);


		if (GameController.gc.lives < 0) 
		{
			score = 0;
			GameController.gc.level = 0;



			this.gameObject.SetActive (false);
			GameController.gc.UpdateGameState (GAME_STATE.inPreGameScreen);
			BackgroundController.bg.RandomiseBackground ();
			GameController.gc.ResetLives ();

		} 
		else 
		{

			if (GameController.gc.ReturnIsGameModeEndless ()) 
			{
				// Reads the PlayerPrefs key "EndlessModeScore", defaulting to 0 when it is
				// missing.
				score = PlayerPrefs.GetInt("EndlessModeScore",0);
				AddPlayerLife ();
			}

			this.gameObject.SetActive (false);
			GameController.gc.UpdateGameState (GAME_STATE.inPreGameScreen);

		}

		// Re-enabled so the ship is visible and can collide once it is activated again.
		GetComponent<PolygonCollider2D> ().enabled = true;
		GetComponent<SpriteRenderer> ().enabled = true;


	}



	public void PlayerDestroyed()
	{
		// This flag switches Update into the death branch on the next frame.
		playerDestroyed = true;
		playerExplosion.transform.position = transform.position;
		playerExplosion.SetActive (true);

		GetComponent<PolygonCollider2D> ().enabled = false;
		GetComponent<SpriteRenderer> ().enabled = false;

		RemovePlayerLife ();
	}



	public void AddPlayerLife()
	{
		// Never raises lives above defaultlives.
		if (GameController.gc.lives < GameController.gc.defaultlives) 
		{
			GameController.gc.lives++;
			UIController.ui.UpdatePlayerLivesUI ();
		}

	}

	private void RemovePlayerLife()
	{
		GameController.gc.lives--;
		UIController.ui.UpdatePlayerLivesUI ();
	}


	public void SpawnChildren(ENEMY_SIZE size_, POOL_TYPE type_, bool outerProtection_)
	{
		if (size_ == ENEMY_SIZE.largeEnemy) {
			GameController.gc.SpawnEnemies (ENEMY_SIZE.mediumEnemy, type_, outerProtection_);
			GameController.gc.SpawnEnemies (ENEMY_SIZE.mediumEnemy, type_, outerProtection_);
		}

		if (size_ == ENEMY_SIZE.mediumEnemy) 
		{
			GameController.gc.SpawnEnemies (ENEMY_SIZE.smallEnemy, type_, outerProtection_);
			GameController.gc.SpawnEnemies (ENEMY_SIZE.smallEnemy, type_, outerProtection_);
		}

	}

	private void Check_AllEnemiesDestroyed()
	{
		// The target is the sum of the three pool counts. For example, 2 large, 4 medium and 8
		// small gives 14, which matches 2 large bubbles each splitting into 2 medium, each of
		// which splits into 2 small.
		if(destroyed >= ObjectPool.pool.numberOfLargeEnemy+ObjectPool.pool.numberOfMediumEnemy+ObjectPool.pool.numberOfSmallEnemy)
		{
			GameController.gc.CheckHighScore (score);
			levelCompleted = true;
			GameController.gc.levelWasCompleted = true;
			UIController.ui.levelCompletedText.SetActive (true);

			// Only shows the text when lives are below default; nothing here adds the life.
			if (GameController.gc.lives < GameController.gc.defaultlives) {
				UIController.ui.extraLifeGainedText.SetActive (true);

			}

		}

	}



	private void ActivateShield()
	{
		shieldGO.SetActive (true);
		shield = true;
	}

	private void DeactivateShield()
	{
		shieldGO.SetActive (false);
		shield = false;
	}



	public void ResetScore()
	{
		score = 0;
		UpdateScoreText ();
	}




	/// <summary>
	/// Restores the spawn pose, inactive, with no shield and multiplier 1, and clears the death and
	/// destroyed counters. The score is left alone; ResetScore handles that.
	/// </summary>
	public void ResetPlayer()
	{

		UpdateScoreText ();
		activated = false;


		transform.position = Vector3.up * -2;
		transform.rotation = Quaternion.Euler(Vector3.zero);
		ResetMultiplier ();
		highestMultiplier = 1;
		EveryPlay_CustomController.epcc.UpdateHighestMult (highestMultiplier);
		timer_bonus = 0;
		DeactivateShield ();

		destroyed = 0;
		playerDestroyed = false;

		UIController.ui.levelCompletedText.SetActive (false);
		UIController.ui.extraLifeGainedText.SetActive (false);

	}




	private void UpdateScoreText()
	{

		TextController.txt.UpdateText (TextController.txt.score, score.ToString ());


	}




	private void AddMultiplier(int value_)
	{
		bonus += value_;
		TextController.txt.UpdateText (TextController.txt.bonus, bonus.ToString ());


		scrollingTextGO = TextController.txt.ReturnScrollingText ();
		scrollingTextGO.GetComponent <MultiScrollingText>().UpdateData (multiHitPosition, "+ multi");
		scrollingTextGO.SetActive (true);

		// A new record multiplier is reported. A thumbnail capture is also requested while fewer
		// than 24 enemies have been destroyed.
		if (bonus > highestMultiplier) {
			highestMultiplier = bonus;
			EveryPlay_CustomController.epcc.UpdateHighestMult (highestMultiplier);

			if (destroyed < 24) 
			{
				EveryPlay_CustomController.epcc.TakeThumbnail_EveryPlay (0.5f);
			}
				

		}
	}



	private void RemoveMultiplier(int value_)
	{
		// No lower bound here; Update calls this only while bonus is above 1.
		bonus -= value_;
		TextController.txt.UpdateText (TextController.txt.bonus, bonus.ToString ());

	}



	private void ResetMultiplier()
	{
		bonus = 1;
		TextController.txt.UpdateText (TextController.txt.bonus, bonus.ToString ());

	}

	/// <summary>
	/// Sets the multiplier directly rather than adding. The "+ multi" text appears only for values
	/// above 1, and the record logic matches AddMultiplier.
	/// </summary>
	private void UpdateBonusMultiplier(int value_)
	{
		bonus = value_;
		TextController.txt.UpdateText (TextController.txt.bonus, bonus.ToString ());

		if (bonus > 1) 
		{
			scrollingTextGO = TextController.txt.ReturnScrollingText ();
			scrollingTextGO.GetComponent <MultiScrollingText>().UpdateData (multiHitPosition, "+ multi");
			scrollingTextGO.SetActive (true);
		}


		if (bonus > highestMultiplier) {
			highestMultiplier = bonus;
			EveryPlay_CustomController.epcc.UpdateHighestMult (highestMultiplier);

			if (destroyed < 24) 
			{
				EveryPlay_CustomController.epcc.TakeThumbnail_EveryPlay (0.5f);
			}


		}
	}



	/// <summary>
	/// Turret, fast shot, vortex and time warp each last 3 s from the last pickup through _DeactivatePowerup. Shield
	/// lasts until a hit, and four-way shot fires four pooled projectiles at 45, 135, 225 and 315
	/// degrees from the ship's facing.
	/// </summary>
	public void ActivatePowerup(POWERUP pwrup_)
	{
		switch (pwrup_) 
		{
		case POWERUP.turret:
			SoundController.sc.PlaySound(SoundController.sc.ac_powerupTurret);
			// A stopMod of 0 makes FixedUpdate's velocity zero, so the ship turns and auto-fires
			// in place.
			stopMod = 0;
			turretMode = true;
			StartCoroutine (_DeactivatePowerup (POWERUP.turret));
			break;

		case POWERUP.fourWayShot:
			SoundController.sc.PlaySound(SoundController.sc.ac_powerupFourWayShot);
			for (int i = 0; i < 4; i++) 
			{
				pwrupGO = ObjectPool.pool.ReturnObject (POOL_TYPE.fourWayProjectile);

				if (pwrupGO != null) 
				{
					pwrupGO.transform.position = transform.position;
					pwrupGO.transform.rotation = transform.rotation * Quaternion.Euler ( 0, 0, 45 + (90 * i)  );
					pwrupGO.SetActive (true);
				}
			}
			break;

		case POWERUP.fastShot:
			SoundController.sc.PlaySound(SoundController.sc.ac_powerupFasterShoot);
			shootTime = shootTimePwrUp;
			StartCoroutine (_DeactivatePowerup (POWERUP.fastShot));
			break;

		case POWERUP.shield:
			SoundController.sc.PlaySound(SoundController.sc.ac_powerupShield);
			ActivateShield ();
			break;

		case POWERUP.vortex:
			SoundController.sc.PlaySound(SoundController.sc.ac_powerupTrap);
			pwrupGO = ObjectPool.pool.ReturnObject (POOL_TYPE.trap);
			// The trap is placed at the ship. Its timer only updates the pickup count, because
			// _DeactivatePowerup has no vortex case.
			pwrupGO.transform.position = transform.position;
			pwrupGO.SetActive (true);
			
			StartCoroutine (_DeactivatePowerup (POWERUP.vortex));
			break;

		case POWERUP.timeWarp:
			SoundController.sc.PlaySound(SoundController.sc.ac_powerupTimeWarp);
			// FindGameObjectsWithTag returns only active objects, so enemies spawned after this
			// pickup keep their normal speed. The array is kept for restoring speeds at expiry.
			activeEnemies = GameObject.FindGameObjectsWithTag("enemy");
			for (int i = 0; i < activeEnemies.Length; i++) 
			{
				activeEnemies [i].GetComponent <BubbleObjectController> ().SetSpeed (0.1f);
			}
			StartCoroutine (_DeactivatePowerup (POWERUP.timeWarp));
			break;



		}
	}

	/// <summary>
	/// Starts empty, so a time-warp expiry before any pickup loops over nothing.
	/// </summary>
	GameObject[] activeEnemies = new GameObject[0];
	// the pickups of each power-up still running; only the last to end turns it off
	int[] powerupsRunning = new int[(int)POWERUP.end];

	/// <summary>
	/// Example: turret picked up at t=0 and t=2 raises the count to 1, then 2. At t=3 it falls to 1
	/// and the coroutine exits early; at t=5 it reaches 0 and turret mode ends.
	/// </summary>
	private IEnumerator _DeactivatePowerup(POWERUP p_)
	{
		powerupsRunning [(int)p_]++;
		yield return new WaitForSeconds (3);
		powerupsRunning [(int)p_]--;
		if (powerupsRunning [(int)p_] > 0)
		{
			yield break;
		}
		switch (p_) 
		{
		case POWERUP.turret:
			stopMod = 1;
			turretMode = false;
			break;

		case POWERUP.fourWayShot:
				break;

		case POWERUP.fastShot:
			shootTime = shootTimeDefault;
			break;

		case POWERUP.shield:
			break;

		case POWERUP.timeWarp:

			if (activeEnemies.Length > 0) 
			{
				for (int i = 0; i < activeEnemies.Length; i++) {
					activeEnemies [i].GetComponent <BubbleObjectController> ().SetSpeedDefault ();
				}
			}
			break;



		}
	}


	/// <summary>
	/// Adds a flat amount; the multiplier is not applied.
	/// </summary>
	public void AddScore(int s_)
	{
		score += s_;
		UpdateScoreText ();
	}

	public void UpdateScoreToEndlessValue(int s_)
	{
		score = s_;
		UpdateScoreText ();

	}


	public bool ReturnTeleportingState()
	{
		return teleporting;
	}

	/// <summary>
	/// Only raises the flag; TeleportPlayer runs the sequence from the next Update.
	/// </summary>
	public void ActivateTeleport()
	{
		if (!teleporting) {
			teleporting = true;
		}
	}

	public int GetScore()
	{
		return score;
	}



}
