/*
 * Makes a UI Button select one difficulty level stored under the difficulty key in PlayerPrefs,
 * and shows its highlight object only while that level is stored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement; 

public class ButtonChangeDifficulty : MonoBehaviour {

    private int currentDifficulty;
    private int buttonDifficultySetting;
    public GameObject imageSelectedState;

    public enum DifficultyType
    {
        Easy,
        Medium,
        Hard,
        Impossible
    }
    public DifficultyType difficultyType = DifficultyType.Easy;

    void Awake () 
    {
        // A missing key reads as 0, which matches no button, so none shows as selected.
        currentDifficulty = PlayerPrefs.GetInt("difficulty");
        Button btn = GetComponent<Button>();
        btn.onClick.AddListener(OnClick);

        // Maps Easy to Impossible onto 1 to 4; the stored value uses these numbers.
        switch (difficultyType)
        {
            case DifficultyType.Easy:
                buttonDifficultySetting = 1;
                break;
            case DifficultyType.Medium:
                buttonDifficultySetting = 2;
                break;
            case DifficultyType.Hard:
                buttonDifficultySetting = 3;
                break;
            case DifficultyType.Impossible:
                buttonDifficultySetting = 4;
                break;
            default:
                buttonDifficultySetting = 2;
                break;
        }
        //---------- update the button to match the currently selected difficulty
        UpdateButtons();
    }
	
	void Update () 
    {
        // Rereads the stored value every frame, so when one button writes a new level every other
        // button updates its highlight on the next frame.
        currentDifficulty = PlayerPrefs.GetInt("difficulty");
        UpdateButtons();
    }

    void OnClick()
    {
        currentDifficulty = buttonDifficultySetting;
        PlayerPrefs.SetInt("difficulty", currentDifficulty);
        // Saves at once so the choice is written out before any scene change.
        PlayerPrefs.Save();
    }

    void UpdateButtons()
    {
        if (currentDifficulty == buttonDifficultySetting)
        {
            imageSelectedState.SetActive(true);
        }
        else
        {
            imageSelectedState.SetActive(false);
        }
    }
}
