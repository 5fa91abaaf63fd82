using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/*
# Class Requirements: Must be applied to UI gameobject
# Description: This class contains functions related to toggling UI on and off and UI logic
*/
public class UIController : MonoBehaviour {
		
	public static UIController ui;
	
	// ui heirarchy canvases
	public GameObject mainMenu;
	public GameObject gameModeSelectionMenu;
	public GameObject preGameMenu;
	public GameObject inGameUI;
	public GameObject inGameTapToStart;
	public GameObject shareReplayButton;
	public GameObject inPreGameShareReplayText;
	public GameObject inSettingsMenuUI;
	public GameObject inKarmaMenuUI;
	public GameObject inHowToPlayUI;
	
	// screen traisition text
	public GameObject levelCompletedText;
	public GameObject extraLifeGainedText;
	public GameObject gameOverText;
	
	// everyplay ui back
	public GameObject everyplayUI;
	
	// everyplay thumbnail border
	public GameObject replayThumbnailBorder;
	
	// everyplay text
	public GameObject instruction_01_GO;
	public GameObject instruction_02_GO;
	public GameObject instruction_03_GO;
	
	// continue button in preload screen
	public GameObject continueButton_GO;
	
	// everplay buttons
	public GameObject EveryPlayButton_GO;
	public GameObject SupportButton_GO;
	public GameObject HowToButton_GO;
	
	// how to play screen place holders
	public GameObject HowToPlayScreenPlaceHolderLH_GO;
	public GameObject HowToPlayScreenPlaceHolderRH_GO;
	
	// androids how to button
	public GameObject HowToButtonAndroid_GO;
	
	// strings for sharign text
	public GameObject shareTextLevelComplete_GO;
	public GameObject shareTextRippedOff_GO;
	
	// settings ui elements 
	public Slider shakeSensitivity;
	
	// powerup fx
	public GameObject powerupEffect;
	
	// karma imageUI
	public Image supporterBadge1;
	public Image supporterBadge2;
	public Image supporterBadge3;
	
	private Image currentBadge;
	
	// player sprite display
	
	public List<GameObject> playerLivesImageList = new List<GameObject>();
	private Sprite playerSprite;
	
	
	void Awake(){
		// Runs lookups on PlayerController.pc and GameController.gc, so those must already be
		// assigned when this Awake runs.
		ui = this;
		
		// overrides the sprite for player lives UI image element
		SetPlayerLivesSprite();
		
		// sets appropriate how to play UI element
		HowToButtonAndroid_GO.SetActive(true);
		// Forces the Android how-to button regardless of platform, and the replay button stays
		// hidden.
		HowToButton_GO.SetActive(false);
		EveryPlayButton_GO.SetActive(false);
		
		
	}// end Awake()
	
	
	// sets the current supporter badge
	public void SetCurrentBadge(int supporterLevel_){
		
		// sets badge according to input
		switch(supporterLevel_){
			
		// sets 1st badge
		case 1:
			// Any value other than 1 to 3 leaves the previous badge unchanged.
			currentBadge = supporterBadge1;
			break;
			
		// sets 2nd badge
		case 2:
			currentBadge = supporterBadge2;
			break;
			
		// sets 3rd badge
		case 3:
			currentBadge = supporterBadge3;
			break;
		}// end switch statement
	}// end SetCurrentBadge(...)
	
	// activates current badge
	public void ActivateCurrentBadge(){
		
		// diabales all badges
		supporterBadge1.gameObject.SetActive(false);
		// All badges are cleared first so only one can ever show.
		supporterBadge2.gameObject.SetActive(false);
		supporterBadge3.gameObject.SetActive(false);
		
		// checks if current badge is not null
		if(currentBadge != null ){
			
			// actvates current badge
			currentBadge.gameObject.SetActive(true);
			
		}// end if statment for current badge null check
		
	}// end ActivateCurrentBadge()
	
	// deactivate current badge
	public void DeactivateCurrentBadge(){
		
		// diabales all badges
		supporterBadge1.gameObject.SetActive(false);
		supporterBadge2.gameObject.SetActive(false);
		supporterBadge3.gameObject.SetActive(false);
		
		// checks if current badge is not null
		if(currentBadge != null ){
			
			// deactivates current badge
			currentBadge.gameObject.SetActive(false);
			
		}// end if statment for current badge null check
		
	}// end DeactivateCurrentBadge()
	
	// sets player lives UI sprite
	public void SetPlayerLivesSprite(){
		// Sprite is read from the player, so the lives icons match the current skin.
		playerSprite = PlayerController.pc.GetComponentInParent<SpriteRenderer>().sprite;
		
		// Only the first defaultlives icons are set; the list must hold defaultlives + 1 entries
		// for the update below.
		for(int i = 0; i < GameController.gc.defaultlives; i ++){
			
			playerLivesImageList[i].GetComponent<Image>().overrideSprite = playerSprite;
			
			
		}
	}
	
	// updates UI
	public void UpdatePlayerLivesUI(){
		
		// iterate throug UI list
		for(int i = 0; i <= GameController.gc.defaultlives ; i ++){
			
			// Icons are indexed from the end: with defaultlives 3 and lives 1, i runs 0 to 3,
			// showing indexes 3 and 2 and hiding 1 and 0. Lives of zero still shows one icon.
			if(GameController.gc.lives >= i){
				
				// activates Image UI
				playerLivesImageList[GameController.gc.defaultlives - i].SetActive(true);
				
			} else {
				// deactivates Image UI
				playerLivesImageList[GameController.gc.defaultlives - i].SetActive(false);
				
			}// end nested if else for updating
		}// end for loop
	}
	
}
