using UnityEngine;

/// <summary>
/// The game scene's screen: the background tiles DrawMap made, the lives and the level's time.
/// </summary>
public class GameScreenControl : MonoBehaviour {

	// The level's seconds.
	public int totalTime;

	private static GameScreenControl mInstance;

	public static GameScreenControl Instance {
		get {
			if (mInstance == null)
				mInstance = FindObjectOfType<GameScreenControl>();
			return mInstance;
		}
	}

	/// <summary>
	/// The background tile of a cell, found by the name DrawMap gives it.
	/// </summary>
	public GameObject GetObjectBG(int i, int j) {
		return GameObject.Find (EncryptManager.getInstance().decode("AAhN") + i + j);
	}

	public void addLives() {
		GameContext.NUMBER_LIVES_PLAYER++;
	}
}
