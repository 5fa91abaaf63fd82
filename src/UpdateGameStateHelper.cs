using UnityEngine;

/*
# Class Requirements: Must be applied to a UI button
# Description: This class include functions related to updating the game state depending on what game mode has been
# selected
*/

public class UpdateGameStateHelper : MonoBehaviour {

	// reference to game state
	public GAME_STATE state;

	// function that is called by cmap mode UI buttons to update game state
	public void UpdateGameState(){
		
		// updates game mode state
		GameController.gc.SetEndlessMode(false);
		
		// updates game mode
		GameController.gc.SetLevel();
		
		// updates game state
		GameController.gc.UpdateGameState(state);
		
		
	}
	
	// function that is called by endless mode UI button to upodate game state
	public void UpdateGameStateEndless(){
		
		// updates game mode state
		GameController.gc.SetEndlessMode(true);
		
		// updates game mode
		GameController.gc.SetLevel();
	
		// updates game state
		GameController.gc.UpdateGameState(state);
	}
}
