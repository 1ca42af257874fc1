using UnityEngine;

public class DataManager {

	// The saved total of coins.
	public static int coins = PlayerPrefs.GetInt ("Coins", 0);

	public static void save () {
		PlayerPrefs.SetInt ("Coins", coins);
		PlayerPrefs.Save ();
	}
}
