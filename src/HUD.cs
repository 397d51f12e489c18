/*
 * Keeps the last HUD to run Awake in a static, so other scripts can reach it through Instance, and
 * writes a player's name and rank into its two text meshes.
 */
using UnityEngine;

public class HUD : MonoBehaviour {

	private static HUD s_Instance;

	[SerializeField] protected TextMesh playerNameText;
	[SerializeField] protected TextMesh playerRankText;

	public static HUD Instance {
		get { return s_Instance; }
	}

	private void Awake() {
		s_Instance = this;
	}

	public void SetupPlayerUI(int playerIndex, string playerName, int playerRank) {
		playerNameText.text = playerName;
		playerRankText.text = playerRank.ToString();
	}
}
