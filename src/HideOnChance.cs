using UnityEngine;

public class HideOnChance : MonoBehaviour {
		public GameObject ObjectToHide;
		public int HideChance = 3; // 2 out of 3 rolls will hide the gameobject.
		
		void Start () {
			// The roll is 1..HideChance, and the object is hidden unless the roll hits the top
			// value, e.g. 2 in 3.
			int HideRoll = Random.Range(1, HideChance + 1);
			if(HideRoll < HideChance)
			{
				ObjectToHide.SetActive (false);
			}
			else
			{
				ObjectToHide.SetActive (true);
			}
		}
}
