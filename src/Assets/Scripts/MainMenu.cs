/*
 * Draws the main menu with immediate-mode GUI and switches among three views: a credits image,
 * character selection, and the main screen with high score, start, mute, character-select and
 * credits buttons. Start reads the high score through SaveData and lets PlayerData unlock
 * characters from it. Only then does it read ownership flags from PlayerPrefs, so an unlock earned
 * by that same score shows at once. Every rectangle is a quarter of the screen size times public
 * layout factors. Character selection shares state with SmoothScroll: its static
 * selectedCharacter, and this component's playerX, which SmoothScroll rewrites while scrolling.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	/// <summary>
	/// Quarter of the screen width and height, cached once in Start; layout factors multiply these,
	/// so a factor of 4 spans the whole screen. Screen.width/4 is integer division, so 1081 pixels
	/// gives 270, not 270.25.
	/// </summary>
	private float width;
	private float height;
	public float startX;
	public float startY;
	public float startSizeX;
	public float startSizeY;
	
	public float characterSelectX;
	public float characterSelectY;
	public float characterSelectSizeX;
	public float characterSelectSizeY;
	
	public float characterSelectCloseX;
	public float characterSelectCloseY;
	public float characterSelectCloseSizeX;
	public float characterSelectCloseSizeY;
	
	public float highscoreX;
	public float highscoreY;
	public float highscoreSizeX;
	public float highscoreSizeY;
	
	public float backgroundX; 
	public float backgroundY; 
	public float backgroundSizeX; 
	public float backgroundSizeY; 
	
	public float creditsX;
	public float creditsY;
	public float creditsSizeX;
	public float creditsSizeY;
	
	public float creditsTextureX;
	public float creditsTextureY;
	public float creditsTextureSizeX;
	public float creditsTextureSizeY;

	public GUIStyle startBtn;
	public GUIStyle highscoreStyle;
	public GUIStyle creditsText;
	public GUIStyle characterSelectBtn;
	public GUIStyle characterSelectCloseBtn;
	
	/// <summary>
	/// Loaded in Start and clamped to 0 when SaveData reports no usable save with -1.
	/// </summary>
	public int highScore;
	public Texture2D background;
	public Texture2D background2;
	
	public Texture2D credits;
	
	bool showCredits;
	bool characterSelection;
	bool mute;
	/// <summary>
	/// Never reset, so the character-selection screen is logged to analytics once per component
	/// lifetime even though OnGUI runs many times per frame.
	/// </summary>
	bool isCharacterSelectedLogged = false;
	
	//Character Selection stuff
	public float playerX; 
	public float playerY; 
	public float playerSizeX; 
	public float playerSizeY;
	
	public float descriptionX; 
	public float descriptionY; 
	public float descriptionSizeX; 
	public float descriptionSizeY;
	
	public float titleX;
	public float titleY;
	public float titleSizeX; 
	public float titleSizeY; 
	
	public float characterCheckBtnX;
	public float characterCheckBtnY; 
	public float characterCheckBtnSizeX;
	public float characterCheckBtnSizeY; 
	
	public float muteX;
	public float muteY;
	public float muteSizeX;
	public float muteSizeY; 

	/// <summary>
	/// Horizontal spacing between character slots in quarter-width units; slot i is drawn at
	/// playerX + offsetX*i.
	/// </summary>
	public float offsetX;
	
	/// <summary>
	/// characterSelectGUI indexes characters, greyedOutCharacters and charactersOwned with the same
	/// i, so the other two must be at least as long as characters.
	/// </summary>
	public Texture2D[] characters;
	public Texture2D[] greyedOutCharacters;
	
	public GUIStyle characterDesc;
	public GUIStyle characterTitle;
	public GUIStyle characterCheckBtn;
	public GUIStyle muteBtn;
	
	/// <summary>
	/// Multiplied by a quarter of the screen width on every GUI pass, so text scales with width
	/// only.
	/// </summary>
	public float highScoreFontSize;
	public float characterTitleFontSize;
	public float characterDescFontSize;
	public float creditsFontSize;
	
	public static int characterNumber = 6;
	/// <summary>
	/// 1 means owned; index 0 is always 1 and the rest come from PlayerPrefs flags.
	/// </summary>
	int[] charactersOwned;
	
	SaveData save;
	Analyzer analytics;
	
	// Use this for initialization
	void Start () {
		//Initiate Anaylzer 
		
		analytics = GetComponent<Analyzer>();
		
		width = Screen.width/4;
		height = Screen.height/4;
		
		charactersOwned = new int[characterNumber];
		
		PlayerPrefs.SetInt("Playthrough Deaths", 0);
		
		//Loading saved data, including the high score
		save = GetComponent<SaveData>();
		
		// Must come after save is fetched and charactersOwned is allocated, since loading uses
		// both.
		loadSaveData ();
		
		checkIfMuted();
	}
	
	/// <summary>
	/// A missing Mute key reads as 0 and shows sound on; values other than 0 or 1 leave the texture
	/// and flag as they were.
	/// </summary>
	void checkIfMuted(){
		int sound = PlayerPrefs.GetInt("Mute");
		
		if (sound == 1){
			muteBtn.normal.background = (Texture2D)Resources.Load("Textures/Sound Off");
			mute = true;
		}else if (sound == 0){
			muteBtn.normal.background = (Texture2D)Resources.Load("Textures/Sound On");
			mute = false;
		}
	}
	
	/// <summary>
	/// The credits button appears only in the main view, so any left click while credits show is
	/// the way back.
	/// </summary>
	void Update(){
		
		if (Input.GetKeyDown(KeyCode.Mouse0)){
			if (showCredits){
				showCredits = false;
			}
		}
	}
	
	/// <summary>
	/// Font sizes follow the current screen width each pass, while rectangles use the sizes cached
	/// in Start. The full-screen backdrop is drawn first so every view paints over it.
	/// </summary>
	void OnGUI () {
		setFontSizes();
		 GUI.DrawTexture(new Rect(0,0,width*4,height*4), background2);
		if (showCredits){
			GUI.DrawTexture(new Rect(width*creditsTextureX,height*creditsTextureY,width*creditsTextureSizeX,height*creditsTextureSizeY), credits);
			
		}else if (characterSelection){
			
			if (!isCharacterSelectedLogged){
				isCharacterSelectedLogged = true;
				analytics.logScreen("Character Selection");
			}
			
			characterSelectGUI();
			
			if (GUI.Button (new Rect (width*characterSelectCloseX,height*characterSelectCloseY,width*characterSelectCloseSizeX,height*characterSelectCloseSizeY), string.Empty, characterSelectCloseBtn)){
				characterSelection = false;
			}
			
			// The confirm button appears only for an owned character; an unowned one just shows
			// its unlock text.
			if (charactersOwned[SmoothScroll.selectedCharacter] == 1){
				if (GUI.Button(new Rect(width*characterCheckBtnX,height*characterCheckBtnY,width*characterCheckBtnSizeX,height*characterCheckBtnSizeY),string.Empty,characterCheckBtn)){
					characterSelection = false;
					PlayerPrefs.SetInt("Selected Character", SmoothScroll.selectedCharacter);
				}
			}
		}else{
			
			GUI.DrawTexture(new Rect(width*backgroundX,height*backgroundY,width*backgroundSizeX,height*backgroundSizeY),background);
			
			// The label's y is raised by 0.8 of a quarter-height, a fifth of the screen height.
			GUI.Label(new Rect(width*highscoreX,height*highscoreY - height*0.8f,0,0),"High Score  " + highScore.ToString(),highscoreStyle);
			
			if (GUI.Button (new Rect (width*startX,height*startY,width*startSizeX,height*startSizeY), string.Empty, startBtn)){
				Application.LoadLevel("Gameplay");
			} 
		
			if (GUI.Button(new Rect(width*muteX,height*muteY,width*muteSizeX,height*muteSizeY),string.Empty,muteBtn)){
				mute = !mute;
				if (mute){
					muteBtn.normal.background = (Texture2D)Resources.Load("Textures/Sound Off");
					PlayerPrefs.SetInt("Mute",1);
				}
				else if (!mute){
					muteBtn.normal.background = (Texture2D)Resources.Load("Textures/Sound On");
					PlayerPrefs.SetInt("Mute",0);
				}
			}
			
			// Restores the saved character, with a negative value becoming 0, then SmoothScroll
			// sets playerX so that character sits at its stop.
			if (GUI.Button (new Rect (width*characterSelectX,height*characterSelectY,width*characterSelectSizeX,height*characterSelectSizeY), string.Empty, characterSelectBtn)){
				characterSelection = true;
				
				int i = PlayerPrefs.GetInt("Selected Character");
				if (i < 0){
					i = 0;
				}
				SmoothScroll.selectedCharacter = i;
				
				GetComponent<SmoothScroll>().moveToSelectedCharacter();
			}
			if (GUI.Button (new Rect (width*creditsX,height*creditsY,width*creditsSizeX,height*creditsSizeY), "CREDITS", creditsText)){
				showCredits = !showCredits;
			}
		}
	}
	
	/// <summary>
	/// A -1 result from loadHighScore becomes 0. Achievements are checked before ownership is read,
	/// so a high score of 32 leaves characters 0, 1 and 2 owned right away.
	/// </summary>
	void loadSaveData(){
		highScore = save.loadHighScore();
		if (highScore < 0){
			highScore = 0;
		}
		PlayerData.checkForAchievements(highScore);
		
		getCharactersOwned();
	}
	
	/// <summary>
	/// The integer division by 4 happens before the float multiply, and the result is truncated:
	/// width 1080 and factor 0.15 give 270*0.15 = 40.5, so size 40.
	/// </summary>
	void setFontSizes(){
		characterDesc.fontSize = (int)(Screen.width/4*characterDescFontSize);
		characterTitle.fontSize = (int)(Screen.width/4*characterTitleFontSize);
		highscoreStyle.fontSize = (int)(Screen.width/4*highScoreFontSize);
		creditsText.fontSize = (int)(Screen.width/4*creditsFontSize);
	}
	
	/// <summary>
	/// Each slot draws its grey image, and an owned slot overlays its colored one in the same
	/// rectangle. The selected slot also gets its title and description, and its images are 1.25
	/// times larger at 0.75 of playerY, spaced by offsetX*0.95. With playerX -0.5, offsetX 0.9 and
	/// i 2, a normal slot sits at 1.3 quarter-widths, the selected one at 1.21.
	/// </summary>
	void characterSelectGUI(){
		for (int i = 0; i < characters.Length;i++){
			if (SmoothScroll.selectedCharacter == i){//If the grey section is hovering over the selected character, this code should run
				
				string[] details = getCharacterDetails(i);
				string titleText = details[0];
				string descText = details[1];
				
				//Some dynamic text
				GUI.Label(new Rect(width*titleX,height*titleY,width*titleSizeX,height*titleSizeY),titleText,characterTitle);
				GUI.Label(new Rect(width*descriptionX,height*descriptionY,width*descriptionSizeX,height*descriptionSizeY), descText,characterDesc);
				
				//This is to display the grey special characters
				GUI.DrawTexture(new Rect(width*playerX + width*offsetX*i*0.95f,height*playerY*0.75f,width*playerSizeX*1.25f,height*playerSizeY*1.25f),greyedOutCharacters[i]);
			}else{//These characters will always be grey
				GUI.DrawTexture(new Rect(width*playerX + width*offsetX*i,height*playerY,width*playerSizeX,height*playerSizeY),greyedOutCharacters[i]);
			}
			if (charactersOwned[i] == 1){
				
				if (SmoothScroll.selectedCharacter == i){ 
					GUI.DrawTexture(new Rect(width*playerX + width*offsetX*i*0.95f,height*playerY*0.75f,width*playerSizeX*1.25f,height*playerSizeY*1.25f),characters[i]);
				}else{
					GUI.DrawTexture(new Rect(width*playerX + width*offsetX*i,height*playerY,width*playerSizeX,height*playerSizeY),characters[i]);
				}
			}
		}
	}
	
	/// <summary>
	/// Returns {title, text}. text starts as the placeholder, which stays for slot 5 when unowned,
	/// for flags other than 0 or 1, and, with an empty title, for any index outside 0 to 5.
	/// </summary>
	string[] getCharacterDetails(int i){
		string text = "AVAILABLE SOON";
		string title = string.Empty;
		string[] titleWithText = new string[2];
		if (i == 0){
			title = "JUMPING MAN";
			if (charactersOwned[i] == 0){
				text = "JUMPING MAN";
			}else if (charactersOwned[i] == 1){ 
				text = "JUMPING MAN";
			}
		}else if (i == 1){
			title = "MELDALIA";
			if (charactersOwned[i] == 0){
				// These scores are display text only; the real thresholds are in
				// PlayerData.checkForAchievements and must be kept in step.
				text = "YOU NEED TO \nSCORE 20 TO UNLOCK";
			}else if (charactersOwned[i] == 1){
				text = "DESIGNER OF JUMPING MAN";
			}
		}else if (i == 2){
			title = "QUASATOR";
			if (charactersOwned[i] == 0){
				text = "YOU NEED TO \nSCORE 30 TO UNLOCK";
			}else if (charactersOwned[i] == 1){
				text = "DEVELOPER OF JUMPING MAN";
			}
		}else if (i == 3){
			title = "PEWDS";
			if (charactersOwned[i] == 0){
				text = "YOU NEED TO \nSCORE 50 TO UNLOCK";
			}else if (charactersOwned[i] == 1){
				text = "BRO FIST!";
			}
		}else if (i == 4){
			title = "BARNS";
			if (charactersOwned[i] == 0){
				text = "YOU NEED TO \nSCORE 65 TO UNLOCK";
			}else if (charactersOwned[i] == 1){
				text = "LOVES TO GIVE HUGS";
			}
		}else if (i == 5){
			title = "SLIME";
			if (charactersOwned[i] == 0){
				
			}else if (charactersOwned[i] == 1){
				text = "AVAILABLE \n SOON!";
			}
		}
		titleWithText[0] = title;
		titleWithText[1] = text;
		return titleWithText;
	}
	
	/// <summary>
	/// A missing PlayerPrefs key reads as 0, meaning locked. Six slots are written, so
	/// charactersOwned needs at least six entries.
	/// </summary>
	void getCharactersOwned(){
		charactersOwned[0] = 1;
		charactersOwned[1] = PlayerPrefs.GetInt("Meldalia");
		charactersOwned[2] = PlayerPrefs.GetInt("Quasator");
		charactersOwned[3] = PlayerPrefs.GetInt("Pewds");
		charactersOwned[4] = PlayerPrefs.GetInt("Barns");
		charactersOwned[5] = PlayerPrefs.GetInt("Slime");
	}
}
