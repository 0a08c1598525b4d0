using UnityEngine;

/// <summary>
/// Brings players and enemies into the level from their prefabs.
/// </summary>
public class Map : MonoBehaviour {

	public GameObject player;
	public GameObject enemy;
	// The cell the player starts the level on.
	public int startI = 1;
	public int startJ = 1;

	private static Map mInstance;

	public static Map Instance {
		get {
			if (mInstance == null)
				mInstance = FindObjectOfType<Map>();
			return mInstance;
		}
	}

	/// <summary>
	/// Takes one life and brings a new player in at the start cell, with the joystick shown so that
	/// the new player finds it.
	/// </summary>
	public void RebornPlayer() {
		GameContext.NUMBER_LIVES_PLAYER--;
		GameContext.playerDie = false;
		GameObject start = GameScreenControl.Instance.GetObjectBG (startI, startJ);
		ShopManager.Instance.joyStick.SetActive (true);
		Instantiate (player, start.transform.position, Quaternion.identity);
	}

	public void SpawEnemyDoor(Transform pos, int i, int j) {
		Instantiate (enemy, pos.position, Quaternion.identity);
	}
}
