using UnityEngine;

public class GameManager : MonoBehaviour {

	// The run's near-miss coins; UIManager.showGameOver adds them to the saved total.
	public static int coins;

	void Start () {
		coins = 0;
	}
}
