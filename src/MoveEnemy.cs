using UnityEngine;

/// <summary>
/// Walks an enemy along the grid at its speed. At the centre of its cell it turns back where the
/// next cell of GameContext.map is not floor; enemies pass through bombs. A blast kills it.
/// </summary>
public class MoveEnemy : MonoBehaviour {

	public float speed;
	public Vector3 direction = Vector3.right;
	public PosEnemy posEnemy;

	void Update () {
		if (GameContext.isPause || GameContext.gameOver)
			return;
		GameObject cell = GameScreenControl.Instance.GetObjectBG (posEnemy.i, posEnemy.j);
		// The cell is known once the enemy stands in it.
		if (cell && Vector3.Distance (cell.transform.position, transform.position) < 0.4f) {
			int i = posEnemy.i - (int)direction.y;
			int j = posEnemy.j + (int)direction.x;
			// Off the board is no floor either.
			bool free = i >= 0 && i < GameContext.maxI && j >= 0 && j < GameContext.maxJ
				&& (GameContext.map [i, j] == 36 || System.Array.IndexOf (GameContext.arrItemBG, GameContext.map [i, j]) >= 0);
			if (!free && Vector3.Dot (cell.transform.position - transform.position, direction) <= 0) {
				direction = -direction;
				transform.position = cell.transform.position;
			}
		}
		transform.Translate (direction * speed * Time.deltaTime);
	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == EncryptManager.getInstance().decode("DAcMDA0QAgw=")) {
			Destroy (gameObject);
		}
	}
}
