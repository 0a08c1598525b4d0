/*
 * Keeps the last entered object with the checked tag, plus the i and j that GameUtil reads from
 * it. BoomPosition returns that object, which stays null until the first such trigger.
 */
using UnityEngine;

public class PosBoom : MonoBehaviour {

	private GameObject posBoom;
	public int i;
	public int j;

	
	private static PosBoom mInstance;

	public static PosBoom Instance {
		
		get {
			
			if (mInstance == null)
			{
				
				mInstance = FindObjectOfType(typeof(PosBoom)) as PosBoom;
				
			}
			return mInstance;

		}

	}
	
	void OnTriggerEnter(Collider other){

		if (other.gameObject.tag == EncryptManager.getInstance().decode("AA4OCQIAAhQABg==")) {

			posBoom = other.gameObject;
			i = GameUtil.Instance().getI(posBoom);
			j = GameUtil.Instance().getJ(posBoom);
		}
	}

	public GameObject BoomPosition(){
		
		return posBoom;
		
	}
	
}
