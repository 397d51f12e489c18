using System.Collections.Generic;

// The keys the player holds.
public static class KeyInventory {

	private static readonly List<string> keys = new List<string>();

	public static void ResetAllKeys() {
		keys.Clear();
	}
}
