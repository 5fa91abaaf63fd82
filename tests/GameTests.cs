/*
 * Drives the game end to end through the front end's text commands: each test builds the scene,
 * taps buttons, touches and lifts fingers, waits simulated seconds and reads the "show" dump, then
 * checks the texts, the static controllers and the saved preferences. Helpers move the ship and
 * the bubbles directly so shots and collisions happen on cue: Clear parks everything in a corner,
 * Aim puts one target ahead of the ship, Fire and Kill shoot, and Parked and Moved step frames
 * while counting shots or measuring drift. Every test starts from empty preferences and a fixed
 * random seed, and Dispose fails any test in which the engine counted an exception.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job, through the scene that the start builds and the front end's commands.
/// </summary>
public class GameTests : IDisposable {

	/// <summary>
	/// Each command string goes through this front end, and it returns the text that command
	/// produced.
	/// </summary>
	FrontEnd fe = new FrontEnd(null);

	/// <summary>
	/// Tests run one at a time because they share static state: the scene's player, the
	/// controllers' singletons and the preferences.
	/// </summary>
	public GameTests() {
		// Wipes saved records so one test's high score or endless progress cannot leak into the
		// next.
		PlayerPrefs.DeleteAll();
		// A fixed seed makes waves, spawn choices and powerups repeat from run to run, so exact
		// scores and counts can be asserted.
		UnityEngine.Random.InitState(7);
	}

	public void Dispose() {
		// Runs after every test, so a test whose asserts pass still fails if the engine caught an
		// exception along the way.
		Assert.Equal(0, Engine.exceptions);
	}

	/// <summary>
	/// Runs the commands in order and joins their outputs, so a "show" placed among other commands
	/// still reaches the caller's Contains check.
	/// </summary>
	string Do(params string[] commands_) { return string.Concat(commands_.Select(fe.Do)); }

	static Transform Ship { get { return Scene.player.transform; } }

	static BubbleObjectController[] Enemies() { return UnityEngine.Object.FindObjectsOfType<BubbleObjectController>(); }

	static GameController Gc { get { return GameController.gc; } }

	static void WaitFor(Func<bool> done_, float seconds_) {
		// The budget is 50 frames per simulated second, so 10 s allows up to 500 frames; it stops
		// early once the condition holds, and the final assert fails the test if it never did.
		for (int i = 0; i < seconds_ * 50 && !done_(); i++) Engine.Frame();
		Assert.True(done_());
	}

	void StartLevel(bool endless_) {
		Scene.Build();
		Begin(endless_);
	}

	void Begin(bool endless_) {
		// The pre-game screen needs a finger on each half of the screen, here at x 100 and 700,
		// before play starts.
		Do("tap Play", endless_ ? "tap Endless" : "tap Challenge", "touch 100 240 700 240", "wait 0.1", "lift");
	}

	void WaitForWave() {
		// Waits for the opening wave of four large bubbles, then half a second more before the
		// test touches them.
		WaitFor(() => Enemies().Length == 4, 10f);
		Engine.Run(0.5f);
	}

	// freezes the bubbles and puts them and the spawn points in a far corner, the ship on the left
	// heading right
	static void Clear() {
		// A rotation of -90 degrees about z turns the ship's up vector from (0, 1) to (1, 0), so
		// it faces right.
		Ship.position = new Vector3(-5f, -3f, 0f);
		Ship.rotation = Quaternion.Euler(0, 0, -90);
		foreach (BubbleObjectController b in Enemies()) {
			b.SetSpeed(0f);
			b.transform.position = new Vector3(7.5f, 4.5f, 0f);
		}
		// The spawn points move too, so any bubble spawned during the test also lands in the far
		// corner and stays out of the way.
		foreach (SpawnPoint_GotoPos p in UnityEngine.Object.FindObjectsOfType<SpawnPoint_GotoPos>()) p.transform.position = new Vector3(7.5f, 4.5f, 0f);
	}

	// puts the target dist_ ahead of the ship, its inner protection towards the ship or away
	static void Aim(BubbleObjectController target_, float dist_, bool innerFacing_) {
		Clear();
		// With the ship at (-5, -3) facing right and dist_ 3.5, the target ends up at (-1.5, -3).
		target_.transform.position = Ship.position + Ship.up * dist_;
		// An extra 180 degrees turns the target round, so its inner protection faces the ship
		// instead of away from it.
		target_.transform.rotation = Ship.rotation * Quaternion.Euler(0, 0, innerFacing_ ? 180 : 0);
	}

	void Fire() {
		// Two fingers at x 300 and 500 stay down for one frame before the lift, and the half
		// second that follows lets the shot travel to the target.
		Do("touch 300 240 500 240");
		Engine.Frame();
		Do("lift", "wait 0.5");
	}

	// shoots count_ bubbles one by one, each with a body shot
	void Kill(int count_) {
		for (int i = 0; i < count_; i++) {
			// Splits spawn their pieces after a kill, so each round waits until at least one
			// bubble exists before taking the first.
			WaitFor(() => Enemies().Length > 0, 10f);
			BubbleObjectController b = Enemies()[0];
			Aim(b, 3.5f, false);
			Fire();
			// A body shot at 3.5 units must deactivate the bubble within Fire's half second.
			Assert.False(b.gameObject.activeSelf);
		}
	}

	static int Score { get { return PlayerController.pc.GetScore(); } }

	[Fact]
	public void StartScreenShowsTheSavedRecordsAndTheShipFliesAlone() {
		PlayerPrefs.SetInt("HighScore", 120);
		PlayerPrefs.SetInt("BestLevel", 7);
		PlayerPrefs.SetInt("EndlessModeLevel", 4);
		PlayerPrefs.SetInt("EndlessModeScore", 300);
		PlayerPrefs.SetInt("SupporterLevel", 2);
		Scene.Build();
		string s = Do("show");
		Assert.Contains("panels: MainMenu\n", s);
		Assert.Contains("HighScore: 120\n", s);
		Assert.Contains("BestLevel: 7\n", s);
		// The saved endless level 4 is shown as 5, one more than what is stored.
		Assert.Contains("EndlessLevel: 5\n", s);
		Assert.Contains("EndlessScore: 300\n", s);
		Vector3 from = Ship.position;
		Do("wait 3");
		// With no input the ship still travels more than 2 units in 3 seconds on the start screen.
		Assert.True((Ship.position - from).magnitude > 2f);
		Begin(false);
		// A saved supporter level of 2 shows the matching badge once play begins.
		Assert.Contains("Badge2", Do("show"));
	}

	[Fact]
	public void ModeSelectionStartsChallengeAtOneAndResumesEndless() {
		PlayerPrefs.SetInt("EndlessModeLevel", 4);
		PlayerPrefs.SetInt("EndlessModeScore", 300);
		Scene.Build();
		// The tap's output is joined with the dump, but only "show" lists the panels.
		Assert.Contains("panels: GameModeSelection\n", Do("tap Play") + Do("show"));
		Do("tap Challenge");
		string s = Do("show");
		Assert.Contains("Level: I \n", s);
		Assert.Contains("Watermark: [ C H A L L E N G E ]\n", s);
		Do("tap Home", "tap Play", "tap Endless");
		s = Do("show");
		// The saved endless level 4 resumes as level V, the same one-higher rule as on the start
		// screen.
		Assert.Contains("Level: V \n", s);
		Assert.Contains("Watermark: [ E N D L E S S ]\n", s);
		Assert.Contains("Score: 300\n", s);
	}

	[Fact]
	public void PreGameStartsOnlyWithFingersOnBothHalvesAndNoSharePanel() {
		Scene.Build();
		// Both fingers are on the left half, at x 100 and 300, so play must not start.
		Do("tap Play", "tap Challenge", "touch 100 240 300 240", "wait 0.2");
		Assert.Equal(GAME_STATE.inPreGameScreen, Gc.CurrentGameState());
		// With the share panel open, even fingers on both halves must leave the game in the
		// pre-game screen until Close is tapped.
		UIController.ui.everyplayUI.SetActive(true);
		Do("touch 700 240 100 240", "wait 0.2");
		Assert.Equal(GAME_STATE.inPreGameScreen, Gc.CurrentGameState());
		Do("tap Close", "wait 0.1");
		Assert.Equal(GAME_STATE.inGame, Gc.CurrentGameState());
		Assert.Contains("panels: InGame\n", Do("show"));
	}

	[Fact]
	public void PlaySpawnsTheWaveTurnsShootsAndSplits() {
		PlayerPrefs.SetInt("EndlessModeLevel", 30);
		StartLevel(true);
		Do("wait 2.5");
		Assert.False(Gc.spawner.activeSelf);
		// Endless level 30 is used here; after 2.5 s the spawner is off and the dump lists 28
		// spawn points.
		Assert.Contains("spawn points: 28 ", Do("show"));
		WaitForWave();
		BubbleObjectController[] wave = Enemies();
		Assert.All(wave, b => Assert.Equal(ENEMY_SIZE.largeEnemy, b.size));
		// Exactly one bubble of the wave carries the outer shield.
		Assert.Single(wave, b => b.GetOuterProtectionStatus());

		// one finger turns the ship towards its side
		Quaternion before = Ship.rotation;
		Do("touch 100 240", "wait 0.5", "lift");
		// A single finger on the left half turns the ship by 90 degrees in half a second, measured
		// counterclockwise by Angle.
		Assert.Equal(90f, Angle(before, Ship.rotation), 0);

		// the laser strips the shield, then marks the bubble hit through its inner protection
		BubbleObjectController shielded = wave.Single(b => b.GetOuterProtectionStatus());
		Aim(shielded, 3.5f, true);
		Fire();
		// The first shot at the inner side only strips the shield and does not mark the bubble
		// hit; the second shot does.
		Assert.False(shielded.GetOuterProtectionStatus());
		Assert.False(shielded.ReturnHitStatus());
		Aim(shielded, 3.5f, true);
		Fire();
		Assert.True(shielded.ReturnHitStatus());

		// a body shot destroys the bubble, which splits into two of the next size
		BubbleObjectController body = wave.First(b => b != shielded);
		Aim(body, 3.5f, false);
		Fire();
		Assert.False(body.gameObject.activeSelf);
		// The two new medium bubbles keep the type of the bubble that split.
		Assert.Equal(2, Enemies().Count(b => b.size == ENEMY_SIZE.mediumEnemy && b.type == body.type));
		Assert.Equal(10, Score);
		BubbleObjectController second = Enemies().First(b => b.size == ENEMY_SIZE.mediumEnemy);
		Aim(second, 3.5f, false);
		Fire();
		// The first kill gives 10 and the second adds 20, so the score is 30.
		Assert.Equal(10 + 10 * 2, Score);

		// an enemy shot shot down gives 4
		GameObject shot = ObjectPool.pool.ReturnObject(POOL_TYPE.projectileEnemy);
		Aim(shielded, 3.5f, false);
		// The bubble moves away so the laser meets the enemy shot placed 3 units ahead instead.
		shielded.transform.position = new Vector3(7.5f, 4.5f, 0f);
		shot.transform.position = Ship.position + Ship.up * 3f;
		shot.transform.rotation = Ship.rotation;
		shot.SetActive(true);
		Fire();
		Assert.False(shot.activeSelf);
		// Shooting down the enemy shot adds 4 to the 30, giving 34.
		Assert.Equal(34, Score);

		// flying through a hit bubble destroys it
		shielded.transform.position = Ship.position;
		Engine.Frame();
		Assert.False(shielded.gameObject.activeSelf);
		// Ramming a bubble already marked hit destroys it and costs no life, so lives stay at 4.
		Assert.Equal(4, Gc.lives);

		// a shot leaving the top edge hits from the bottom
		BubbleObjectController low = Enemies().First();
		Aim(low, 3f, false);
		// The ship sits near the top at (0, 4) facing up, with the target at (0, -4), so the shot
		// has to cross the top edge to reach it.
		Ship.position = new Vector3(0f, 4f, 0f);
		Ship.rotation = Quaternion.identity;
		low.transform.position = new Vector3(0f, -4f, 0f);
		Fire();
		Assert.False(low.gameObject.activeSelf);
	}

	static float Angle(Quaternion a_, Quaternion b_) {
		Vector3 u = a_ * Vector3.up, v = b_ * Vector3.up;
		// Atan2 of the cross and dot products of the two up vectors gives the signed angle in
		// degrees; from up (0, 1) to left (-1, 0) the cross is 1 and the dot 0, so the result is
		// +90.
		return (float)Math.Round(Mathf.Atan2(u.x * v.y - u.y * v.x, u.x * v.x + u.y * v.y) * Mathf.Rad2Deg);
	}

	void TakePowerup(POWERUP type_) {
		// The child is picked by the enum's number, so the children of the powerup parent must be
		// in the same order as POWERUP.
		GameObject p = ObjectPool.pool.powerUpParent.transform.GetChild((int)type_).gameObject;
		p.transform.position = Ship.position;
		p.SetActive(true);
		Engine.Frame();
		// Put on the ship for one frame, the powerup must be picked up and deactivated.
		Assert.False(p.activeSelf);
	}

	[Fact]
	public void PowerupsWorkAndWearOff() {
		StartLevel(false);
		WaitForWave();
		Clear();

		// turret: the ship stops and fires by itself for 3 s
		TakePowerup(POWERUP.turret);
		Assert.Contains("+turret", Do("show"));
		Vector3 at = Ship.position;
		Do("wait 1");
		// During the turret's first second the ship does not move at all, yet a laser shot
		// appears.
		Assert.Equal(at, Ship.position);
		Assert.Contains("laser: ", Do("show"));
		Do("wait 2.5");
		// By 3.5 s the turret has worn off and the ship moves again.
		Assert.NotEqual(at, Ship.position);

		// four-way shot: four projectiles at 45, 135, 225 and 315 degrees
		Ship.position = new Vector3(-5f, -3f, 0f);
		Ship.rotation = Quaternion.identity;
		TakePowerup(POWERUP.fourWayShot);
		// The dump lists one "four-way shot:" line per projectile, and four are expected.
		Assert.Equal(4, Do("show").Split('\n').Count(l => l.StartsWith("four-way shot:")));

		// fast shot: twice the shots while fingers stay down
		Assert.Equal(0, Parked(3f, false));
		Assert.Equal(2, Parked(1f, true));
		TakePowerup(POWERUP.fastShot);
		Assert.Equal(4, Parked(1f, true));
		Parked(3f, false);
		Assert.Equal(2, Parked(1f, true));

		// shield: absorbs one hit, which destroys the bubble
		TakePowerup(POWERUP.shield);
		Assert.Contains("visible shield,", Do("show"));
		BubbleObjectController rammed = Enemies().First();
		rammed.transform.position = Ship.position;
		Engine.Frame();
		// With the shield up, a bubble moved onto the ship is destroyed, the shield disappears
		// from the dump and the ship survives.
		Assert.False(rammed.gameObject.activeSelf);
		Assert.DoesNotContain("visible shield,", Do("show"));
		Assert.False(PlayerController.pc.ReturnPlayerDeadStatus());

		// vortex: a trap where the ship was, which marks the bubbles it meets hit
		TakePowerup(POWERUP.vortex);
		// Shots carry Trap_powerup as well, so the vortex is the one trap without
		// Projectile01Controller.
		GameObject trap = UnityEngine.Object.FindObjectsOfType<Trap_powerup>().Single(t => t.GetComponent<Projectile01Controller>() == null).gameObject;
		BubbleObjectController trapped = Enemies().First();
		trapped.transform.position = trap.transform.position + Vector3.up * 1.2f;
		Engine.Frame();
		Assert.True(trapped.ReturnHitStatus());
		Parked(5f, false);
		// After 5 more seconds the vortex is gone.
		Assert.False(trap.activeSelf);

		// time warp: the bubbles crawl for 3 s, then move at their speed again
		Clear();
		TakePowerup(POWERUP.timeWarp);
		BubbleObjectController slow = Enemies().First();
		// Under time warp a bubble drifts only 0.05 to 0.15 units in a second.
		Assert.InRange(Moved(slow, 1f), 0.05f, 0.15f);
		// Spending 2.5 more seconds here brings the total past the warp's 3 s, so the next second
		// is measured at normal speed, 0.9 to 1.1 units.
		Moved(slow, 2.5f);
		Assert.InRange(Moved(slow, 1f), 0.9f, 1.1f);
	}

	float Moved(BubbleObjectController b_, float seconds_) {
		// Each measurement starts the bubble from (6, 3), so the result is the distance moved in
		// this call alone.
		Vector3 from = new Vector3(6f, 3f, 0f);
		b_.transform.position = from;
		for (int i = 0; i < seconds_ * 50; i++) {
			// The ship is pinned every frame so it cannot drift into the bubble and collide with
			// it.
			Ship.position = new Vector3(-5f, -3f, 0f);
			Engine.Frame();
		}
		return (b_.transform.position - from).magnitude;
	}

	// keeps the ship and the bubbles where Clear puts them and counts the ship's shots
	int Parked(float seconds_, bool fingers_) {
		// Only the first player projectile in the pool is watched; a shot counts each time it goes
		// from inactive before a frame to active after it.
		GameObject laser = ObjectPool.pool.ReturnObjectByIndex(POOL_TYPE.projectilePlayer, 0);
		int shots = 0;
		Do(fingers_ ? "touch 300 240 500 240" : "lift");
		for (int i = 0; i < seconds_ * 50; i++) {
			// Clear runs every frame because the ship and new bubbles would otherwise move during
			// the count.
			Clear();
			bool was = laser.activeSelf;
			Engine.Frame();
			if (!was && laser.activeSelf) shots++;
		}
		Do("lift");
		return shots;
	}

	[Fact]
	public void ShakeTeleportsInPlayButNotBeforeItAndTheSliderSetsTheThreshold() {
		Scene.Build();
		Do("tap Play", "tap Challenge", "wait 1", "shake");
		// A shake during the pre-game screen does not teleport; the same shake in play does.
		Assert.False(PlayerController.pc.ReturnTeleportingState());
		Do("touch 100 240 700 240", "wait 1", "lift", "shake");
		Assert.True(PlayerController.pc.ReturnTeleportingState());

		Scene.Build();
		// The second build starts from the menu; a threshold of 8 ignores the shake, while 2 lets
		// it teleport.
		Do("tap Settings", "wait 1", "slide ShakeSensitivity 8");
		Assert.Contains("ShakeSensitivityValue: 8\n", Do("show"));
		Do("shake");
		Assert.False(PlayerController.pc.ReturnTeleportingState());
		Do("slide ShakeSensitivity 2");
		Assert.Contains("ShakeSensitivityValue: 2\n", Do("show"));
		Do("shake");
		Assert.True(PlayerController.pc.ReturnTeleportingState());
	}

	[Fact]
	public void DeathCostsALifeAndGameOverSavesTheHighScoreAndResets() {
		StartLevel(false);
		WaitForWave();
		Kill(1);
		BubbleObjectController killer = Enemies().First();
		killer.transform.position = Ship.position;
		Engine.Frame();
		Assert.True(PlayerController.pc.ReturnPlayerDeadStatus());
		// Dying takes the lives from 4 to 3, and the icons then run from Life2 to Life5.
		Assert.Equal(3, Gc.lives);
		Assert.Contains("images: Life2, Life3, Life4, Life5\n", Do("show"));
		Do("wait 3.5");
		Assert.Equal(GAME_STATE.inPreGameScreen, Gc.CurrentGameState());
		// The score of 10 from the one kill survives the death.
		Assert.Equal(10, Score);

		// With no lives left, the next death ends the game.
		Gc.lives = 0;
		Do("touch 100 240 700 240", "wait 0.1", "lift");
		WaitForWave();
		Enemies().First().transform.position = Ship.position;
		Engine.Frame();
		Do("wait 0.1");
		Assert.Contains("GameOver: game over", Do("show"));
		Do("wait 5");
		Assert.Equal(GAME_STATE.inPreGameScreen, Gc.CurrentGameState());
		// Game over saves the score of 10 as the high score, then resets the score to 0, the level
		// to 0 and the lives to 4.
		Assert.Equal(10, PlayerPrefs.GetInt("HighScore", 0));
		Assert.Equal(0, Score);
		Assert.Equal(0, Gc.level);
		Assert.Equal(4, Gc.lives);
	}

	[Fact]
	public void CompletingALevelGivesALifeAndAdvancesAndSavesTheBestLevel() {
		StartLevel(false);
		WaitForWave();
		Gc.lives = 2;
		// 28 body kills clear the first challenge wave, and the lives go from 2 to 3.
		Kill(28);
		string s = Do("show");
		Assert.Contains("LevelCompleted: level completed", s);
		Assert.Contains("ExtraLife: extra life", s);
		Do("wait 3");
		Assert.Equal(3, Gc.lives);
		Assert.Contains("Level: I I \n", Do("show"));
		Assert.Equal(1, PlayerPrefs.GetInt("BestLevel", 0));
		// A challenge run saves the best level but leaves endless progress untouched.
		Assert.Equal(0, PlayerPrefs.GetInt("EndlessModeLevel", 0));
	}

	[Fact]
	public void SharePanelFollowsACompletedLevelOrARunOfKillsAndRecordingRunsInPlay() {
		StartLevel(true);
		// In endless play the replay is being recorded, and it stops once the level is complete.
		Assert.True(Everyplay.IsRecording());
		WaitForWave();
		Kill(28);
		Do("wait 3");
		Assert.False(Everyplay.IsRecording());
		string s = Do("show");
		Assert.Contains("panels: PreGame, InGame, Share\n", s);
		Assert.Contains("ShareLevelComplete", s);
		Assert.DoesNotContain("ShareRippedOff", s);
		Assert.Equal(1, PlayerPrefs.GetInt("EndlessModeLevel", 0));
		Assert.Equal(Score, PlayerPrefs.GetInt("EndlessModeScore", 0));
		// Every one of the 28 kills is worth at least 10, so the score is at least 280.
		Assert.True(Score >= 280);
		System.IO.StringWriter log = new System.IO.StringWriter();
		System.IO.TextWriter console = Console.Out;
		Console.SetOut(log);
		// The share message goes to the console, so the output is captured here; finally puts the
		// console back even if the tap throws.
		try { Do("tap ShareReplay"); } finally { Console.SetOut(console); }
		Assert.Contains("Everyplay: sharing the last recording", log.ToString());

		Do("tap Close", "touch 100 240 700 240", "wait 0.1", "lift");
		WaitForWave();
		Kill(11);
		Enemies().First().transform.position = Ship.position;
		Engine.Frame();
		Do("wait 3.5");
		s = Do("show");
		// A death after 11 kills swaps the share panel's content from level complete to ripped
		// off.
		Assert.Contains("ShareRippedOff", s);
		Assert.DoesNotContain("ShareLevelComplete", s);
	}

	[Fact]
	public void SupportIsDeclinedByTheStoreAndAPaidPurchaseRaisesTheBadge() {
		Scene.Build();
		Do("tap Support");
		string s = Do("show");
		// The store gives no prices, so every price shows placeholder dashes.
		Assert.Contains("Price1: -.--\n", s);
		Assert.Contains("Price3: -.--\n", s);
		Do("tap Support2", "tap Restore");
		// A declined purchase and a restore both leave the supporter level at 0.
		Assert.Equal(0, PlayerPrefs.GetInt("SupporterLevel", 0));

		// a paid purchase, played by the test itself
		Purchaser purchaser = UnityEngine.Object.FindObjectsOfType<Purchaser>().Single();
		Product paid = new Product { definition = new ProductDefinition { id = "ThwartSupport_2" } };
		purchaser.ProcessPurchase(new PurchaseEventArgs(paid));
		Assert.Equal(2, PlayerPrefs.GetInt("SupporterLevel", 0));
		Assert.True(UIController.ui.supporterBadge2.gameObject.activeSelf);
		paid.definition.id = "ThwartSupport_1";
		purchaser.ProcessPurchase(new PurchaseEventArgs(paid));
		// A later purchase of a lower tier does not lower the saved level or hide the higher
		// badge.
		Assert.Equal(2, PlayerPrefs.GetInt("SupporterLevel", 0));
		Assert.True(UIController.ui.supporterBadge2.gameObject.activeSelf);
	}

	[Fact]
	public void HowToPlayStepsThroughItsInstructions() {
		Scene.Build();
		Do("tap HowTo", "wait 1");
		Assert.Contains("Instruction1", Do("show"));
		// Continue cannot be tapped until the instructions reach their last step.
		Assert.Contains("Continue is not on the screen", Do("tap Continue"));
		Do("touch 100 240", "wait 0.6", "lift");
		Assert.Contains("Instruction2", Do("show"));
		Assert.DoesNotContain("Instruction3", Do("show"));
		Do("touch 100 240 700 240", "wait 0.6", "lift");
		Assert.Contains("Instruction3", Do("show"));
		// Continue works only after the last instruction, which follows a shake.
		Do("wait 1", "shake", "wait 0.6", "tap Continue");
		Assert.Contains("panels: MainMenu\n", Do("show"));
	}

	[Fact]
	public void ResetEndlessProgress() {
		PlayerPrefs.SetInt("EndlessModeLevel", 4);
		PlayerPrefs.SetInt("EndlessModeScore", 300);
		Scene.Build();
		Do("tap Play", "tap ResetEndless", "tap Home");
		string s = Do("show");
		// The endless level shown is the saved level plus one, so resetting to 0 displays 1.
		Assert.Contains("EndlessLevel: 1\n", s);
		Assert.Contains("EndlessScore: 0\n", s);
		Assert.Equal(0, PlayerPrefs.GetInt("EndlessModeScore", -1));
	}

	[Fact]
	public void SoundFadesAndPlaysTheSongQueue() {
		Scene.Build();
		Do("wait 1.5");
		SoundController sc = SoundController.sc;
		AudioSource music = sc.reserved_audio_source;
		Assert.True(music.isPlaying);
		sc.FadeOutAudioSource(music, 2f);
		Do("wait 0.25");
		// A quarter second into the fade the volume sits between 0.4 and 0.6, and by 0.55 s the
		// music has stopped.
		Assert.InRange(music.volume, 0.4f, 0.6f);
		Do("wait 0.3");
		Assert.False(music.isPlaying);
		sc.FadeInAudioSource(music, 0.5f, 1f);
		Do("wait 0.6");
		Assert.True(music.isPlaying);
		// The fade-in brings the volume to exactly 0.5 within 0.6 s.
		Assert.Equal(0.5f, music.volume);

		// a clip played once and finished plays again
		AudioClip blip = new AudioClip("blip", 0.1f);
		sc.PlaySoundOnce(blip);
		Do("wait 0.2");
		// The 0.1 s clip has finished after 0.2 s, so playing it once more starts it again.
		sc.PlaySoundOnce(blip);
		Assert.Contains("blip", Do("show"));

		sc.AddSoundToSong(sc.hatList, new AudioClip("hat", 0.2f));
		// The queued hat must leave the list within 0.6 s, which is 30 frames.
		WaitFor(() => sc.hatList.Count == 0, 0.6f);
		Assert.Contains("sounds: hat", Do("show"));
	}

	// the rules that the jobs rest on

	[Fact]
	public void RomanNumeralsAreSpacedAndEmptyBelowOne() {
		Scene.Build();
		TextController txt = TextController.txt;
		Assert.Equal("I ", txt.ConvertInt2Roman(1));
		Assert.Equal("X I V ", txt.ConvertInt2Roman(14));
		Assert.Equal("M C M X C I X ", txt.ConvertInt2Roman(1999));
		// Each numeral letter is followed by a space, and 0 yields an empty string.
		Assert.Equal("", txt.ConvertInt2Roman(0));
	}

	[Fact]
	public void LivesIconsCountFromTheEndAndZeroLivesShowsOne() {
		StartLevel(false);
		(int lives, string shown)[] cases = { (4, "Life1, Life2, Life3, Life4, Life5"), (1, "Life4, Life5"), (0, "Life5"), (-1, "") };
		foreach ((int lives, string shown) in cases) {
			Gc.lives = lives;
			UIController.ui.UpdatePlayerLivesUI();
			Assert.Contains("images: " + shown + "\n", Do("show"));
		}
	}

	[Fact]
	public void PoolsHandOutFirstInactiveObjectsAndNoPowerupTwiceInARow() {
		Scene.Build();
		ObjectPool pool = ObjectPool.pool;
		GameObject last = null;
		for (int i = 0; i < 30; i++) {
			GameObject p = pool.ReturnObject(POOL_TYPE.powerUp);
			// Across 30 draws the powerup pool never hands out the same object twice in a row.
			Assert.NotEqual(last, p);
			last = p;
		}

		GameObject first = pool.ReturnObject(POOL_TYPE.trap);
		// Handing out an object does not activate it, so the same first inactive trap comes back
		// until it is activated.
		Assert.Same(first, pool.ReturnObject(POOL_TYPE.trap));
		for (int i = 0; i < 4; i++) pool.ReturnObject(POOL_TYPE.trap).SetActive(true);
		// The loop activates four traps, the first among them, and then none is left, so the trap
		// pool holds four.
		Assert.Null(pool.ReturnObject(POOL_TYPE.trap));
		first.SetActive(false);
		Assert.Same(first, pool.ReturnObject(POOL_TYPE.trap));

		// spawn points 0 to 3 are for large bubbles, the rest for the smaller ones
		GameObject point5 = pool.ReturnObjectByIndex(POOL_TYPE.enemyPositionIndicator, 5);
		point5.SetActive(true);
		// Only point 5 is active, which serves small bubbles; large bubbles take points 0 to 3
		// only.
		Assert.Null(pool.ReturnActiveObject(POOL_TYPE.enemyPositionIndicator, ENEMY_SIZE.largeEnemy));
		Assert.Same(point5, pool.ReturnActiveObject(POOL_TYPE.enemyPositionIndicator, ENEMY_SIZE.smallEnemy));
		GameObject point2 = pool.ReturnObjectByIndex(POOL_TYPE.enemyPositionIndicator, 2);
		point2.SetActive(true);
		Assert.Same(point2, pool.ReturnActiveObject(POOL_TYPE.enemyPositionIndicator, ENEMY_SIZE.largeEnemy));
	}

	[Fact]
	public void ShipWrapsAtTheEdgesAndTheMirrorStaysOneScreenRightOfIt() {
		Scene.Build();
		Do("wait 1");
		Ship.position = new Vector3(Gc.boundaryRH + 0.1f, 1f, 0f);
		Engine.Frame();
		// Passing the right boundary moves the ship to the left edge, and passing the lower one
		// moves it to the top.
		Assert.True(Ship.position.x < Gc.boundaryLH + 0.2f);
		Ship.position = new Vector3(0f, Gc.boundaryLWR - 0.1f, 0f);
		Engine.Frame();
		Assert.True(Ship.position.y > Gc.boundaryUPR - 0.2f);

		for (int i = 0; i < 25; i++) {
			Ship.position = new Vector3(Gc.boundaryLH + 0.2f, 1f, 0f);
			Engine.Frame();
			// Over 25 frames the mirror copy keeps an x exactly 2 * boundaryRH to the right of the
			// ship.
			Assert.Equal(Ship.position.x + 2f * Gc.boundaryRH, Scene.mirror.transform.position.x, 3);
		}
	}

	[Fact]
	public void EachQuickKillRaisesTheMultiplierWhichFallsByOneAsEachWindowEnds() {
		StartLevel(false);
		Do("wait 1");
		for (int i = 0; i < 3; i++) {
			Clear();
			GameObject shot = ObjectPool.pool.ReturnObject(POOL_TYPE.projectileEnemy);
			shot.transform.position = Ship.position + Ship.up * 3f;
			shot.transform.rotation = Ship.rotation;
			shot.SetActive(true);
			Fire();
		}
		// Three enemy shots at 4 each give 12 while the bonus climbs to 3.
		Assert.Equal(12, Score);
		Assert.Contains("Bonus: 3\n", Do("show"));
		Parked(2.6f, false);
		// After 2.6 s the bonus is 2; it is still 2 at 3.6 s and drops to 1 by 4.2 s.
		Assert.Contains("Bonus: 2\n", Do("show"));
		Parked(1f, false);
		Assert.Contains("Bonus: 2\n", Do("show"));
		Parked(0.6f, false);
		Assert.Contains("Bonus: 1\n", Do("show"));
	}

	[Fact]
	public void LevelsPastTheLastFixedWaveStayOnTheRandomWave() {
		Scene.Build();
		// The fixed waves stop at 150, so level 150 is the random wave.
		Assert.Equal(150, Gc.numberOfLevels);
		Gc.SetEndlessMode(true);
		Gc.level = 149;
		Gc.AdvanceLevel();
		Assert.Equal(150, Gc.level);
		Gc.AdvanceLevel();
		Assert.Equal(150, Gc.level);
		// Advancing from 150 keeps the level at 150 but still saves 151 for endless mode, and 151
		// shows as C L I.
		Assert.Equal(151, PlayerPrefs.GetInt("EndlessModeLevel", 0));
		Do("wait 0.1");
		Assert.Contains("Level: C L I \n", Do("show"));

		// an endless run saved past the last fixed wave resumes on the random wave
		Do("tap Home", "tap Play", "tap Endless", "touch 100 240 700 240", "wait 0.1", "lift");
		// The saved endless level of 151 resumes on level 150, and that random wave still spawns
		// bubbles.
		Assert.Equal(150, Gc.level);
		WaitFor(() => Enemies().Length > 0, 6f);
	}
}
