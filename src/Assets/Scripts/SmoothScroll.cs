/*
 * Drives MainMenu's character strip by dragging: each frame touch or mouse movement in viewport
 * units shifts MainMenu.playerX, the x of the first slot. While the strip is within bounds, the
 * slot nearest the centre becomes the static selectedCharacter; past a bound, playerX is pushed
 * back inside. On release playerX snaps to the exact stop of the selected slot. Stops run from 1.3
 * for slot 0 down to -3.2 for slot 5.
 */
using UnityEngine;

public class SmoothScroll : MonoBehaviour{
	
	MainMenu menu;
	
	Plane planeHit;
	
	Vector3 v3StartPos;
	Vector3 v3LastPos;
	Vector3 v3Delta; 
	
	float fStartTime;
	
	string sceneName;
	
	/// <summary>
	/// Gap between adjacent slot stops; every bound and stop below derives from it.
	/// </summary>
	float differential = 0.9f;
	
	public static int selectedCharacter = 0;
	
	/// <summary>
	/// These mouse handlers move this object's own transform by viewport distance, apart from the
	/// playerX scrolling in Update.
	/// </summary>
	void OnMouseDown(){
		v3StartPos = GetHitPoint();
		v3LastPos = v3StartPos;
		fStartTime = Time.time;
	}
	
	void OnMouseDrag(){
		
		Vector3 vCurrentPos = GetHitPoint();
		transform.Translate(vCurrentPos - v3LastPos);
		v3LastPos = vCurrentPos;
	}
	
	void OnMouseUp(){
		v3Delta = GetHitPoint();
		
		// Average drag velocity, distance over elapsed time, scaled by the last frame's duration.
		v3Delta = (v3Delta - v3StartPos) / (Time.time - fStartTime) * Time.deltaTime;
	}
	
	Vector3 GetHitPoint(){
				
		return Camera.main.ScreenToViewportPoint (Input.mousePosition);
	}
	
	void Start()
	{
		sceneName = Application.loadedLevelName;
		menu = GetComponent<MainMenu>();
	}
	
	 /// <summary>
	 /// Within [-3.2, 1.3], the current playerX chooses the selection before deltaX replaces it, so
	 /// selection lags one step. Outside, the move is dropped and playerX lands 0.1 inside the
	 /// crossed bound: 1.35 becomes 1.2.
	 /// </summary>
	 void moveCharacters(float deltaX){
		float toleranceDist = 0.1f;
		float leftTolerance = (differential*2) - 0.5f;
		float rightTolerance = -(differential*3) - 0.5f;
		
		//Keep the characters within the tolerance range so they don't scroll out of view
		if (menu.playerX >= rightTolerance && menu.playerX <= leftTolerance) {
			//While the player is within the tolerance, it'll run this codes
			selectCharacterAt(menu.playerX);
			menu.playerX = deltaX;
			
		} else {
			//Stop the player from moving
			v3Delta.x = 0;
			
			//Then set the player playerX value to hover slightly within the tolerance range. This is what makes the player bounce back a little 
			if (menu.playerX < rightTolerance){ 
				menu.playerX = rightTolerance + toleranceDist; 
			} else if (menu.playerX > leftTolerance){ 
				menu.playerX = leftTolerance - toleranceDist; 
			}
		}

	}
	
	void Update () {
		//For mobile devices
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			for(int i = 0; i < Input.touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);
				
				if(touch.phase == TouchPhase.Began)
				{
					v3StartPos = GetHitPoint();
					v3LastPos = v3StartPos;
				}
				else if(touch.phase == TouchPhase.Moved)
				{
					v3Delta = GetHitPoint();
					
					
					v3Delta = v3Delta - v3LastPos;
					v3LastPos += v3Delta;
					
					float x = v3Delta.x;
					
					// Touch moves the strip at a third of the finger's viewport distance: a 0.3
					// swipe moves playerX by 0.1.
					x = (x/3 + menu.playerX);
					
					moveCharacters(x);
				}
				else if(touch.phase == TouchPhase.Ended)
				{
					// Zero movement, only the bound check, so an overshot strip is pulled back
					// before snapping.
					moveCharacters(menu.playerX);
					
					if (menu.playerX <= differential*2 - 0.5f 
						&& menu.playerX >= -differential*3 - 0.5f){
						selectCharacterAt(menu.playerX);
						moveToSelectedCharacter();
					}
				}
			}
		}
		else //For computer 
		{ 
			// The press frame also enters the held branch below, with zero movement.
			if( Input.GetMouseButtonDown(0) ) 
			{
				v3StartPos = GetHitPoint();
				v3LastPos = v3StartPos;
			}
			if( Input.GetMouseButton(0) )
			{
				v3Delta = GetHitPoint();
					
				v3Delta = v3Delta - v3LastPos;
				v3LastPos += v3Delta;
					
				float x = v3Delta.x;
					
				// The mouse moves the strip at half the cursor distance.
				x = (x/2 + menu.playerX);
					
				moveCharacters(x);
			}
			else if (Input.GetMouseButtonUp(0))
			{
				moveCharacters(menu.playerX);
				
				if (menu.playerX <= differential*2 - 0.5f  
					&& menu.playerX >= -differential*3 - 0.5f){
					selectCharacterAt(menu.playerX);
					moveToSelectedCharacter();
				}
			}
		}
	}
	
	/// <summary>
	/// Stop is differential*(2 - index) - 0.5: index 3 gives -1.4. An index outside 0 to 5 gives 0.
	/// </summary>
	public void moveToSelectedCharacter ()
	{
		//Depending on which character has been selected, it'll move that character to the center
		
		float pegMove = 0; 
		
		if (selectedCharacter == 0){
			pegMove = (differential*2) - 0.5f;
		}else if (selectedCharacter == 1){
			pegMove = (differential*1) - 0.5f;
		}else if (selectedCharacter == 2){
			pegMove = -0.5f;
		}else if (selectedCharacter == 3){
			pegMove = -(differential*1) - 0.5f;
		}else if (selectedCharacter == 4){
			pegMove = -(differential*2) - 0.5f;
		}else if (selectedCharacter == 5){
			pegMove = -(differential*3) - 0.5f;
		}
		
		menu.playerX = pegMove;
	}
	
	/// <summary>
	/// Picks the slot whose stop is within 0.45, upper edge inclusive: slot 0 covers (0.85, 1.75]
	/// and slot 1 covers (-0.05, 0.85]. Values beyond every window keep the previous selection.
	/// </summary>
	void selectCharacterAt(float value){
		
		float pegMove = -0.5f; 
		float selectTolerance = differential/2;  
		
		if (value <= (differential*2) + pegMove + selectTolerance 
			&& value > (differential*2) + pegMove - selectTolerance){
			selectedCharacter = 0;
		}else if (value <= (differential*1) + pegMove + selectTolerance 
			&& value > (differential*1) + pegMove - selectTolerance){
			selectedCharacter = 1;
		}else if (value <= 0 + pegMove + selectTolerance 
			&& value > 0 + pegMove - selectTolerance){
			selectedCharacter = 2;
		}else if (value <= -(differential*1) + pegMove + selectTolerance 
			&& value > -(differential*1) + pegMove - selectTolerance){
			selectedCharacter = 3;
		}else if (value <= -(differential*2) + pegMove + selectTolerance 
			&& value > -(differential*2) + pegMove - selectTolerance){
			selectedCharacter = 4;
		}else if (value <= -(differential*3) + pegMove + selectTolerance 
			&& value > -(differential*3) + pegMove - selectTolerance){
			selectedCharacter = 5;
		}
	}
	
	
}
