/*
 * Shows Google Mobile Ads banners and interstitials from one persistent object. Awake keeps the
 * first instance across scene loads and destroys later copies, and Start requests a top smart
 * banner and an interstitial. The banner is hidden as soon as it loads. ShowInterstitial and
 * ShowInterstitial2 show a loaded interstitial and schedule a fresh request 50 to 69 seconds
 * later; if none is loaded they log and request again. Both ad objects are static, so every
 * instance shares them.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
public class ShowAdmob : MonoBehaviour {

	private static InterstitialAd interstitial;
	public string adUnitID;
	public string interUnitID;
	private static ShowAdmob mInstance;
	public static ShowAdmob Instance
	{
		get
		{
			if (mInstance == null)
				mInstance = FindObjectOfType<ShowAdmob>();
			return mInstance;
		}
	}
	private static BannerView bannerView = null;
	#region UNITY MONOBEHAVIOR METHODS
	void Awake () {
		// A second copy, for example from reloading the scene that holds this object, destroys
		// itself so only one set of ads is requested.
		if(mInstance){
			Destroy(gameObject);
			return;
		}
		mInstance = this;
		DontDestroyOnLoad(gameObject);
	}
	// Use this for initialization
	void Start () {
		 RequestBanner();
		 RequestInterstitial();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	private void RequestBanner()
	{



		// Create a smart banner at the top of the screen.
		bannerView = new BannerView(adUnitID, AdSize.SmartBanner, AdPosition.Top);
		// Register for ad events.
		bannerView.OnAdLoaded += HandleAdLoaded;
		bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
		bannerView.OnAdOpening += HandleAdOpened;
		// Load a banner ad.
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
	}
	
	/// <summary>
	/// Releases the previous interstitial before replacing it; called at start, after each show,
	/// and after a show attempt finds nothing loaded.
	/// </summary>
	public void RequestInterstitial()
	{
		// Create an interstitial, in place of the previous one.
		if (interstitial != null)
			interstitial.Destroy();
		interstitial = new InterstitialAd(interUnitID);
		// Register for ad events.
		interstitial.OnAdLoaded += HandleInterstitialLoaded;
		interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
		// Load an interstitial ad.
		interstitial.LoadAd(createAdRequest());
	}

	// Returns an ad request.
	private AdRequest createAdRequest()
	{
		return new AdRequest.Builder()
			.Build();
	}
	public void hideBanner(){
		bannerView.Hide();
	}
	/// <summary>
	/// Replaces the banner with a new top banner; no event handlers are attached to the new one, so
	/// HandleAdLoaded does not hide it.
	/// </summary>
	public void SetTopBanner(){
		bannerView.Destroy();
		bannerView = new BannerView(adUnitID, AdSize.SmartBanner, AdPosition.Top);

		// Load a banner ad.
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
	}
	
	public void showBanner(){
	
	}
	
	public void ShowInter(){
		RequestInterstitial();
	}
	
	public void DestroyInter(){
		interstitial.Destroy ();
	}
	
	/// <summary>
	/// Random.Range with ints excludes max, so the ad shows with chance 1 in (max - min): for min 0
	/// and max 3, only a roll of 0 out of 0, 1 and 2 shows it. When min equals max, Unity returns
	/// min and the ad always shows.
	/// </summary>
	public void ShowInterstitial(int min, int max)
	{
	
		if (interstitial.IsLoaded()) {
			int randAds = Random.Range(min, max);
			if (randAds == min) {
				interstitial.Show();
				StartCoroutine(DelayRequest ());
			}
		} else
		{
			print (EncryptManager.getInstance().decode("KwEZBxcBGQgaCw4BQgwBTQ8BFk8fBwQWFEEXBxtD"));
			RequestInterstitial();
		}
	}
	
	IEnumerator DelayRequest(){
		// Random.Range(50, 70) gives 50 to 69 whole seconds before the next interstitial is
		// requested.
		yield return new WaitForSeconds(Random.Range(50, 70));
		RequestInterstitial ();
	}
	
	/// <summary>
	/// Same flow as ShowInterstitial but without the random roll, so a loaded ad is always shown.
	/// </summary>
	public void ShowInterstitial2()
	{
		if (interstitial.IsLoaded()) {
			interstitial.Show();
			StartCoroutine(DelayRequest ());
		} else
		{
			print (EncryptManager.getInstance().decode("KwEZBxcBGQgaCw4BQgwBTQ8BFk8fBwQWFEEXBxtD"));
			RequestInterstitial();
		}
	}
	
	#region Banner callback handlers
	
	public void HandleAdLoaded(object sender, System.EventArgs args)
	{
		print(EncryptManager.getInstance().decode("Kg4DBgkXLAUiDQ4JBwFSCBcLDBtNEAARCAgYBwtD"));
		// Hides the banner as soon as it finishes loading.
		bannerView.Hide();
	}
	
	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		// Adds the SDK's failure message to the log line.
		print(EncryptManager.getInstance().decode("Kg4DBgkXKwAHDgoJNgogCAILCxkIIwFSCBcLDBtNEAARCAgYBwtNFQwGBUEDBxweAwIXV0E=") 
		          + args.Message);
	}
	
	public void HandleAdOpened(object sender, System.EventArgs args)
	{
		print(EncryptManager.getInstance().decode("Kg4DBgkXLAUhEgoDBwFSCBcLDBtNEAARCAgYBws="));
	}
	
	void HandleAdClosing(object sender, System.EventArgs args)
	{
		print(EncryptManager.getInstance().decode("Kg4DBgkXLAUtDgAeCwsVTQQYBwEZQhcXDgQHFAoJ"));
	}
	
	public void HandleAdClosed(object sender, System.EventArgs args)
	{
		print(EncryptManager.getInstance().decode("Kg4DBgkXLAUtDgAeBwFSCBcLDBtNEAARCAgYBws="));
	}
	
	public void HandleAdLeftApplication(object sender, System.EventArgs args)
	{
		print(EncryptManager.getInstance().decode("Kg4DBgkXLAUiBwkZIxUCAQgNAxsEDQtSCBcLDBtNEAARCAgYBws="));
	}
	
	#endregion
	
	
	#region Interstitial callback handlers
	
	public void HandleInterstitialLoaded(object sender, System.EventArgs args)
	{
		print(EncryptManager.getInstance().decode("Kg4DBgkXJA8aBx0eFgwGBAACLgAMBgAWTQQYBwEZQhcXDgQHFAoJTA=="));
		Debug.Log(EncryptManager.getInstance().decode("DgAMBkUbAxULEE8PAwsXH0EBCQ=="));
	}
	
	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print(EncryptManager.getInstance().decode("Kg4DBgkXJA8aBx0eFgwGBAACJA4EDgAWOQ4iDQ4JQgAECA8aQh0IAQAbGwQKQhgEFg1SAAQdEQ4KB19S") 
		          + args.Message);
		Debug.Log(EncryptManager.getInstance().decode("DgAMBkUbAxULEE8PAwsXH0EIAwYB"));
	}
	
	public void HandleInterstitialOpened(object sender, System.EventArgs args)
	{
		print(EncryptManager.getInstance().decode("Kg4DBgkXJA8aBx0eFgwGBAACLR8IDAAWTQQYBwEZQhcXDgQHFAoJ"));
	}
	
	void HandleInterstitialClosing(object sender, System.EventArgs args)
	{
		print(EncryptManager.getInstance().decode("Kg4DBgkXJA8aBx0eFgwGBAACIQMCEQwcCkELFAoDFkUACAILCxkIBg=="));
	}
	
	public void HandleInterstitialClosed(object sender, System.EventArgs args)
	{
		print(EncryptManager.getInstance().decode("Kg4DBgkXJA8aBx0eFgwGBAACIQMCEQAWTQQYBwEZQhcXDgQHFAoJ"));
	}
	
	public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
	{
		print(EncryptManager.getInstance().decode("Kg4DBgkXJA8aBx0eFgwGBAACLgoLFiQCHQ0HAQ4ZCwocTQQYBwEZQhcXDgQHFAoJ"));
	}
	#endregion Interstitial callback handlers
	#endregion
}
