using UnityEngine;

public class GameMananger : MonoBehaviour {

	private static GameMananger mInstance;

	public static GameMananger Instance {
		get {
			if (mInstance == null)
				mInstance = FindObjectOfType<GameMananger>();
			return mInstance;
		}
	}

	/// <summary>
	/// Called when the shop closes: BoomPlayer.BomNo does nothing during a pause and nothing
	/// retries it, so each placed bomb whose time ran out meanwhile is set off here. Remote bombs
	/// wait for the remote, and a bomb that has gone off or still waits for its time is left.
	/// </summary>
	public void BomNo() {
		if (GameContext.isRemoteBomb)
			return;
		foreach (BoomPlayer bp in FindObjectsOfType<BoomPlayer>()) {
			if (bp.tag != EncryptManager.getInstance().decode("DAcMDA0QAgw=") && !bp.IsInvoking(EncryptManager.getInstance().decode("IAAALAo="))) {
				bp.BomNo ();
			}
		}
	}
}
