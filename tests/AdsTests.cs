/*
 * Runs the ShowAdmob script through GameTest's scene and call commands, then reads its private
 * static ad fields by reflection to check each banner and interstitial state after a call. The
 * first test follows one banner and interstitial through loading, showing, reloading, destroying
 * and hiding. The second test blanks the interstitial unit ID so that loading fails, and expects a
 * failure report in the captured output.
 */
using System.Reflection;
using GoogleMobileAds.Api;
using Xunit;

public class AdsTests : GameTest
{
    /// <summary>
    /// GetField returns null for a name that is not a non-public static field of ShowAdmob, and the
    /// GetValue call then throws NullReferenceException.
    /// </summary>
    static T Ad<T>(string field) => (T)typeof(ShowAdmob).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

    [Fact]
    public void AdsLoadOnStartAndShowAsAsked()
    {
        Run("load game");
        BannerView banner = Ad<BannerView>("bannerView");
        Assert.True(banner.Loaded);
        Assert.False(banner.Visible);
        Assert.True(Ad<InterstitialAd>("interstitial").IsLoaded());
        Run("call ShowAdmob.ShowInterstitial 1 1");
        Assert.True(Ad<InterstitialAd>("interstitial").Visible);
        Run("call ShowAdmob.ShowInterstitial2");
        Assert.Contains(D("KwEZBxcBGQgaCw4BQgwBTQ8BFk8fBwQWFEEXBxtD"), output.ToString());
        Assert.True(Ad<InterstitialAd>("interstitial").IsLoaded());
        Run("call ShowAdmob.ShowInter");
        Run("call ShowAdmob.DestroyInter");
        Assert.True(Ad<InterstitialAd>("interstitial").Destroyed);
        Run("call ShowAdmob.SetTopBanner");
        // banner still holds the instance read after loading, so SetTopBanner must destroy that
        // one and put a new, visible banner in the field.
        Assert.True(banner.Destroyed);
        Assert.True(Ad<BannerView>("bannerView").Visible);
        Run("call ShowAdmob.hideBanner");
        Assert.False(Ad<BannerView>("bannerView").Visible);
    }

    [Fact]
    public void AnAdThatFailsToLoadIsReported()
    {
        Run("load game");
        // The value after the field name is empty, so the unit ID is set to an empty string before
        // the load is tried.
        Run("set ShowAdmob.interUnitID ");
        Run("call ShowAdmob.ShowInter");
        Assert.Contains(D("Kg4DBgkXJA8aBx0eFgwGBAACJA4EDgAWOQ4iDQ4JQgAECA8aQh0IAQAbGwQKQhgEFg1SAAQdEQ4KB19S"), output.ToString());
        Assert.False(Ad<InterstitialAd>("interstitial").IsLoaded());
    }
}
