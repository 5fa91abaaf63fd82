/*
 * Runs a single-scene arcade loop. It keeps a global GameController.gc instance, loads saved
 * scores, levels and badge tier from PlayerPrefs at start, and builds a table of 151 four-enemy
 * wave layouts. Every frame, Update first calls PersistantCode, which steps the how-to-play
 * tutorial and, during play, releases spawn indicators one per frame, then spawns the level's
 * large enemies on a timer and drops power-ups. After that, a one-shot switch fires only when
 * currentGameState differs from previousGameState, toggling menus, thumb prompts, the spawner and
 * share UI for the new state. Public methods such as UpdateGameState, ReleaseTheSpawnPoints and
 * AdvanceLevel are the entry points from outside; AdvanceLevel requests the pre-game screen, whose
 * entry action calls GameReset to clear pools and counters before the next wave.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Work is split in two: entry actions live in the switch inside Update, and per-frame work lives
/// in PersistantCode. Both share level, the spawn counters and the timers, so what a state's entry
/// action resets is exactly what PersistantCode then consumes.
/// </summary>
public class GameController : MonoBehaviour
{
    // Start of instance
    public static GameController gc;

    /// <summary>
    /// Awake runs for every object before any Start in the scene, so other scripts can read
    /// GameController.gc from their own Start; a second GameController would overwrite it with
    /// whichever Awake ran last.
    /// </summary>
    void Awake()
    {
        gc = this; // caches the instance to the script
    }
    // End of instance

    // Game State
    private GAME_STATE currentGameState;
    /// <summary>
    /// Names the state whose entry actions last ran. Update compares it with currentGameState each
    /// frame and copies it over only after the switch, so inside the switch it still names the
    /// state being left.
    /// </summary>
    private GAME_STATE previousGameState;

    // Manage game boundaries
    public float boundaryLH;
    /// <summary>
    /// These four bounds are filled by DetectBoundaries from the main camera;
    /// RandomiseScreenLocation draws between them, and edgeThreshold is derived from boundaryRH.
    /// </summary>
    public float boundaryRH;
    public float boundaryUPR;
    public float boundaryLWR;

    // Game Obejcts
    public GameObject player;
    /// <summary>
    /// Switched on for the start and pre-game screens and off in the sub-menus; while play has not
    /// yet started, PersistantCode calls its SpawnerController.Explode every frame.
    /// </summary>
    public GameObject spawner;

    // Test Spawning
    private float spawnIncrement = 1.5f;
    // Start Game
    private bool startGame = false;
    /// <summary>
    /// Also serves as the time of the last large-enemy spawn. It is set on entering the pre-game
    /// screen, again when all spawn indicators are out, and after each large enemy, so SpawnEnemies
    /// measures every gap from it.
    /// </summary>
    private float startGameTime = 0.0f;
    
    // PowerUp
    private bool powerUpped; // detects if the player has just powered up, and ignites the random timer
    /// <summary>
    /// Seconds left until the next power-up drop; counted down only while powerUpped is true.
    /// </summary>
    private float timer_powerUp;
    /// <summary>
    /// A fresh delay is drawn with Random.Range between these two floats, both ends included, each
    /// time the timer re-arms, so power-ups appear every 5.0 to 6.0 seconds of play.
    /// </summary>
    private float powerUpTimeMin = 5.0f;
    private float powerUpTimeMax = 6.0f;
    
    // Level Control
    public int level = 0;
    public int levelEndlessMode = 0;
    /// <summary>
    /// Parallel to the protection list: entry n holds the four large-enemy types for level index n,
    /// and slot k is read by the k-th large spawn of that level.
    /// </summary>
    private List<List<POOL_TYPE>> levelEnemyConfigurationList = new List<List<POOL_TYPE>>();
    /// <summary>
    /// Same shape as the type list; slot k says whether the k-th large enemy of the level gets its
    /// outer protection.
    /// </summary>
    private List<List<bool>> levelEnemyProtectionConfigurationList = new List<List<bool>>();
    /// <summary>
    /// Starts at -1 so that, after AddLevel bumps it once per entry, it equals the last index; with
    /// the 151 entries BuildLevels adds, it ends at 150, the random row.
    /// </summary>
    public int numberOfLevels = -1;
    
    // Lives
    public int lives = 0;
    /// <summary>
    /// ResetLives copies this into lives from Start and on every entry to the start screen.
    /// </summary>
    public int defaultlives = 4;

    // Score
    public int highScore;
    /// <summary>
    /// Furthest 0-based level index reached in challenge mode, as saved under the BestLevel key;
    /// CheckBestLevel only ever raises it.
    /// </summary>
    public int bestLevel;

    // Instructions
    private int tutorialStage = -1;

    //Touch Prompt
    public GameObject thumbPrompt1;
    /// <summary>
    /// Both prompts carry a ThumbPromptController; each state entry either repositions and shows
    /// them or hides them.
    /// </summary>
    public GameObject thumbPrompt2;

    // Endless Mode
    private bool endlessMode = false;
    /// <summary>
    /// Last saved endless level index. It is shown as one more than stored, and it can exceed
    /// numberOfLevels because AdvanceLevel saves it before wrapping.
    /// </summary>
    private int endlessModeLevel = 0;
    /// <summary>
    /// Last saved endless score; on entering the pre-game screen in endless mode it is handed back
    /// to the player controller.
    /// </summary>
    private int endlessModeScore = 0;

    // Badges
    private int supporterLevel = 0;
    /// <summary>
    /// Set outside this class. When play returns to the pre-game screen with it set and replays
    /// supported, the level-complete share text shows and the flag is cleared.
    /// </summary>
    public bool levelWasCompleted = false;
    /// <summary>
    /// Plays the same role as levelWasCompleted for the other share text; if both are set, this
    /// block runs second, so its share text is the one left visible.
    /// </summary>
    public bool rippedOff;

    // Lives and Levels
    public int freeLifeEveryXLevels = 1;

    #region Start / Update
    // Start / Update ***************************************
    // ********************************************************
    // ********************************************************

    public bool ReturnIsGameModeEndless()
    {
        // False means challenge mode; SetLevel, CheckHighScore, AdvanceLevel and SetLevelText all
        // branch on this same flag.
        return endlessMode;
    }

    /// <summary>
    /// Converts screen pixels to world units through the main camera. ScreenToWorldPoint of the
    /// origin gives the left and bottom edges, and of a vector filled with the width or height
    /// gives the right or top edge, keeping only x or y of each result. Example: an orthographic
    /// camera centred on the origin showing ten units across gives boundaryLH -5 and boundaryRH 5.
    /// </summary>
    private void DetectBoundaries()
    {
        boundaryLH = Camera.main.ScreenToWorldPoint(Vector3.zero).x;
        boundaryRH = Camera.main.ScreenToWorldPoint(Vector3.one * Screen.width).x;
        boundaryUPR = Camera.main.ScreenToWorldPoint(Vector3.one * Screen.height).y;
        boundaryLWR = Camera.main.ScreenToWorldPoint(Vector3.zero).y;
    }

    /// <summary>
    /// Only records the request; the matching entry actions run in the next Update, when it sees
    /// the mismatch with previousGameState. Requesting the state whose entry actions already ran
    /// does nothing.
    /// </summary>
    public void UpdateGameState(GAME_STATE state_)
    {
        currentGameState = state_;
    }

    public GAME_STATE CurrentGameState()
    {
        return (currentGameState);
    }

    /// <summary>
    /// Scratch reference reused by RandomiseEnemyStartPositions and by the power-up drop; nothing
    /// relies on its value between those uses.
    /// </summary>
    GameObject go;

    /// <summary>
    /// Moves the pooled position indicators by index without activating them; indices run from 0 to
    /// numberOfSpawnPoints-1, so the pool must hold at least that many.
    /// </summary>
    public void RandomiseEnemyStartPositions()
    {
        // Every enemyPositionIndicator in the pool gets a random position.
        for(int i = 0; i < ObjectPool.pool.numberOfSpawnPoints; i++)
        {
            go = ObjectPool.pool.ReturnObjectByIndex(POOL_TYPE.enemyPositionIndicator, i);
            go.transform.position = RandomiseScreenLocation();
        }
    }

    /// <summary>
    /// Inset kept from every screen edge. It stays zero until Start sets it to a tenth of
    /// boundaryRH; for example, boundaryRH 5 gives 0.5, so with a left edge of -5, x is drawn
    /// between -4.5 and 4.5.
    /// </summary>
    float edgeThreshold;

    /// <summary>
    /// Picks a uniformly random point inside the boundaries shrunk by edgeThreshold on all four
    /// sides; float Random.Range may return either end of each range.
    /// </summary>
    public Vector2 RandomiseScreenLocation()
    {
        return (new Vector2(Random.Range(boundaryLH + edgeThreshold, boundaryRH - edgeThreshold), Random.Range(boundaryLWR + edgeThreshold, boundaryUPR - edgeThreshold)));
    }

    Vector2 rndmLoc;
    /// <summary>
    /// Redraws until the point lies at least edgeThreshold*10 from the player, with one recursive
    /// call per rejected draw. With edgeThreshold 0.5 the required gap is 5 world units, which is
    /// also boundaryRH itself.
    /// </summary>
    public Vector2 RandomiseScreenLocationAwayFromPlayer()
    {
        rndmLoc = RandomiseScreenLocation();

        // The player's Vector3 position is converted to Vector2, so depth plays no part in the
        // distance.
        if (Vector2.Distance(rndmLoc, PlayerController.pc.transform.position) < edgeThreshold * 10.0f)
        {
            rndmLoc = RandomiseScreenLocationAwayFromPlayer();
        }
        return rndmLoc;
    }

    /// <summary>
    /// Order matters here: the level table must exist before anything reads it, and
    /// DetectBoundaries must run before edgeThreshold, which is computed last from boundaryRH.
    /// </summary>
    void Start()
    {
        BuildLevels();

        // Only sets the request; the start screen's entry actions run in a later Update, once this
        // state differs from previousGameState.
        UpdateGameState(GAME_STATE.inStartScreen);
        DetectBoundaries();
        ResetLives();
        UpdateHighScoreDisplay();
        UpdateBestLevelDisplay();
        UpdateEndlessModeLevelDisplay();
        UpdateEndlessModeScoreDisplay();
        UpdateSupporterStatus();

        edgeThreshold = (boundaryRH * 0.1f);
    }

    /// <summary>
    /// Loads the saved challenge high score, or 0 when the key is absent, and shows it.
    /// </summary>
    private void UpdateHighScoreDisplay()
    {
        highScore = PlayerPrefs.GetInt("HighScore", 0);
        UpdateHighScoreText();
    }

    private void UpdateBestLevelDisplay()
    {
        // The best level is shown as the raw stored index, unlike the endless level text, which
        // adds one.
        bestLevel = PlayerPrefs.GetInt("BestLevel", 0);
        UpdateBestLevelText();
    }

    private void UpdateEndlessModeLevelDisplay()
    {
        endlessModeLevel =  PlayerPrefs.GetInt("EndlessModeLevel", 0);
        UpdateEndlessModeLevelText();
    }

    /// <summary>
    /// Also called after UpdateEndlessScore saves, so the displayed score is whatever PlayerPrefs
    /// now holds.
    /// </summary>
    private void UpdateEndlessModeScoreDisplay()
    {
        endlessModeScore = PlayerPrefs.GetInt("EndlessModeScore", 0);
        UpdateEndlessModeScoreText();
    }

    private void UpdateSupporterStatus()
    {
        // A missing key yields tier 0, which is passed to the badge UI like any other tier.
        supporterLevel = PlayerPrefs.GetInt("SupporterLevel", 0);
        UIController.ui.SetCurrentBadge(supporterLevel);
        UIController.ui.ActivateCurrentBadge();
    }

    /// <summary>
    /// Only challenge runs feed the high score, and an equal score leaves both the field and the
    /// save untouched; endless scores are stored through UpdateEndlessScore instead.
    /// </summary>
    public void CheckHighScore(int score_)
    {
        if (score_ > highScore && !endlessMode)
        {
            highScore = score_;
            PlayerPrefs.SetInt("HighScore", highScore);
            UpdateHighScoreText();
        }
    }

    /// <summary>
    /// Compares the 0-based level index; AdvanceLevel calls this after its increment, so finishing
    /// the first level saves 1.
    /// </summary>
    public void CheckBestLevel()
    {
        if(level > bestLevel)
        {
            bestLevel = level;
            PlayerPrefs.SetInt("BestLevel", bestLevel);
            UpdateBestLevelText();
        }
    }

    private void UpdateHighScoreText()
    {
        // The high score is written as plain digits, whereas SetLevelText shows the current level
        // as a Roman numeral.
        TextController.txt.UpdateText(TextController.txt.highscore, highScore.ToString());
    }

    private void UpdateBestLevelText()
    {
        TextController.txt.UpdateText(TextController.txt.bestLevel, bestLevel.ToString());
    }

    private void UpdateEndlessModeLevelText()
    {
        // Adds one, so a stored index of 0 reads as 1, matching the level+1 that SetLevelText
        // shows.
        TextController.txt.UpdateText(TextController.txt.endlessModeLevel, (endlessModeLevel + 1).ToString());
    }

    private void UpdateEndlessModeScoreText()
    {
        TextController.txt.UpdateText(TextController.txt.endlessModeScore, endlessModeScore.ToString()); 
    }

    /// <summary>
    /// Picks the starting table index for a run: challenge mode starts at index 0, and endless mode
    /// resumes from the saved endless level.
    /// </summary>
    public void SetLevel()
    {
        if (!endlessMode)
        {
            level = 0;
        }
        else
        {
            // A stored value above numberOfLevels resumes on the random wave, the last entry,
            // as AdvanceLevel pins it.
            level = PlayerPrefs.GetInt("EndlessModeLevel", 0);
            if (level >= numberOfLevels) level = levelEnemyConfigurationList.Count - 1;
        }
    }

    #endregion
    // End of Start / Update

    #region Build Levels
    // Build Levels ***********************************************
    // ************************************************************
    // ************************************************************

    private void BuildLevels()
    {
        // LEVELS 001 - 030 (no protection)
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.floater, false, POOL_TYPE.floater, false, POOL_TYPE.floater, false);
        // BuildLevels adds rows in order, so row n of this method is table index n-1, shown to the
        // player as level n. Within a tier, each row lists its types in the order floater,
        // armedFloater, chaser, armedChaser, and later tiers reuse the same order of mixes while
        // protecting more slots.
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.floater, false, POOL_TYPE.floater, false, POOL_TYPE.armedFloater, false);
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.floater, false, POOL_TYPE.floater, false, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.floater, false, POOL_TYPE.floater, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.floater, false, POOL_TYPE.armedFloater, false, POOL_TYPE.armedFloater, false);
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.floater, false, POOL_TYPE.armedFloater, false, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.floater, false, POOL_TYPE.armedFloater, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.floater, false, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.floater, false, POOL_TYPE.chaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.floater, false, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);

        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.armedFloater, false, POOL_TYPE.armedFloater, false, POOL_TYPE.armedFloater, false);
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.armedFloater, false, POOL_TYPE.armedFloater, false, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.armedFloater, false, POOL_TYPE.armedFloater, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.armedFloater, false, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.armedFloater, false, POOL_TYPE.chaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.armedFloater, false, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);

        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.chaser, false, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);

        AddLevel(POOL_TYPE.armedFloater, false, POOL_TYPE.armedFloater, false, POOL_TYPE.armedFloater, false, POOL_TYPE.armedFloater, false);
        AddLevel(POOL_TYPE.armedFloater, false, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.armedFloater, false, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.armedFloater, false, POOL_TYPE.chaser, false, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.armedFloater, false, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.chaser, false, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.chaser, false, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.chaser, false, POOL_TYPE.chaser, false, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.chaser, false, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);

        // LEVELS 031 - 060 (one protected)
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.floater, false, POOL_TYPE.floater, false, POOL_TYPE.floater, true);
        // In this tier a single protected flag moves toward the front as the rows go on. Since
        // slot k is the k-th large enemy to appear, this changes which enemy of the wave arrives
        // protected.
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.floater, false, POOL_TYPE.floater, true, POOL_TYPE.armedFloater, false);
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.floater, false, POOL_TYPE.floater, true, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.floater, false, POOL_TYPE.floater, true, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.floater, true, POOL_TYPE.armedFloater, false, POOL_TYPE.armedFloater, false);
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.floater, true, POOL_TYPE.armedFloater, false, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.floater, true, POOL_TYPE.armedFloater, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.floater, true, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.floater, true, POOL_TYPE.chaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.floater, true, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);

        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedFloater, false, POOL_TYPE.armedFloater, false, POOL_TYPE.armedFloater, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedFloater, false, POOL_TYPE.armedFloater, false, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedFloater, false, POOL_TYPE.armedFloater, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedFloater, false, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedFloater, false, POOL_TYPE.chaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedFloater, false, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);

        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.chaser, false, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);

        AddLevel(POOL_TYPE.armedFloater, true, POOL_TYPE.armedFloater, false, POOL_TYPE.armedFloater, false, POOL_TYPE.armedFloater, false);
        AddLevel(POOL_TYPE.armedFloater, true, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.armedFloater, true, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.armedFloater, true, POOL_TYPE.chaser, false, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.armedFloater, true, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);

        AddLevel(POOL_TYPE.chaser, true, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.chaser, true, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.chaser, true, POOL_TYPE.chaser, false, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.chaser, true, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);

        // LEVELS 061 - 090 (two protected)
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.floater, false, POOL_TYPE.floater, true, POOL_TYPE.floater, true);
        // Two slots are protected per row in this tier; spawn order still follows slot order, so
        // the front slots appear first.
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.armedFloater, false);
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.armedFloater, false, POOL_TYPE.armedFloater, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.armedFloater, false, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.armedFloater, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.chaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);

        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.armedFloater, false, POOL_TYPE.armedFloater, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.armedFloater, false, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.armedFloater, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.chaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);

        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.chaser, true, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);

        AddLevel(POOL_TYPE.armedFloater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.armedFloater, false, POOL_TYPE.armedFloater, false);
        AddLevel(POOL_TYPE.armedFloater, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.armedFloater, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.armedFloater, true, POOL_TYPE.chaser, true, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.armedFloater, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);

        AddLevel(POOL_TYPE.chaser, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, false, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.chaser, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.chaser, true, POOL_TYPE.chaser, true, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.chaser, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, false, POOL_TYPE.armedChaser, false);

        // LEVELS 091 - 120 (three protected)
        AddLevel(POOL_TYPE.floater, false, POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.floater, true);
        // Three slots are protected per row in this tier, which covers indices 90 to 119.
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.armedFloater, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.armedFloater, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.chaser, true, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, false);

        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.armedFloater, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.chaser, true, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, false);

        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, true, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.chaser, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, false);

        AddLevel(POOL_TYPE.armedFloater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.armedFloater, false);
        AddLevel(POOL_TYPE.armedFloater, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.armedFloater, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, true, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.armedFloater, true, POOL_TYPE.chaser, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.armedFloater, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, false);

        AddLevel(POOL_TYPE.chaser, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, false);
        AddLevel(POOL_TYPE.chaser, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, true, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.chaser, true, POOL_TYPE.chaser, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.chaser, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, false);
        AddLevel(POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, false);

        // LEVELS 121 - 150 (all four protected)
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.floater, true);
        // Every slot is protected in this last fixed tier, indices 120 to 149; index 150 after it
        // is the random row.
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.armedFloater, true);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.chaser, true);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.armedChaser, true);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.armedFloater, true);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.chaser, true);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.armedChaser, true);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, true);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.chaser, true, POOL_TYPE.armedChaser, true);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.floater, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, true);

        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.armedFloater, true);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.chaser, true);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.armedChaser, true);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, true);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.chaser, true, POOL_TYPE.armedChaser, true);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, true);

        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, true);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, true, POOL_TYPE.armedChaser, true);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.chaser, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, true);
        AddLevel(POOL_TYPE.floater, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, true);

        AddLevel(POOL_TYPE.armedFloater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.armedFloater, true, POOL_TYPE.armedFloater, true);
        AddLevel(POOL_TYPE.armedFloater, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, true);
        AddLevel(POOL_TYPE.armedFloater, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, true, POOL_TYPE.armedChaser, true);
        AddLevel(POOL_TYPE.armedFloater, true, POOL_TYPE.chaser, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, true);
        AddLevel(POOL_TYPE.armedFloater, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, true);

        AddLevel(POOL_TYPE.chaser, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, true);
        AddLevel(POOL_TYPE.chaser, true, POOL_TYPE.chaser, true, POOL_TYPE.chaser, true, POOL_TYPE.armedChaser, true);
        AddLevel(POOL_TYPE.chaser, true, POOL_TYPE.chaser, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, true);
        AddLevel(POOL_TYPE.chaser, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, true);
        AddLevel(POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, true, POOL_TYPE.armedChaser, true);

        // Random Loops
        AddLevel(ReturnRandomEnemyType(), ReturnRandomBoolean(), ReturnRandomEnemyType(), ReturnRandomBoolean(), ReturnRandomEnemyType(), ReturnRandomBoolean(), ReturnRandomEnemyType(), ReturnRandomBoolean());
    }

    /// <summary>
    /// Appends one row to both lists together, so they stay the same length and index-aligned, and
    /// bumps numberOfLevels to the new last index. Each row holds four slots, so
    /// ObjectPool.pool.numberOfLargeEnemy above four would make SpawnEnemies read past a row.
    /// </summary>
    private void AddLevel(POOL_TYPE type1_, bool protection1_, POOL_TYPE type2_, bool protection2_, POOL_TYPE type3_, bool protection3_, POOL_TYPE type4_, bool protection4_)
    {
        levelEnemyConfigurationList.Add(new List<POOL_TYPE>() { type1_, type2_, type3_, type4_ });
        levelEnemyProtectionConfigurationList.Add(new List<bool>() { protection1_, protection2_, protection3_, protection4_ });
        numberOfLevels += 1;
    }

    private bool ReturnRandomBoolean()
    {
        // Int Random.Range excludes its upper bound, so this draws 0, 1 or 2 and returns true for
        // 1 and 2: protection comes up about two times in three.
        int rndmProtectionOrNo = Random.Range(0, 3);
        if(rndmProtectionOrNo == 0)
        {
            return (false);
        }
        else
        {
            return (true);
        }
    }

    private POOL_TYPE ReturnRandomEnemyType()
    {
        // Casts 0 to 3 to POOL_TYPE, so only enum members with those underlying values can come
        // out; an enemy type placed elsewhere in POOL_TYPE would never be picked for the random
        // row.
        return ((POOL_TYPE)Random.Range(0, 4));
    }

    /// <summary>
    /// Overwrites the four types and four flags of the last row in place, leaving its length
    /// unchanged. AdvanceLevel calls this whenever play lands on that row, so each endless pass
    /// beyond the fixed tiers gets a new mix.
    /// </summary>
    private void RandomiseLevel()
    {
        levelEnemyConfigurationList[levelEnemyConfigurationList.Count - 1][0] = ReturnRandomEnemyType();
        levelEnemyConfigurationList[levelEnemyConfigurationList.Count - 1][1] = ReturnRandomEnemyType();
        levelEnemyConfigurationList[levelEnemyConfigurationList.Count - 1][2] = ReturnRandomEnemyType();
        levelEnemyConfigurationList[levelEnemyConfigurationList.Count - 1][3] = ReturnRandomEnemyType();

        levelEnemyProtectionConfigurationList[levelEnemyProtectionConfigurationList.Count - 1][0] = ReturnRandomBoolean();
        levelEnemyProtectionConfigurationList[levelEnemyProtectionConfigurationList.Count - 1][1] = ReturnRandomBoolean();
        levelEnemyProtectionConfigurationList[levelEnemyProtectionConfigurationList.Count - 1][2] = ReturnRandomBoolean();
        levelEnemyProtectionConfigurationList[levelEnemyProtectionConfigurationList.Count - 1][3] = ReturnRandomBoolean();
    }

    #endregion
    // End of Build Levels

    #region Game State Machine
    // Game State Machine *******************************************************
    // **************************************************************************
    // **************************************************************************
    void Update()
    {
        // Things that need to run every frame always go here
        PersistantCode();

        // Things that need to run every frame conditionally below
        if (previousGameState != currentGameState) // Game State has changed, do all the changes
        {
            // Runs each state's entry actions once per change. Several cases read
            // previousGameState, which still names the state being left until the assignment after
            // the switch.
            switch (currentGameState)
            {
                // These placeholders, powerupTransition, and any state without a case change
                // nothing, but still count as a change, so previousGameState moves on to them.
                case GAME_STATE.inPlaceHolder_01:
                    // no characters on screen
                    break;
                case GAME_STATE.inPlaceHolder_02:
                    // no characters on screen
                    break;
                #region At Start ************************************************************
                case GAME_STATE.inStartScreen:
                    
                    // ** UI
                    UIController.ui.mainMenu.SetActive(true);
                    UIController.ui.preGameMenu.SetActive(false);
                    UIController.ui.inGameTapToStart.SetActive(false);
                    UIController.ui.inGameUI.SetActive(false);
                    UIController.ui.gameModeSelectionMenu.SetActive(false);
                    UIController.ui.inSettingsMenuUI.SetActive(false);
                    UIController.ui.inKarmaMenuUI.SetActive(false);
                    UIController.ui.inHowToPlayUI.SetActive(false);
                    UIController.ui.everyplayUI.SetActive(false);
                    EveryPlay_CustomController.epcc.UpdateReplayThumbnailStatus(false);

                    // Tutorial Stuff
                    ResetHowToPlayInstructions();
                    thumbPrompt1.GetComponent<ThumbPromptController>().SetScreenPosition(UIController.ui.HowToButtonAndroid_GO.transform.position, new Vector2(0.0f, 0.0f));
                    thumbPrompt2.GetComponent<ThumbPromptController>().SetScreenPosition(UIController.ui.SupportButton_GO.transform.position, new Vector2(0.0f, 0.0f));
                    thumbPrompt1.GetComponent<ThumbPromptController>().ActivateThumbs();
                    thumbPrompt2.GetComponent<ThumbPromptController>().ActivateThumbs();

                    // ** Game Controller
                    level = 0;
                    // Lives and score are reset on every entry to this state, including a return
                    // from a sub-menu.
                    ResetLives();
                    PlayerController.pc.ResetScore();
                    spawner.SetActive(true);
                    player.GetComponent<PlayerRandomFlyAround>().enabled = true;

                    // Player Teleport
                    // GOING HOME
                    if (previousGameState != GAME_STATE.inGameModeSelectionScreen && previousGameState != GAME_STATE.inKarmaMenu && previousGameState != GAME_STATE.inHowToPlayScreen)
                    {
                        // Arriving from anywhere other than mode selection, karma or how-to-play
                        // changes the background, teleports the player in at y -2 and runs
                        // GameReset. Settings is not in that list, so a return from settings also
                        // takes this full path, while the three listed menus only call
                        // ActivateTeleport.
                        BackgroundController.bg.RandomiseBackground();
                        PlayerController.pc.TeleportIn(Vector3.up * -2.0f);
                        GameReset();
                    }

                    // GOING TO RANDOM FLY AROUND MENU
                    else
                    {
                        PlayerController.pc.ActivateTeleport();
                    }

                    // Badge Controller
                    UIController.ui.DeactivateCurrentBadge();

                    break;
                case GAME_STATE.inGameModeSelectionScreen:

                    // ** UI
                    UIController.ui.mainMenu.SetActive(false);

                    // ** Game Controller
                    spawner.SetActive(false);
                    PlayerController.pc.ActivateTeleport();
                    UIController.ui.gameModeSelectionMenu.SetActive(true);

                    thumbPrompt1.GetComponent<ThumbPromptController>().DeactivateThumbs();
                    thumbPrompt2.GetComponent<ThumbPromptController>().DeactivateThumbs();

                    // Badge Controller
                    UIController.ui.DeactivateCurrentBadge();

                    break;
                case GAME_STATE.inPreGameScreen:

                    UIController.ui.gameModeSelectionMenu.SetActive(false);

                    // Game Reset // needed here so game objects aren't visible during pre-game screen
                    GameReset();
                    // Runs after GameReset, so the saved endless score is the last value handed to
                    // the player controller before play begins.
                    if (endlessMode)
                    {
                        PlayerController.pc.UpdateScoreToEndlessValue(endlessModeScore);
                    }

                    // UI
                    UIController.ui.preGameMenu.SetActive(true);
                    UIController.ui.inGameTapToStart.SetActive(true);
                    UIController.ui.inGameUI.SetActive(true);
                    UIController.ui.gameOverText.SetActive(false);
                    UIController.ui.inPreGameShareReplayText.SetActive(true);
                    UIController.ui.shareReplayButton.SetActive(true);

                    // Timers
                    startGameTime = Time.time;
                    
                    // Game Controller
                    player.SetActive(true);
                    // The startGameTime set just above is replaced once all spawn indicators are
                    // out, so time spent on this screen does not count toward the first spawn
                    // delay.
                    spawner.SetActive(true);
                    thumbPrompt1.GetComponent<ThumbPromptController>().ActivateThumbs();
                    thumbPrompt2.GetComponent<ThumbPromptController>().ActivateThumbs();
                    
                    player.GetComponent<PlayerRandomFlyAround>().enabled = false; // handled by the GO pos control

                    // Only a return from active play stops the recording and may offer a share
                    // prompt; arriving from mode selection skips all of it.
                    if (previousGameState == GAME_STATE.inGame)
                    {
                        EveryPlay_CustomController.epcc.Stop_EveryPlay_Recording();

                        // Each share flag is used once: it is cleared as soon as its prompt shows,
                        // but left set when replays are unsupported.
                        if (levelWasCompleted && EveryPlay_CustomController.epcc.everyPlayIsSupported)
                        {
                            UIController.ui.inGameTapToStart.SetActive(false);
                            UIController.ui.shareTextRippedOff_GO.SetActive(false);
                            UIController.ui.shareTextLevelComplete_GO.SetActive(true);
                            UIController.ui.everyplayUI.SetActive(true);
                            EveryPlay_CustomController.epcc.UpdateReplayThumbnailStatus(true);
                            levelWasCompleted = false;
                        }

                        if (rippedOff && EveryPlay_CustomController.epcc.everyPlayIsSupported)
                        {
                            UIController.ui.inGameTapToStart.SetActive(false);
                            UIController.ui.shareTextRippedOff_GO.SetActive(true);
                            UIController.ui.shareTextLevelComplete_GO.SetActive(false);
                            UIController.ui.everyplayUI.SetActive(true);
                            EveryPlay_CustomController.epcc.UpdateReplayThumbnailStatus(true);
                            rippedOff = false;
                        }
                    }

                    // Badge Controller
                    UIController.ui.DeactivateCurrentBadge();
                   
                    break;
                #endregion
                #region In Game ************************************************************
                case GAME_STATE.inGame:
                    // Entering play starts a recording that the next pre-game entry stops.
                    // Spawning does not begin here; PersistantCode waits until releaseTheSpawns is
                    // set.
                    EveryPlay_CustomController.epcc.Start_EveryPlay_Recording();
                    UIController.ui.preGameMenu.SetActive(false);

                    thumbPrompt1.GetComponent<ThumbPromptController>().DeactivateThumbs();
                    thumbPrompt2.GetComponent<ThumbPromptController>().DeactivateThumbs();

                    player.GetComponent<PlayerRandomFlyAround>().enabled = false; // handled by the GO pos control

                    // Badge Controller
                    UIController.ui.ActivateCurrentBadge();
                    break;
                #endregion
                #region Power Up ************************************************************
                case GAME_STATE.powerupTransition:
                    break;
                #endregion
                #region Sub Menus ************************************************************
                case GAME_STATE.inSettingsMenu:
                    spawner.SetActive(false);
                    PlayerController.pc.ActivateTeleport();
                    UIController.ui.mainMenu.SetActive(false);
                    UIController.ui.inSettingsMenuUI.SetActive(true);

                    // Badge Controller
                    UIController.ui.DeactivateCurrentBadge();
                    break;

                // Like settings, karma stops the spawner and calls ActivateTeleport; unlike
                // settings, it also hides the thumb prompts and is one of the menus whose return
                // to the start screen skips GameReset.
                case GAME_STATE.inKarmaMenu:
                    spawner.SetActive(false);
                    PlayerController.pc.ActivateTeleport();
                    UIController.ui.mainMenu.SetActive(false);
                    UIController.ui.inKarmaMenuUI.SetActive(true);
                    thumbPrompt1.GetComponent<ThumbPromptController>().DeactivateThumbs();
                    thumbPrompt2.GetComponent<ThumbPromptController>().DeactivateThumbs();

                    // Badge Controller
                    UIController.ui.DeactivateCurrentBadge();
                    break;

                case GAME_STATE.inHowToPlayScreen:

                    player.GetComponent<PlayerRandomFlyAround>().enabled = false;
                    // Tute00 sets tutorialStage to 0 after waitTime, which opens the first input
                    // check in PersistantCode; until then, touches on this screen are ignored.
                    StartCoroutine(Tute00());
                    spawner.SetActive(false);
                    PlayerController.pc.ActivateTeleport();
                    UIController.ui.mainMenu.SetActive(false);
                    UIController.ui.inHowToPlayUI.SetActive(true);
                    thumbPrompt1.GetComponent<ThumbPromptController>().SetScreenPosition(UIController.ui.HowToPlayScreenPlaceHolderLH_GO.transform.position, new Vector2(0.0f, 0.0f));
                    thumbPrompt2.GetComponent<ThumbPromptController>().SetScreenPosition(UIController.ui.HowToPlayScreenPlaceHolderRH_GO.transform.position, new Vector2(0.0f, 0.0f));
                    thumbPrompt1.GetComponent<ThumbPromptController>().ActivateThumbs();
                    thumbPrompt2.GetComponent<ThumbPromptController>().ActivateThumbs();

                    // Badge Controller
                    UIController.ui.DeactivateCurrentBadge();
                    break;
                #endregion
                #region Game Over
                default:
                    break;
                #endregion
            }
            previousGameState = currentGameState; // does not equate to current state so swap back
        }
        // End of .. Things that need to run once .. Sequence
    }
    #endregion
    // End of Game State Machine **********************************************

    #region Set Level and Score
    // Set Level and Score ********************************
    private void SetLevelText()
    {
        // The table index is 0-based, so level 0 shows as Roman I. The mode watermark is rewritten
        // on every call because the mode can change between runs.
        string convertInt2RomanString = TextController.txt.ConvertInt2Roman(level + 1);
        TextController.txt.UpdateText(TextController.txt.level, convertInt2RomanString);

        if (endlessMode)
        {
            TextController.txt.UpdateText(TextController.txt.gameModeWatermarkInPreScreen, "[ E N D L E S S ]");
        }
        else
        {
            TextController.txt.UpdateText(TextController.txt.gameModeWatermarkInPreScreen, "[ C H A L L E N G E ]");
        }
    }
    #endregion
    // End of Set Level and Score **********************

    #region Manage Spawning
    // Spawn Stuff ************************************
    public void ReleaseTheSpawnPoints()
    {
        // Lets PersistantCode start sending out spawn indicators. GameReset clears it, so without
        // this call after each pre-game screen no indicators go out and no enemies spawn.
        releaseTheSpawns = true;
    }
    #endregion
    // End of Spawn Stuff

    #region Instructions
    // Instructions ************************************
    void ResetHowToPlayInstructions()
    {
        // -1 means no tutorial input is accepted; Tute00 moves it to 0 after the how-to-play
        // screen opens.
        tutorialStage = -1;

        UIController.ui.instruction_01_GO.SetActive(true);
        UIController.ui.instruction_02_GO.SetActive(false);
        UIController.ui.instruction_03_GO.SetActive(false);
        
        UIController.ui.continueButton_GO.SetActive(false);
        
    }

    /// <summary>
    /// Shared half-second pause between a tutorial step being met and its next instruction
    /// appearing.
    /// </summary>
    float waitTime = 0.5f;

    IEnumerator Tute00()
    {
        yield return new WaitForSeconds(waitTime);
        tutorialStage = 0;
    }

    /// <summary>
    /// Tute01 to Tute03 each reveal the next instruction or the continue button after waitTime.
    /// PersistantCode advances tutorialStage before the delay ends, so a held touch cannot start
    /// the same coroutine twice.
    /// </summary>
    IEnumerator Tute01()
    {
        yield return new WaitForSeconds(waitTime);
        UIController.ui.instruction_02_GO.SetActive(true);
    }

    IEnumerator Tute02()
    {
        yield return new WaitForSeconds(waitTime);
        UIController.ui.instruction_03_GO.SetActive(true);
    }

    IEnumerator Tute03()
    {
        yield return new WaitForSeconds(waitTime);
        UIController.ui.continueButton_GO.SetActive(true);
    }
    #endregion
    // End of Instructions

    #region Persistant Code
    // Persistant Code ********************************
    // ************************************************
    // ************************************************

    void PersistantCode()
    {
        // HowToPlay Instructions
        if(currentGameState == GAME_STATE.inHowToPlayScreen)
        {
            // Stage 0 needs exactly one touch or an arrow-key press, while stage 1 waits for more
            // than one touch, so a single finger cannot meet both steps in one frame.
            if (Input.touchCount == 1 || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow))
            {
                if (tutorialStage == 0)
                {
                    StartCoroutine(Tute01());
                    tutorialStage = 1;
                }
            }
            if (tutorialStage == 1)
            {
                if (Input.touchCount > 1)
                {
                    StartCoroutine(Tute02());
                    tutorialStage = 2;
                }
            }
            if (tutorialStage == 2)
            {
                // Stage 2 completes once the player controller reports it is teleporting. Stage
                // 100 matches none of these checks, which ends the sequence until
                // ResetHowToPlayInstructions sets it back to -1.
                if (PlayerController.pc.ReturnTeleportingState())
                {
                    StartCoroutine(Tute03());
                    tutorialStage = 100;
                }
            }
        }
        
        // Detect if game is ongoing
        if (currentGameState == GAME_STATE.inGame)
        {
            // Before play starts, one spawn indicator is released each frame until all are out.
            // Only then does startGame flip and the spawn timer restart.
            if (!startGame)
            {
                // Called every frame of the start phase, including frames before releaseTheSpawns
                // is set.
                spawner.GetComponent<SpawnerController>().Explode();
                // Spawn ons at start of new level
                if (spawnPointsSpawned < ObjectPool.pool.numberOfSpawnPoints)
                {
                    // Each frame releases at most one indicator from the pool and sends it toward
                    // a random point inside the inset boundaries. Example: with
                    // numberOfSpawnPoints 4, the indicators go out over four consecutive frames
                    // and startGame flips on the fifth.
                    if (releaseTheSpawns)
                    {
                        GameObject go = ObjectPool.pool.ReturnObject(POOL_TYPE.enemyPositionIndicator);
                        Vector2 goTowards = RandomiseScreenLocation();
                        go.GetComponent<SpawnPoint_GotoPos>().GotoPosition(goTowards);
                        go.SetActive(true);
                        spawnPointsSpawned += 1;
                    }
                }
                else
                {
                    // This branch runs whether or not releaseTheSpawns is set, so with zero spawn
                    // points in the pool, play starts at once.
                    startGame = true;
                    startGameTime = Time.time;
                }
            }

            // Play phase: one call per frame to the large-enemy spawner. The type and protection
            // passed here are ignored for large enemies, which read the level table instead.
            if (startGame)
            {
                //Spawn enemy
                SpawnEnemies(ENEMY_SIZE.largeEnemy, POOL_TYPE.floater, false);

                // False means the power-up timer is not armed; it is armed here and counted down
                // in the same frame.
                if (!powerUpped)
                {
                    timer_powerUp = Random.Range(powerUpTimeMin, powerUpTimeMax);
                    powerUpped = true;
                }

                if (powerUpped)
                {
                    timer_powerUp -= Time.deltaTime;
                    // On expiry a power-up is taken from the pool and placed away from the player.
                    // The timer re-arms next frame whether or not the pool had one free, so an
                    // empty pool skips that drop rather than delaying it.
                    if (timer_powerUp <= 0.0f)
                    {
                        go = ObjectPool.pool.ReturnObject(POOL_TYPE.powerUp);

                        // If there isn't an unpowered up object it screws line up for pooling
                        if (go != null)
                        {
                            go.transform.position = RandomiseScreenLocationAwayFromPlayer();
                            go.SetActive(true);
                        }

                        powerUpped = false;
                    }
                }
            }

        }
    }
    #endregion
    // End of Persistant Code

    #region Spawner
    // Spawner *******************************************
    // ***************************************************
    // ***************************************************

    GameObject enemy;
    /// <summary>
    /// enemy and spawnPoint serve the large spawner, and spawnPoint persists across frames until
    /// its enemy appears; the _m and _s pairs are used only within a single call.
    /// </summary>
    GameObject enemy_m;
    GameObject enemy_s;

    // Spawn Location
    GameObject spawnPoint;
    GameObject spawnPoint_m;
    GameObject spawnPoint_s;
    
    // Control Spawns
    private bool releaseTheSpawns = false;
    /// <summary>
    /// spawnPointsSpawned counts indicators released this level, and the three enemy counters count
    /// spawns per size. GameReset zeroes all four, and each is capped by the matching ObjectPool
    /// count.
    /// </summary>
    private int spawnPointsSpawned = 0;
    private int largeEnemiesSpawned = 0;
    private int mediumEnemiesSpawned = 0;
    private int smallEnemiesSpawned = 0;

    /// <summary>
    /// Large enemies come from the level table, one per call, once a time gap has passed; medium
    /// and small ones spawn at once with the caller's type and protection. Each size stops once its
    /// counter reaches the pool's count for that size.
    /// </summary>
    public void SpawnEnemies(ENEMY_SIZE size_, POOL_TYPE type_, bool outerProtection_)
    {
        switch (size_)
        {
            case ENEMY_SIZE.largeEnemy:
                if (largeEnemiesSpawned < ObjectPool.pool.numberOfLargeEnemy)
                {
                    // The indicator is fetched once and kept across frames while the delay runs,
                    // and its first child is switched on, so the waiting spot is shown before the
                    // enemy appears.
                    if (spawnPoint == null)
                    {
                        spawnPoint = ObjectPool.pool.ReturnActiveObject(POOL_TYPE.enemyPositionIndicator, ENEMY_SIZE.largeEnemy);
                        spawnPoint.transform.GetChild(0).gameObject.SetActive(true);
                    }

                    // The gap before each large enemy is spawnIncrement 1.5 plus 2 for the first.
                    // Example: startGameTime 10.0 puts the first at 13.5; since startGameTime is
                    // reset at each spawn, the second comes at 15.0 and the third at 16.5.
                    int delay = 0;
                    if(largeEnemiesSpawned == 0) // first one has longer initial delay
                    {
                        delay = 2;
                    }
                    else
                    {
                        delay = 0;
                    }

                    if (Time.time >= startGameTime + spawnIncrement + delay)
                    {
                        // largeEnemiesSpawned doubles as the slot index into this level's row, so
                        // the k-th large enemy takes slot k's type and protection.
                        enemy = ObjectPool.pool.ReturnEnemy(ENEMY_SIZE.largeEnemy, levelEnemyConfigurationList[level][largeEnemiesSpawned]);
                        enemy.transform.position = spawnPoint.transform.position;						
                        enemy.GetComponent<BubbleObjectController>().type = levelEnemyConfigurationList[level][largeEnemiesSpawned];
                        enemy.GetComponent<BubbleObjectController>().ToggleOuterProtection(levelEnemyProtectionConfigurationList[level][largeEnemiesSpawned]) ;
                        spawnPoint.SetActive(false);
                        enemy.SetActive(true);
                        // Resetting startGameTime makes the next gap count from this spawn, and
                        // clearing spawnPoint makes the next call fetch and show a fresh
                        // indicator.
                        startGameTime = Time.time;
                        largeEnemiesSpawned += 1;
                        spawnPoint = null;
                    }
                }
                break;
            case ENEMY_SIZE.mediumEnemy:
                // No timer and no cached indicator here: each call spawns one medium enemy at
                // once, at an active indicator chosen for that size.
                if (mediumEnemiesSpawned < ObjectPool.pool.numberOfMediumEnemy)
                {
                    enemy_m = ObjectPool.pool.ReturnEnemy(ENEMY_SIZE.mediumEnemy, type_);
                    spawnPoint_m = ObjectPool.pool.ReturnActiveObject(POOL_TYPE.enemyPositionIndicator, ENEMY_SIZE.mediumEnemy);
                    enemy_m.transform.position = spawnPoint_m.transform.position;
                    enemy_m.GetComponent<BubbleObjectController>().type = type_;
                    enemy_m.GetComponent<BubbleObjectController>().ToggleOuterProtection(outerProtection_);
                    spawnPoint_m.SetActive(false);
                    enemy_m.SetActive(true);
                    mediumEnemiesSpawned += 1;
                }
                break;
            case ENEMY_SIZE.smallEnemy:
                // Same immediate pattern as the medium case, capped by
                // ObjectPool.pool.numberOfSmallEnemy.
                if (smallEnemiesSpawned < ObjectPool.pool.numberOfSmallEnemy)
                {
                    enemy_s = ObjectPool.pool.ReturnEnemy(ENEMY_SIZE.smallEnemy, type_);
                    spawnPoint_s = ObjectPool.pool.ReturnActiveObject(POOL_TYPE.enemyPositionIndicator, ENEMY_SIZE.smallEnemy);
                    enemy_s.transform.position = spawnPoint_s.transform.position;
                    enemy_s.GetComponent<BubbleObjectController>().type = type_;
                    enemy_s.GetComponent<BubbleObjectController>().ToggleOuterProtection(outerProtection_);
                    spawnPoint_s.SetActive(false);
                    enemy_s.SetActive(true);
                    smallEnemiesSpawned += 1;
                }
                break;
        }

    }
    #endregion
    // End of Spawner

    #region Levels and Endless Mode
    // Levels and Endless Mode ****************************
    // ****************************************************
    // ****************************************************


    public void UpdateEndlessScore(int score_)
    {
        // Saves the score passed in, then reloads it through UpdateEndlessModeScoreDisplay, so the
        // shown text is the saved value.
        endlessModeScore = score_;
        PlayerPrefs.SetInt("EndlessModeScore", endlessModeScore);
        UpdateEndlessModeScoreDisplay();
    }

    /// <summary>
    /// Moves to the next table index, saves progress for the current mode, updates the level text,
    /// grants a life when level is a nonzero multiple of freeLifeEveryXLevels, changes the
    /// background, wraps into the random row, then requests the pre-game screen.
    /// freeLifeEveryXLevels is a divisor and must not be zero: with 1 every advance grants a life,
    /// and with 3 only levels 3, 6, 9 and so on.
    /// </summary>
    public void AdvanceLevel()
    {
       
        level += 1;

        if (!endlessMode)
        {
            CheckBestLevel();
        }
        else
        {
            // Endless progress is saved before the wrap-around below, so the stored level can
            // exceed numberOfLevels. SetLevel later pins that value to the random wave.
            endlessModeLevel = level;
            PlayerPrefs.SetInt("EndlessModeLevel", endlessModeLevel);
            UpdateEndlessModeLevelText();
        }

        // Written before the wrap below, so advancing from index 150 first writes CLII for 151;
        // the pre-game entry then calls GameReset, which rewrites it as CLI for the wrapped index.
        SetLevelText();

        // Lives
        if (level != 0 && level % freeLifeEveryXLevels == 0) PlayerController.pc.AddPlayerLife();


        // Random Backgrounds
        BackgroundController.bg.RandomiseBackground();

        // Endless Mode - Re-randomise the last level config each time you get to level >= numberOfLevels
        if(level >= numberOfLevels)
        {
            // numberOfLevels equals the last index, so this sets level to 150 and re-rolls that
            // row; every later advance lands here again and gets a new random wave.
            level = levelEnemyConfigurationList.Count - 1;
            RandomiseLevel();
        }

        // The pre-game entry action in the next Update clears pools and counters before the new
        // level can start.
        UpdateGameState(GAME_STATE.inPreGameScreen);
    }

    /// <summary>
    /// Clears all per-level progress so the next play phase starts from zero: pools, spawn and
    /// enemy counters, the power-up timer, the cached large-enemy indicator and the release flag.
    /// </summary>
    private void GameReset()
    {
        ObjectPool.pool.ResetPools();

        // Spawn Positions
        startGame = false;
        spawnPointsSpawned = 0;
        largeEnemiesSpawned = 0;
        mediumEnemiesSpawned = 0;
        smallEnemiesSpawned = 0;

        // Player
        PlayerController.pc.ResetPlayer();

        // Power Up
        powerUpped = false;
        // The cached indicator came from the pools just reset, so it is dropped rather than
        // reused.
        spawnPoint = null;
        releaseTheSpawns = false;

        // Set Level Text
        SetLevelText();
    }
    #endregion
    // End of Levels and Endless Mode

    #region Game Modes
    // Game Modes*****************************************
    // ***************************************************
    // ***************************************************

    public void ResetLives()
    {
        // Restores lives from defaultlives and refreshes the lives display; called from Start and
        // on each entry to the start screen.
        lives = defaultlives;
        UIController.ui.UpdatePlayerLivesUI();
    }

    public void SetEndlessMode(bool flag_)
    {
        // Only stores the flag; nothing here touches level or scores, so SetLevel is what turns
        // the mode into a starting index.
        endlessMode = flag_;
    }

    public void ResetEndlessModeProgress()
    {
        // Zeroes both endless values in memory and in PlayerPrefs, then refreshes their text, so
        // the next endless SetLevel starts from index 0.
        endlessModeLevel = 0;
        endlessModeScore = 0;
        PlayerPrefs.SetInt("EndlessModeLevel", endlessModeLevel);
        PlayerPrefs.SetInt("EndlessModeScore", endlessModeScore);
        UpdateEndlessModeLevelText();
        UpdateEndlessModeScoreText();
    }
    #endregion
    // End of Game Modes

    #region Supporters
    // Supporters ***************************************
    // **************************************************
    // **************************************************
    public  void UpdateSupporterLevel(int supporterLevel_)
    {
        // Tiers only rise: an equal or lower value is ignored, leaving the saved tier and the
        // badge untouched.
        if (supporterLevel_ > supporterLevel)
        {
            supporterLevel = supporterLevel_;
            PlayerPrefs.SetInt("SupporterLevel", supporterLevel);
            UIController.ui.SetCurrentBadge(supporterLevel);
            UIController.ui.ActivateCurrentBadge();
        }
    }
    #endregion
}
