using UnityEngine;

/// <summary>
/// A wall piece of the board; index 2 is the bricks.
/// </summary>
public class ItemMapClassic : MonoBehaviour {
	public int index;
}
