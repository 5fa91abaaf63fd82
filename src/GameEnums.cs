/*
# Description: This script conatins global enums for game environment related classes
*/

public enum POWERUP {
	/// <summary>
	/// end follows the six powerups, so its value, 6, equals their count.
	/// </summary>
	turret,
	fourWayShot,
	fastShot,
	shield,
	vortex,
	timeWarp,
	end
};

public enum POOL_TYPE{
	/// <summary>
	/// Values are set out of declaration order, with armedFloater 1 and chaser 2; the unset members
	/// then count on from armedChaser's 3, so enemyPositionIndicator is 4.
	/// </summary>
	floater = 0,
	chaser = 2,
	armedFloater = 1,
	armedChaser = 3,
	enemyPositionIndicator,
	powerUp,
	projectilePlayer,
	particleEffect_Hit,
	projectileEnemy,
	particleEffect_OuterExplosion,
	particleEffect_InnerExplosion,
	particleEffect_CircleExplosion,
	playerEngineEffect,
	fourWayProjectile,
	trap
};

public enum ENEMY_SIZE {
	largeEnemy,
	mediumEnemy,
	smallEnemy,
	enemy04
};

public enum ENEMY_TYPE {
	/// <summary>
	/// start (0) and end (5) bound the four enemy types, which take 1 to 4.
	/// </summary>
	start = 0,
	floater = 1,
	chaser,
	armedFloater,
	armedChaser,
	end
}

public enum GAME_STATE {
	inPlaceHolder_01,
	inPlaceHolder_02,
	inPreGameScreen,
	inStartScreen,
	inGame,
	powerupTransition,
	inSettingsMenu,
	inKarmaMenu,
	inHowToPlayScreen,
	inGameModeSelectionScreen,
	Quit
};


public enum SKIN_TYPE{
	skin01,
	skin02
};
