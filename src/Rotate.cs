/*
 * While enabled, a coroutine started and stopped by a name string lowers the z Euler angle by
 * speed about sixty times a second.
 */
using UnityEngine;
using System.Collections;

public class Rotate : MonoBehaviour {
	
	public float speed;
	
	private Transform trans ;
	private Vector3 rotation;

	void Start () {
		trans = transform;
		rotation = trans.localRotation.eulerAngles;
	}
	
	
	void OnEnable(){
		StartCoroutine (EncryptManager.getInstance().decode("Nx8JAxEXPw4aAxsI"));
	}
	
	void OnDisable(){
		StopCoroutine (EncryptManager.getInstance().decode("Nx8JAxEXPw4aAxsI"));
	}
	
	IEnumerator UpdateRotate(){
		
		while (true) {
			
			// OnEnable runs before Start, and this first wait gives Start time to set trans and
			// rotation.
			yield return new WaitForSeconds(0.016666668f);
			
			rotation.z -= speed;
			trans.localRotation = Quaternion.Euler(rotation);
		}
	}
}
