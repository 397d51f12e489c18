using UnityEngine;

// Floating text that shows the XP just won or lost.
public class XpNumber : MonoBehaviour {

	[SerializeField] protected TextMesh xpText;

	public void UpdateGetXP(int xp) {
		xpText.text = "+" + xp + " XP";
	}

	public void UpdateLoseXP(int xp) {
		xpText.text = "-" + xp + " XP";
	}
}
