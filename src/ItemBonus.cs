using UnityEngine;

/// <summary>
/// A bonus the player picks up: 1 bomb, 2 range, 3 remote bomb, 4 speed, 5 pass through bombs,
/// 6 walk through bricks.
/// </summary>
public class ItemBonus : MonoBehaviour {
	public int index;
}
