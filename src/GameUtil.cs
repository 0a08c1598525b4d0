using UnityEngine;
using System.Collections;

/// <summary>
/// Helpers shared by the game's scripts: cell indices from names, dialogs and the saved coins.
/// </summary>
public class GameUtil {

	private static GameUtil instance;

	public static GameUtil Instance () {
		if (instance == null) {
			instance = new GameUtil ();
		}
		return instance;
	}

	/// <summary>
	/// The row a name carries as its second space-separated token, as DrawMap names the cells.
	/// </summary>
	public int getI (GameObject obj) {
		string[] arr = obj.name.Split (' ');
		return int.Parse (arr [1]);
	}

	public int getJ (GameObject obj) {
		string[] arr = obj.name.Split (' ');
		return int.Parse (arr [2]);
	}

	public void ShowDialog (GameObject dialog) {
		dialog.SetActive (true);
		GameContext.isShowDialog = true;
		GameContext.isPause = true;
	}

	/// <summary>
	/// Hides the dialog once its slide out has run.
	/// </summary>
	public IEnumerator HideDialog (GameObject dialog) {
		yield return new WaitForSeconds (0.3f);
		dialog.SetActive (false);
		GameContext.isShowDialog = false;
	}

	public static void SaveCoin (int totalCoin) {
		PlayerPrefs.SetInt (GameContext.textTotalCoin, totalCoin);
		PlayerPrefs.Save ();
	}
}
