using UnityEngine;

public class SavePlayerPrefs : MonoBehaviour {
	public static int currentHighestlevel;
	private int currentDifficulty;
	private int currentPlayerSelected;

	void Start () {
		currentHighestlevel = PlayerPrefs.GetInt("highestLevel");
		print("currentHighestlevel=" + currentHighestlevel);

		currentDifficulty = PlayerPrefs.GetInt("difficulty");
		// 0 means the key is unset, so difficulty defaults to 2, and the default is saved.
		if (currentDifficulty == 0){
			currentDifficulty = 2;
			PlayerPrefs.SetInt("difficulty", currentDifficulty);
			PlayerPrefs.Save();
		}
		print ("currentDifficulty=" + currentDifficulty);

		currentPlayerSelected = PlayerPrefs.GetInt("playerSelected");
		// When nothing is selected, player 0 is marked unlocked and the selection of 0 is saved.
		if (currentPlayerSelected == 0)
		{
			Debug.Log ("currentPlayerSelected=" + currentPlayerSelected);
			//Set the Player Prefs if Player 0 isn't Unlocked
			int player0Unlocked = PlayerPrefs.GetInt("player0Unlocked");
			if (player0Unlocked == 0)
			{
				PlayerPrefs.SetInt("player0Unlocked", 1);
				PlayerPrefs.Save();	
			}
			Save ();
		}	
	}
		
	void Save(){
		PlayerPrefs.SetInt("playerSelected", currentPlayerSelected);
		PlayerPrefs.Save();
	}
}
