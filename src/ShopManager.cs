/*
 * Runs the in-game shop. It keeps the player's coin total, loaded from PlayerPrefs at Start, in
 * sync with two labels and with saved storage, and sells upgrades that change shared GameContext
 * values and the player. BuyItem reads GameContext.typeItemShopSelect to pick a purchase. Each
 * purchase checks the price, then a cap, then calls MinusCoin and starts showNotification with a
 * result message. ShowShop and HideShop open and close the shop dialog and toggle the joystick and
 * fade overlay, and a Facebook invite can grant one life through a callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopManager : MonoBehaviour {
	public GameObject shop, joyStick;
	public GameObject bgNotification;
	public GameObject btnRemoteBomb;
	public UILabel lblNotification;
	public GameObject fade;

	public UILabel lblTotalCoin, lblTotalCoinInShop;
	int totalCoin;
	
	/// <summary>
	/// Set lazily by Instance with FindObjectOfType on first access, then reused on every later
	/// access.
	/// </summary>
	public static ShopManager mInstance;
	
	public static ShopManager Instance {
		get {
			if(mInstance == null)
				mInstance = FindObjectOfType<ShopManager>();
			return mInstance;
		}
	}

	public List<UILabel> listLblItem;
	// Use this for initialization
	void Start () {
		// PlayerPrefs.GetInt returns 0 when the key is missing, so a first run starts with no
		// coins.
		totalCoin = PlayerPrefs.GetInt(GameContext.textTotalCoin);
		lblTotalCoin.text = EncryptManager.getInstance().decode("") + totalCoin;
		SetTextCostItem ();
		// Restores the remote bomb button when GameContext already has the remote bomb flag set as
		// this object starts.
		if (GameContext.isRemoteBomb) {
			btnRemoteBomb.SetActive(true);		
		}
	}
	/**
	 * Invite friend
	 * */
	public void InviteFriend(){
		// Pauses the game while the social dialog is open; CallBackInviteFriend unpauses it
		// whatever the result.
		GameContext.isPause = true;
		BPSocial.Instance.InviteFriend (CallBackInviteFriend);
	}
	
	private void CallBackInviteFriend(ActionFacebook action, ActionState state)
	{
		GameContext.isPause = false;
		// Only a successful invite action rewards the player; a failure or any other action just
		// unpauses.
		if (action == ActionFacebook.InviteFriend && state == ActionState.Success) 
		{
			InviteFriendSuccess();
		}
	}
	
	private void InviteFriendSuccess()
	{
		// A life is added only while the count is 4 or less, so a count of 5 gets the max-life
		// message instead.
		if (GameContext.NUMBER_LIVES_PLAYER <= 4) 
		{
			GameScreenControl.Instance.addLives ();
			StartCoroutine(showNotification(EncryptManager.getInstance().decode("OwAYEEU+BAcLQkRc")));
		}
		else
		{
			StartCoroutine(showNotification(GameContext.notifiMaxLife));
		}	
	}
	
	/**
	 * Set text item
	 */
	void SetTextCostItem(){
		// Index order in listLblItem must match the shop layout: indices 0 to 6 each get a fixed
		// price, so the list needs at least seven entries or the indexer throws.
		lblTotalCoinInShop.text = EncryptManager.getInstance().decode("") + totalCoin;
		listLblItem [0].text = EncryptManager.getInstance().decode("") + 150;
		listLblItem [1].text = EncryptManager.getInstance().decode("") + 150;
		listLblItem [2].text = EncryptManager.getInstance().decode("") + 250;
		listLblItem [3].text = EncryptManager.getInstance().decode("") + 200;
		listLblItem [4].text = EncryptManager.getInstance().decode("") + 400;
		listLblItem [5].text = EncryptManager.getInstance().decode("") + 150;
		listLblItem [6].text = EncryptManager.getInstance().decode("") + 200;
	}
		
	#region Coin Player; Save total coin
	// add coin
	public void AddCoin(int value){
		// Updates both the HUD and in-shop labels and saves through GameUtil.SaveCoin, so changes
		// to totalCoin should go through AddCoin or MinusCoin to keep labels and storage in step.
		totalCoin += value;
		lblTotalCoin.text = EncryptManager.getInstance().decode("") + totalCoin;
		lblTotalCoinInShop.text = EncryptManager.getInstance().decode("") + totalCoin;
		GameUtil.SaveCoin (totalCoin);
	}
	
	// minus coin
	public void MinusCoin(int value){
		// Subtracts without checking the balance; each purchase method compares totalCoin with the
		// price before calling this.
		totalCoin -= value;
		lblTotalCoin.text = EncryptManager.getInstance().decode("") + totalCoin;
		lblTotalCoinInShop.text = EncryptManager.getInstance().decode("")  + totalCoin;
		GameUtil.SaveCoin (totalCoin);
	}
	#endregion Coin Shop

	/**
	 * Slide shop-in
	 * */
	public void ShowShop(){
		// The shop opens only when the game is not over, not won, not showing a dialog and not
		// paused; otherwise the call does nothing.
		if (!GameContext.gameOver && !GameContext.gameWin && !GameContext.isShowDialog && !GameContext.isPause) {
			fade.SetActive(true);
			GameUtil.Instance().ShowDialog (shop);
			joyStick.SetActive (false);
		}
	}
	
	/**
	 * Slide shop-out
	 * */
	public void HideShop(){
		// HideDialog runs as a coroutine, so the dialog may still be animating out when the
		// joystick returns and the pause flag clears.
		StartCoroutine(GameUtil.Instance().HideDialog(shop));
		joyStick.SetActive(true);
		fade.SetActive (false);
		GameContext.isPause = false;
		GameMananger.Instance.BomNo ();
	}
	/**
	 * Buy Item in Shop
	 * */
	public void BuyItem(){
		// Case values map to purchases: 1 bonus bomb, 2 strength, 3 remote bomb, 4 speed; any
		// other value buys nothing.
		switch (GameContext.typeItemShopSelect) {
		case 1:
			BuyItemBonusBom();
			Debug.Log(EncryptManager.getInstance().decode("ABoUQgcdAxQdQg0CDw=="));
			break;
		case 4:
			Debug.Log(EncryptManager.getInstance().decode("ABoUQgcdAxQdQhwdBwAW"));
			BuyItemSpeed();
			break;
		case 2:
			Debug.Log(EncryptManager.getInstance().decode("ABoUQgcdAxQdQgsfCwsZTRIaEAoDBQ1SDw4D"));
			BuyItemDrinkStrengh();
			break;
		case 3:
			Debug.Log(EncryptManager.getInstance().decode("ABoUQgcdAxQdQgMEFAAB"));
			BuyItemRemoteBomb();
			break;

		default: break;
		}
	}
	
	/// <summary>
	/// Fades the notification background in, waits two seconds, then fades it out; overlapping
	/// calls share one label and tween, so the latest text replaces the earlier one.
	/// </summary>
	public IEnumerator showNotification(string notification){
		TweenAlpha ta = bgNotification.GetComponent<TweenAlpha>();
		lblNotification.text = notification;
		ta.PlayForward ();
		yield return new WaitForSeconds (2);
		ta.PlayReverse ();
	}
	
	// Bonus bomb
	void BuyItemBonusBom(){
		if (totalCoin >= 150) {
			// Caps the starting bomb count at 5 and also raises the player's current bomb count so
			// the purchase counts right away.
			if (GameContext.numberInitBom < 5) {
				GameContext.numberInitBom += 1;
				PlayerControler.Instance.curNumberBoom += 1;
				MinusCoin (150);
				StartCoroutine(showNotification(GameContext.notifiBonusBom));
			} else {
				StartCoroutine(showNotification (GameContext.notifiMaxItemBuy));
			}
		} else {
			StartCoroutine(showNotification(GameContext.notifiNotEnoughMoney));
		}
	}
	
	// Drink Strengh
	void BuyItemDrinkStrengh(){
		if (totalCoin >= 150) {
			// Each purchase raises the player's bomb type by one, up to 5.
			if (GameContext.typeBomPlayer < 5) 
			{
				GameContext.typeBomPlayer += 1;
				MinusCoin (150);

				StartCoroutine(showNotification(GameContext.notifiDrinkStrengh));
			} 
			else 
			{
				StartCoroutine(showNotification(GameContext.notifiMaxItemBuy));
			}
		} 
		else 
		{
			StartCoroutine(showNotification(GameContext.notifiNotEnoughMoney));
		}
	}
	
	// Speed up
	void BuyItemSpeed(){
		if (totalCoin >= 150) {
			// Speed rises by 0.42 per purchase while it is below maxSpeedPlayer; the check comes
			// before the addition, so with a cap of 3.0 and a speed of 2.9 the result is 3.32.
			if(GameContext.speedPlayer < GameContext.maxSpeedPlayer){
				GameContext.speedPlayer += 0.42f;
				PlayerControler.Instance.curSpeed = GameContext.speedPlayer;
			
				MinusCoin (150);
				StartCoroutine(showNotification(GameContext.notifiBonusSpeed));
			}else{
				StartCoroutine(showNotification(GameContext.notifiMaxItemBuy));
			}
		} else {
			StartCoroutine(showNotification(GameContext.notifiNotEnoughMoney));
		}
	}
	
	// Shield
	void BuyItemShield(){
		if (totalCoin >= 200) {
			if(!GameContext.isShield){
				PlayerControler.Instance.StartProtectPlayer();
				MinusCoin (200);	
				StartCoroutine(showNotification(GameContext.notifiShield));
			}else 
			{
				StartCoroutine(showNotification(GameContext.notifiMaxItemBuy));
			}
		} else {
			StartCoroutine(showNotification(GameContext.notifiNotEnoughMoney));
		}
	}
	
	// Life
	void BuyItemLife(){
		if (totalCoin >= 200) {
			if(GameContext.NUMBER_LIVES_PLAYER <= 4) {
				GameScreenControl.Instance.addLives ();
				MinusCoin (200);
				StartCoroutine(showNotification(GameContext.notifiBonusLives));
			}
			else
			{
				StartCoroutine(showNotification(GameContext.notifiMaxItemBuy));
			}
		} else {
			StartCoroutine(showNotification(GameContext.notifiNotEnoughMoney));
		}
	}
	
	// Extra Time
	void BuyItemExtraTime(){
		if (totalCoin >= 250) {
			GameScreenControl.Instance.totalTime += 60;
			MinusCoin (250);
			StartCoroutine(showNotification(GameContext.notifiExtraTime));
		} else {
			StartCoroutine(showNotification(GameContext.notifiNotEnoughMoney));
		}
	}
	
	// Remote Bomb
	void BuyItemRemoteBomb(){
		// The remote bomb is a one-time purchase; owning it already gives the max-item message.
		if (totalCoin >= 400) {
			if(!GameContext.isRemoteBomb){
				ActiveRemoteBomb();
				MinusCoin(400);
				StartCoroutine(showNotification(GameContext.notifiRemoteBomb));
			}else{
				StartCoroutine(showNotification(GameContext.notifiMaxItemBuy));
			}
		} else {
			StartCoroutine(showNotification(GameContext.notifiNotEnoughMoney));
		}
	}
	
	public void ActiveRemoteBomb(){
		GameContext.isRemoteBomb = true;
		btnRemoteBomb.SetActive(true);
	}
	
	/// <summary>
	/// Clears the flag and hides the button, then calls BomNo on every BoomPlayer currently in the
	/// scene.
	/// </summary>
	public void DeactivateRemoteBomb(){
		btnRemoteBomb.SetActive(false);
		GameContext.isRemoteBomb = false;
		BoomPlayer [] listBP = FindObjectsOfType<BoomPlayer>();
		if (listBP.Length > 0) {
			foreach(BoomPlayer bp in listBP){
				bp.BomNo();
			}
		}
	}
}
