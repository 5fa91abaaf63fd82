/*
 * Builds the whole game scene in code while Engine.loading keeps every script asleep, so all
 * fields are set before any Awake runs. It makes the camera, one object that carries the game's
 * controllers, the ship with its mirror, and the spawner. It also makes the inactive prefabs and
 * parent objects handed to ObjectPool, one power-up of each kind, and the UI panels. Engine.Load
 * then wakes the active objects in the order they were made, and one Frame runs their Start. The
 * static lists record panels, buttons and sliders, and FrontEnd finds controls by name in them, so
 * Build must run before any command.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

/// <summary>
/// Builds the scene's objects in code and sets their fields, as the engine would load them and the
/// inspector would set them. Art and sounds are blank placeholders.
/// </summary>
public static class Scene {

	/// <summary>
	/// Parent of every panel; BuildUI sets it before its first Panel call, which needs it.
	/// </summary>
	public static GameObject ui;
	/// <summary>
	/// Set before BuildUI, which hands it to the extra-life text, and read by FrontEnd's show.
	/// </summary>
	public static GameObject player;
	public static GameObject mirror;
	/// <summary>
	/// These static lists are not touched by Engine.Unload, so Build clears them itself. Names
	/// repeat across panels, such as the several Home buttons.
	/// </summary>
	public static List<GameObject> panels = new List<GameObject>();
	public static List<Button> buttons = new List<Button>();
	public static List<Slider> sliders = new List<Slider>();

	/// <summary>
	/// Worked out once, when Scene is first used, and given to the enemies, their protections and
	/// the enemy shots.
	/// </summary>
	static int enemyLayer = LayerMask.NameToLayer ("Enemy");

	/// <summary>
	/// Unloads whatever ran before, builds the scene, wakes it and runs its first frame.
	/// </summary>
	public static void Build () {
		// Unload comes first so that nothing from an earlier build stays in the engine's object
		// list.
		Engine.Unload ();
		panels.Clear ();
		buttons.Clear ();
		sliders.Clear ();
		// While loading, AddComponent wakes nothing and SetActive sends no messages, so a
		// component such as SkinController gets bubble_skin01 before its Awake runs.
		Engine.loading = true;
		Screen.width = 800;
		Screen.height = 480;

		GameObject cam = Make ("Main Camera", null, "MainCamera");
		// An orthographic size of 5 makes the view 10 world units tall; at 800 by 480 it is about
		// 16.7 units wide, centred on the origin.
		cam.transform.position = new Vector3 (0, 0, -10);
		cam.AddComponent<Camera> ().orthographicSize = 5f;

		// the controllers, on one object
		GameObject controllers = Make ("GameController");
		// Load wakes these in the order they are added, so GameController's Awake runs before
		// ObjectPool's and before the others on this object.
		GameController gc = controllers.AddComponent<GameController> ();
		ObjectPool pool = controllers.AddComponent<ObjectPool> ();
		SoundController sc = controllers.AddComponent<SoundController> ();
		controllers.AddComponent<ShakeDetection> ();
		controllers.AddComponent<SkinController> ().bubble_skin01 = new Sprite ("bubble");
		BackgroundController bg = controllers.AddComponent<BackgroundController> ();
		controllers.AddComponent<EveryPlay_CustomController> ();
		Purchaser purchaser = controllers.AddComponent<Purchaser> ();

		// Each clip has a name and a length in seconds; the ambience clip runs 15 s.
		sc.ac_shoot = Clip ("shoot", 0.2f);
		sc.ac_shoot_hihat = Clip ("hihat", 0.1f);
		sc.ac_bubble = Clip ("bubble", 0.3f);
		sc.ac_enemyDestroyInstantKill = Clip ("instant kill", 0.5f);
		sc.ac_enemyDestroyFlyThrough = Clip ("fly through", 0.5f);
		sc.ac_enemyProjectileDestroy = Clip ("shot destroyed", 0.3f);
		sc.ac_powerupShield = Clip ("shield", 0.5f);
		sc.ac_powerupFourWayShot = Clip ("four-way shot", 0.5f);
		sc.ac_powerupTimeWarp = Clip ("time warp", 0.5f);
		sc.ac_powerupTurret = Clip ("turret", 0.5f);
		sc.ac_powerupFasterShoot = Clip ("fast shot", 0.5f);
		sc.ac_powerupTrap = Clip ("vortex", 0.5f);
		sc.ambienceList.Add (Clip ("ambience", 15f));
		AudioSource music = Make ("Music").AddComponent<AudioSource> ();
		// The music source does not start on its own when it is woken.
		music.playOnAwake = false;
		sc.reserved_audio_source = music;

		// All three backgrounds start active, and in that state show reports Background1.
		for (int i = 1; i <= 3; i++) {
			GameObject back = Make ("Background" + i);
			back.AddComponent<SpriteRenderer> ().sprite = new Sprite ("background " + i);
			bg.backgrounds.Add (back);
		}

		// the ship
		player = Make ("Player", null, "Player");
		// The ship starts two units below the centre.
		player.transform.position = Vector3.up * -2f;
		player.AddComponent<SpriteRenderer> ().sprite = new Sprite ("ship");
		player.AddComponent<Rigidbody2D> ();
		player.AddComponent<PolygonCollider2D> ().radius = 0.3f;
		PlayerController pc = player.AddComponent<PlayerController> ();
		pc.speed = 150f;
		pc.torque = 180f;
		// The shield is an inactive child of the ship, so the first show prints no shield.
		pc.shieldGO = Make ("Shield", player, "Untagged", false);
		pc.shieldGO.AddComponent<SpriteRenderer> ().sprite = new Sprite ("shield");
		// Effects are made inactive and without a parent, so they stay asleep as templates.
		pc.teleportOutEffectPrefab = Effect ("TeleportOut", null, 0.5f, null);
		pc.teleportInEffectPrefab = Effect ("TeleportIn", null, 0.5f, null);
		pc.playerExplosion = Effect ("PlayerExplosion", null, 1f, Clip ("ship explosion", 1f));
		player.AddComponent<PlayerRandomFlyAround> ();
		player.AddComponent<ObjectBoundaryController> ();
		// The mirror is a child at the ship's centre, and its script is pointed back at the ship.
		mirror = Make ("Mirror", player);
		mirror.AddComponent<SpriteRenderer> ().sprite = new Sprite ("ship");
		mirror.AddComponent<MirrorParentScreenEdge> ().edgeMirrorObject = player;

		// the spawner that bursts at the start of a level
		GameObject spawner = Make ("Spawner");
		SpawnerController spawn = spawner.AddComponent<SpawnerController> ();
		spawn.outerLayer_01 = Art ("OuterLayer1", spawner);
		spawn.outerLayer_02 = Art ("OuterLayer2", spawner);
		spawn.outerLayer_03 = Art ("OuterLayer3", spawner);
		spawn.centreEgg = Art ("CentreEgg", spawner);
		spawn.explode_01 = Effect ("Explode1", spawner, 1f, null);
		spawn.explode_02 = Effect ("Explode2", spawner, 1f, null);
		spawn.explode_03 = Effect ("Explode3", spawner, 1f, null);
		spawn.explode_04 = Effect ("Explode4", spawner, 1f, null);
		gc.player = player;
		gc.spawner = spawner;

		// the prefabs, kept inactive
		pool.floaterEnemyPrefab = Bubble ("Floater", POOL_TYPE.floater, 1f);
		pool.chaserEnemyPrefab = Bubble ("Chaser", POOL_TYPE.chaser, 0.7f);
		pool.armedFloaterEnemyPrefab = Bubble ("ArmedFloater", POOL_TYPE.armedFloater, 1f);
		pool.armedChaserEnemyPrefab = Bubble ("ArmedChaser", POOL_TYPE.armedChaser, 0.7f);

		// An inactive template; its Marker child is switched off too, and copies keep that flag,
		// so a new spawn point shows no marker at first.
		GameObject point = Make ("SpawnPoint", null, "spawnPoint", false);
		point.AddComponent<SpawnPoint_GotoPos> ();
		point.AddComponent<SpinObject> ();
		Art ("Marker", point).SetActive (false);
		pool.spawnPointPrefab = point;

		// Art makes objects active, so each prefab is switched off before its scripts are added.
		// Load skips inactive objects, so prefab scripts never wake; only active copies made from
		// them do.
		GameObject laser = Art ("Laser", null);
		laser.SetActive (false);
		laser.AddComponent<Projectile01Controller> ();
		pool.projectilePlayerPrefab = laser;

		// The enemy shot carries the projectileEnemy tag and the Enemy layer.
		GameObject shot = Art ("EnemyShot", null, "projectileEnemy");
		shot.SetActive (false);
		shot.layer = enemyLayer;
		shot.AddComponent<CircleCollider2D> ().radius = 0.15f;
		shot.AddComponent<Projectile02Controller> ();
		pool.projectileEnemyPrefab = shot;

		// The four-way shot is a Projectile01Controller at the slower speed of 8 with a
		// Trap_powerup beside it, the pair FrontEnd uses to tell it from a laser.
		GameObject fourWay = Art ("FourWayShot", null);
		fourWay.SetActive (false);
		fourWay.AddComponent<CircleCollider2D> ().radius = 0.2f;
		fourWay.AddComponent<Projectile01Controller> ().speed = 8f;
		fourWay.AddComponent<Trap_powerup> ();
		pool.fourWayProjectilePrefab = fourWay;

		GameObject trap = Art ("Trap", null);
		trap.SetActive (false);
		trap.AddComponent<CircleCollider2D> ().radius = 1f;
		trap.AddComponent<Trap_powerup> ();
		trap.AddComponent<SpinObject> ();
		pool.trapPrefab = trap;

		// Only the three protection explosions carry a sound clip.
		pool.particleEffect_HitPrefab = Effect ("Hit", null, 0.3f, null);
		pool.particleEffect_OuterProtExplosionPrefab = Effect ("OuterExplosion", null, 0.5f, Clip ("outer pop", 0.3f));
		pool.particleEffect_InnerProtExplosionPrefab = Effect ("InnerExplosion", null, 0.5f, Clip ("inner pop", 0.3f));
		pool.particleEffect_CircleProtExplosionPrefab = Effect ("CircleExplosion", null, 0.5f, Clip ("circle pop", 0.3f));
		pool.playerEngineEffectPrefab = Effect ("EnginePuff", null, 0.3f, null);

		// the pools' parents
		pool.floater_LargePoolParent = Make ("FloaterLarge");
		pool.chaser_LargePoolParent = Make ("ChaserLarge");
		pool.armedFloater_LargePoolParent = Make ("ArmedFloaterLarge");
		pool.armedChaser_LargePoolParent = Make ("ArmedChaserLarge");
		pool.floater_MediumPoolParent = Make ("FloaterMedium");
		pool.chaser_MediumPoolParent = Make ("ChaserMedium");
		pool.armedFloater_MediumPoolParent = Make ("ArmedFloaterMedium");
		pool.armedChaser_MediumPoolParent = Make ("ArmedChaserMedium");
		pool.floater_SmallPoolParent = Make ("FloaterSmall");
		pool.chaser_SmallPoolParent = Make ("ChaserSmall");
		pool.armedFloater_SmallPoolParent = Make ("ArmedFloaterSmall");
		pool.armedChaser_SmallPoolParent = Make ("ArmedChaserSmall");
		pool.projectile01Parent = Make ("Lasers");
		pool.projectile02Parent = Make ("EnemyShots");
		pool.enemyPositionIndicatorParent = Make ("SpawnPoints");
		pool.particleEffect_HitParent = Make ("Hits");
		pool.particleEffect_OuterProtExplosionParent = Make ("OuterExplosions");
		pool.particleEffect_InnerProtExplosionParent = Make ("InnerExplosions");
		pool.particleEffect_CircleProtExplosionParent = Make ("CircleExplosions");
		pool.playerEngineEffectParent = Make ("EnginePuffs");
		pool.fourWayProjectileParent = Make ("FourWayShots");
		pool.trapParent = Make ("Traps");

		// one power-up of each kind, under their pool's parent
		pool.powerUpParent = Make ("PowerUps");
		for (POWERUP p = POWERUP.turret; p < POWERUP.end; p++) {
			GameObject powerup = Art (p.ToString (), pool.powerUpParent, "powerup");
			powerup.SetActive (false);
			powerup.AddComponent<CircleCollider2D> ().radius = 0.4f;
			powerup.AddComponent<Powerup> ().powerupType = p;
		}

		gc.thumbPrompt1 = ThumbPrompt ("ThumbPrompt1");
		gc.thumbPrompt2 = ThumbPrompt ("ThumbPrompt2");

		// Built after the ship because the extra-life text follows player.
		BuildUI (gc, purchaser);

		// Load wakes every active object in build order, and the Frame then runs Start, so the
		// first show already sees a started scene.
		Engine.Load ();
		Engine.Frame ();
	}

	/// <summary>
	/// Only MainMenu starts active; every other panel begins hidden, so FrontEnd refuses their
	/// buttons until they are shown.
	/// </summary>
	static void BuildUI (GameController gc_, Purchaser purchaser_) {
		ui = Make ("UI");
		UIController uic = ui.AddComponent<UIController> ();
		TextController txt = ui.AddComponent<TextController> ();

		GameObject main = Panel ("MainMenu", true);
		uic.mainMenu = main;
		// A state button calls its helper's UpdateGameState with the state stored on it.
		StateButton ("Play", main, GAME_STATE.inGameModeSelectionScreen, false);
		StateButton ("Settings", main, GAME_STATE.inSettingsMenu, false);
		uic.SupportButton_GO = StateButton ("Support", main, GAME_STATE.inKarmaMenu, false);
		// Make zeroes the local position, so the place is set afterwards: Support sits at (700,
		// 60) and HowTo at (100, 60).
		uic.SupportButton_GO.transform.localPosition = new Vector3 (700, 60, 0);
		uic.HowToButtonAndroid_GO = StateButton ("HowTo", main, GAME_STATE.inHowToPlayScreen, false);
		uic.HowToButtonAndroid_GO.transform.localPosition = new Vector3 (100, 60, 0);
		uic.HowToButton_GO = StateButton ("HowToPlay", main, GAME_STATE.inHowToPlayScreen, false);
		// Replays gets no listener, so tapping it only runs a frame.
		uic.EveryPlayButton_GO = UIButton ("Replays", main, null);
		txt.highscore = Label ("HighScore", main, "0");
		txt.bestLevel = Label ("BestLevel", main, "0");
		txt.endlessModeLevel = Label ("EndlessLevel", main, "1");
		txt.endlessModeScore = Label ("EndlessScore", main, "0");

		GameObject modes = Panel ("GameModeSelection", false);
		uic.gameModeSelectionMenu = modes;
		StateButton ("Challenge", modes, GAME_STATE.inPreGameScreen, false);
		// Endless differs from Challenge only in calling UpdateGameStateEndless.
		StateButton ("Endless", modes, GAME_STATE.inPreGameScreen, true);
		UIButton ("ResetEndless", modes, gc_.ResetEndlessModeProgress);
		StateButton ("Home", modes, GAME_STATE.inStartScreen, false);

		GameObject pre = Panel ("PreGame", false);
		uic.preGameMenu = pre;
		txt.level = Label ("Level", pre, "");
		txt.gameModeWatermarkInPreScreen = Label ("Watermark", pre, "");
		uic.inGameTapToStart = Label ("TapToStart", pre, "touch both halves of the screen to start").gameObject;
		// The lambda reads epcc when the button is tapped, not now, because Awake has not yet set
		// it.
		uic.shareReplayButton = UIButton ("ShareReplay", pre, () => EveryPlay_CustomController.epcc.Share_EveryPlay_Replay ());
		uic.inPreGameShareReplayText = Label ("ShareReplayText", pre, "share your replay").gameObject;
		StateButton ("Home", pre, GAME_STATE.inStartScreen, false);

		GameObject inGame = Panel ("InGame", false);
		uic.inGameUI = inGame;
		txt.score = Label ("Score", inGame, "0");
		txt.bonus = Label ("Bonus", inGame, "1");
		for (int i = 1; i <= 5; i++) {
			uic.playerLivesImageList.Add (Icon ("Life" + i, inGame).gameObject);
		}
		uic.supporterBadge1 = Icon ("Badge1", inGame);
		uic.supporterBadge2 = Icon ("Badge2", inGame);
		uic.supporterBadge3 = Icon ("Badge3", inGame);
		uic.levelCompletedText = Label ("LevelCompleted", inGame, "level completed").gameObject;
		// These messages start hidden under the in-game panel.
		uic.levelCompletedText.SetActive (false);
		uic.extraLifeGainedText = Label ("ExtraLife", inGame, "extra life").gameObject;
		uic.extraLifeGainedText.SetActive (false);
		uic.extraLifeGainedText.AddComponent<UIPositionOverGameObject> ().focusedGameObject = player;
		uic.gameOverText = Label ("GameOver", inGame, "game over").gameObject;
		uic.gameOverText.SetActive (false);

		GameObject share = Panel ("Share", false);
		uic.everyplayUI = share;
		uic.shareTextLevelComplete_GO = Label ("ShareLevelComplete", share, "level complete: share the replay").gameObject;
		uic.shareTextRippedOff_GO = Label ("ShareRippedOff", share, "ripped off: share the replay").gameObject;
		uic.replayThumbnailBorder = Icon ("ThumbnailBorder", share).gameObject;
		// Close hides the share panel directly through the captured object.
		UIButton ("Close", share, () => share.SetActive (false));

		GameObject settings = Panel ("Settings", false);
		uic.inSettingsMenuUI = settings;
		Slider slider = Make ("ShakeSensitivity", settings).AddComponent<Slider> ();
		// The value is set before the listener is added, so the starting 1 cannot reach
		// UpdateThreshold; the listener ignores the value it is passed.
		slider.value = 1f;
		slider.onValueChanged.AddListener (v => ShakeDetection.instance.UpdateThreshold ());
		sliders.Add (slider);
		uic.shakeSensitivity = slider;
		txt.shakeSensitivy = Label ("ShakeSensitivityValue", settings, "1");
		StateButton ("Home", settings, GAME_STATE.inStartScreen, false);

		GameObject support = Panel ("Support", false);
		uic.inKarmaMenuUI = support;
		for (int i = 0; i < 3; i++) {
			// Loop indices 0 to 2 become the first three CONSUMABLE_PRODUCTS values, one for each
			// button from Support1 to Support3.
			PurchaserHelper helper = UIButton ("Support" + (i + 1), support, null).AddComponent<PurchaserHelper> ();
			helper.ps = purchaser_;
			helper.id = (CONSUMABLE_PRODUCTS)i;
			helper.GetComponent<Button> ().onClick.AddListener (helper.ShowYourSupport);
		}
		txt.supporter_price_01 = Label ("Price1", support, "");
		txt.supporter_price_02 = Label ("Price2", support, "");
		txt.supporter_price_03 = Label ("Price3", support, "");
		UIButton ("Restore", support, purchaser_.RestorePurchases);
		StateButton ("Home", support, GAME_STATE.inStartScreen, false);

		GameObject howTo = Panel ("HowToPlay", false);
		uic.inHowToPlayUI = howTo;
		uic.instruction_01_GO = Label ("Instruction1", howTo, "one finger turns the ship").gameObject;
		uic.instruction_02_GO = Label ("Instruction2", howTo, "two fingers fire").gameObject;
		uic.instruction_03_GO = Label ("Instruction3", howTo, "shake to teleport").gameObject;
		uic.continueButton_GO = StateButton ("Continue", howTo, GAME_STATE.inStartScreen, false);
		// Left and right placeholders sit at x 200 and 600, a quarter and three quarters across
		// the 800-wide screen, at half height.
		uic.HowToPlayScreenPlaceHolderLH_GO = Make ("PlaceHolderLH", howTo);
		uic.HowToPlayScreenPlaceHolderLH_GO.transform.localPosition = new Vector3 (200, 240, 0);
		uic.HowToPlayScreenPlaceHolderRH_GO = Make ("PlaceHolderRH", howTo);
		uic.HowToPlayScreenPlaceHolderRH_GO.transform.localPosition = new Vector3 (600, 240, 0);

		txt.scrollingTextParent = Make ("ScrollingTexts", ui);
		// Five scrolling labels, each switched off right after it is made; the i-th child is the
		// label just made, since nothing else goes under this parent.
		for (int i = 0; i < 5; i++) {
			Label ("ScrollingText", txt.scrollingTextParent, "").gameObject.AddComponent<MultiScrollingText> ();
			txt.scrollingTextParent.transform.GetChild (i).gameObject.SetActive (false);
		}
		uic.powerupEffect = Make ("PowerupEffect", ui, "Untagged", false);
	}

	/// <summary>
	/// Tag and parent are set first and the active flag last; a new object starts active, so only
	/// SetActive(false) changes anything here.
	/// </summary>
	static GameObject Make (string name_, GameObject parent_ = null, string tag_ = "Untagged", bool active_ = true) {
		GameObject go = new GameObject (name_);
		go.tag = tag_;
		if (parent_ != null) {
			go.transform.parent = parent_.transform;
			go.transform.localPosition = Vector3.zero;
		}
		go.SetActive (active_);
		return go;
	}

	/// <summary>
	/// Adds a SpriteRenderer whose sprite carries the object's name.
	/// </summary>
	static GameObject Art (string name_, GameObject parent_, string tag_ = "Untagged") {
		GameObject go = Make (name_, parent_, tag_);
		go.AddComponent<SpriteRenderer> ().sprite = new Sprite (name_);
		return go;
	}

	static AudioClip Clip (string name_, float length_) {
		return new AudioClip (name_, length_);
	}

	/// <summary>
	/// Effects always start inactive; a clip, when given, is handed to a PlaySoundOnEnable
	/// component.
	/// </summary>
	static GameObject Effect (string name_, GameObject parent_, float duration_, AudioClip clip_) {
		GameObject go = Make (name_, parent_, "Untagged", false);
		go.AddComponent<ParticleSystem> ().duration = duration_;
		if (clip_ != null) {
			go.AddComponent<PlaySoundOnEnable> ().audioClip = clip_;
		}
		return go;
	}

	/// <summary>
	/// An enemy prefab: the body, then its outer protection, then its inner protection, a small
	/// piece off-centre that turns with the bubble so the laser can reach all three.
	/// </summary>
	static GameObject Bubble (string name_, POOL_TYPE type_, float speed_) {
		GameObject go = Art (name_, null, "enemy");
		go.SetActive (false);
		go.layer = enemyLayer;
		go.AddComponent<CircleCollider2D> ().radius = 0.5f;
		BubbleObjectController bub = go.AddComponent<BubbleObjectController> ();
		bub.type = type_;
		bub.defaultSpeed = speed_;
		go.AddComponent<ObjectBoundaryController> ();
		go.AddComponent<SpinObject> ().defaultSpeed = 90f;
		// The outer protection is added before the inner one, and both start at the centre;
		// BubbleObjectController finds them by tag, not by order.
		GameObject outer = Art ("OuterProtection", go, "outerProtection");
		outer.layer = enemyLayer;
		outer.AddComponent<CircleCollider2D> ().radius = 0.8f;
		GameObject inner = Art ("InnerProtection", go, "innerProtection");
		inner.layer = enemyLayer;
		// The inner piece sits 0.55 up with radius 0.2, so it spans 0.35 to 0.75 from the centre:
		// it pokes out past the 0.5 body but stays inside the 0.8 outer ring.
		inner.transform.localPosition = new Vector3 (0, 0.55f, 0);
		inner.AddComponent<CircleCollider2D> ().radius = 0.2f;
		return go;
	}

	static GameObject ThumbPrompt (string name_) {
		GameObject go = Make (name_);
		go.AddComponent<ThumbPromptController> ();
		for (int i = 1; i <= 3; i++) {
			// Three inactive frames under each thumb prompt.
			Art ("Frame" + i, go).SetActive (false);
		}
		return go;
	}

	static GameObject Panel (string name_, bool active_) {
		GameObject go = Make (name_, ui, "Untagged", active_);
		// Every panel is recorded for show, which lists the active ones.
		panels.Add (go);
		return go;
	}

	static Text Label (string name_, GameObject parent_, string text_) {
		Text t = Make (name_, parent_).AddComponent<Text> ();
		t.text = text_;
		return t;
	}

	static Image Icon (string name_, GameObject parent_) {
		Image image = Make (name_, parent_).AddComponent<Image> ();
		image.sprite = new Sprite (name_);
		return image;
	}

	static GameObject UIButton (string name_, GameObject parent_, UnityAction onClick_) {
		Button b = Make (name_, parent_).AddComponent<Button> ();
		if (onClick_ != null) {
			// A null action adds no listener; the support and state buttons add theirs afterwards.
			b.onClick.AddListener (onClick_);
		}
		// Every button is recorded for FrontEnd's tap.
		buttons.Add (b);
		return b.gameObject;
	}

	static GameObject StateButton (string name_, GameObject parent_, GAME_STATE state_, bool endless_) {
		GameObject go = UIButton (name_, parent_, null);
		UpdateGameStateHelper helper = go.AddComponent<UpdateGameStateHelper> ();
		helper.state = state_;
		// endless_ picks which of the helper's two methods the click calls.
		go.GetComponent<Button> ().onClick.AddListener (endless_ ? helper.UpdateGameStateEndless : helper.UpdateGameState);
		return go;
	}
}
