/*
 * Unlocks characters from a score: checkForAchievements sets a PlayerPrefs flag to 1 for each
 * threshold reached (20, 30, 50, 65). Start and Update are empty.
 */
using UnityEngine;

public class PlayerData : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Only flags still at 0 are written and none is ever cleared; a score of 35 sets the first two
	/// flags only.
	/// </summary>
	public static void checkForAchievements(int score){
		
		if (score >= 20){
			if (PlayerPrefs.GetInt("Meldalia") == 0){
				Debug.Log("Unlocked Meldalia");
				PlayerPrefs.SetInt("Meldalia", 1);
			}
		}
		
		if (score >= 30){
			if (PlayerPrefs.GetInt("Quasator") == 0){
				Debug.Log("Quasator Unlocked");
				PlayerPrefs.SetInt("Quasator", 1);
			}
		}
		
		if (score >= 50){
			if (PlayerPrefs.GetInt("Pewds") == 0){
				Debug.Log("Pewds Unlocked");
				PlayerPrefs.SetInt("Pewds", 1);
			}
		}
		
		if (score >= 65){
			if (PlayerPrefs.GetInt("Barns") == 0){
				Debug.Log("Barns Unlocked");
				PlayerPrefs.SetInt("Barns", 1);
			}
		}
	}
}
