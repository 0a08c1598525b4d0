using UnityEngine;

public class BomNo : MonoBehaviour {

	//khởi tạo static với giá trị ban đầu là 0
	static int a = 0;
	/// <summary>
	/// The static counter a is shared by every instance.
	/// </summary>
	void Start () {
                            
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D other) {
	}
}
