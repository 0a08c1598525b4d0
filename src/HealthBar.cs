/*
 * Shows a health counter that starts at 50 and drops by one on each setter call. Each call shrinks
 * either an Image fill or an object's x scale by a fixed step. Start must run before either
 * setter, because it derives those steps from the starting fill and scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour {
    public Image healthBar;
    public TextMesh lblHealth;
    public GameObject imgHealthBar;
	float health = 50;
	float damage;
	float damage2;

	// Use this for initialization
	void Start () {
		// With a starting localScale.x of 1, each call to setHealthBarValue2 removes 1 / 50 = 0.02
		// from the width.
		damage2 = imgHealthBar.transform.localScale.x / health;
		damage = healthBar.fillAmount / health;
		lblHealth.GetComponent<MeshRenderer>().sortingLayerName = EncryptManager.getInstance().decode("IAAADAo=");
		lblHealth.text = EncryptManager.getInstance().decode("KgoMDhEaV0E=") + health;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void setHealthBarValue() {
		// Start sets damage so that the fill reaches zero with health.
		healthBar.fillAmount -= damage;
		health--;
		lblHealth.text = EncryptManager.getInstance().decode("KgoMDhEaV0E=") + health;
		// After the decrement, health 24 down to 10 turns the bar yellow and anything below 10
		// turns it red. Above 24 the color is left as it is.
		if (health < 25 && health >= 10) {
			healthBar.color = Color.yellow;
		} else if (health < 10) {
			healthBar.color = Color.red;
		}
	}

	public void setHealthBarValue2() {
		imgHealthBar.transform.localScale = new Vector3(imgHealthBar.transform.localScale.x - damage2, imgHealthBar.transform.localScale.y, 1);
		health--;
		lblHealth.text = EncryptManager.getInstance().decode("KgoMDhEaV0E=") + health;
	}
}
