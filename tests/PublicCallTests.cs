/*
 * Calls the public helpers directly, without going through the game's UI. BPSocial's Login
 * coroutine and its invite, feed and screenshot calls run against FB, whose friends, decline and
 * offline fields the tests set and whose posts and requests they read back. Every callback lands
 * in results as an action and state pair, so a test can assert their order. Also covered:
 * Singleton's matrix, file and sorting helpers, the EncryptManager round trip, and the spin of
 * shields, bonuses and blast pieces.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class PublicCallTests : GameTest
{
    /// <summary>
    /// Collects the callback reports in arrival order. xUnit makes a new instance for each test, so
    /// every test starts with the list empty.
    /// </summary>
    readonly List<(ActionFacebook, ActionState)> results = new List<(ActionFacebook, ActionState)>();
    void Done(ActionFacebook action, ActionState state) => results.Add((action, state));

    [Fact]
    public void SocialCallsReportSuccess()
    {
        FB.friends = new[] { "Ann", "Bob", "Cy" };
        string state = null;
        BPSocial social = BPSocial.Instance;
        social.StartCoroutine(social.Login(s => state = s));
        Run("wait 0.1");
        // A successful login hands the callback the state string compared here.
        Assert.Equal(D("MRoeEQYXHhI="), state);
        social.InviteFriend(Done);
        social.PostScreenShot("score", Done);
        Run("wait 0.2");
        social.PostFeed("hello", "title", "about", "site", "img", Done);
        social.InviteFriendSelector(Done);
        Run("wait 0.2");
        Assert.Equal(new[] { (ActionFacebook.InviteFriend, ActionState.Success), (ActionFacebook.PostScreenShot, ActionState.Success),
            (ActionFacebook.PostFeed, ActionState.Success), (ActionFacebook.InviteFriendSelector, ActionState.Success) }, results);
        // The screenshot post is the second-to-last post. It is a form whose image field starts
        // with the PNG signature 137 80 78 71.
        var photo = (WWWForm)FB.posts[FB.posts.Count - 2];
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, ((byte[])photo.fields[D("CwIMBQA=")])[..4]);
        Assert.Equal("hello", ((Dictionary<string, string>)FB.posts[FB.posts.Count - 1])[D("DwoeEQQVCA==")]);
        // A second Login adds no report, so the count stays at the four already collected.
        social.StartCoroutine(social.Login(null));
        Run("wait 0.2");
        Assert.Equal(4, results.Count);
    }

    [Fact]
    public void AFriendListThatFailsToComeIsReportedAndAskedForAgain()
    {
        FB.friends = new[] { "Ann", "Bob" };
        BPSocial social = BPSocial.Instance;
        social.StartCoroutine(social.Login(null));
        Run("wait 0.1");
        // With FB offline, the friend list never comes and the invite reports Error. Once back
        // online, the list is asked for again and the invite succeeds with both friends.
        FB.offline = true;
        social.InviteFriend(Done);
        Run("wait 0.1");
        FB.offline = false;
        social.InviteFriend(Done);
        Run("wait 0.1");
        Assert.Equal(new[] { (ActionFacebook.InviteFriend, ActionState.Error), (ActionFacebook.InviteFriend, ActionState.Success) }, results);
        Assert.Equal(2, FB.requests[^1].Length);
    }

    [Fact]
    public void AScreenshotPostedWithThePermissionUploadsThisCallsCapture()
    {
        BPSocial social = BPSocial.Instance;
        // PostFeed runs first, and then the screenshot posts a fresh PNG capture, as the last
        // post.
        social.PostFeed("hello", "title", "about", "site", "img", Done);
        Run("wait 0.1");
        social.PostScreenShot("score", Done);
        Run("wait 0.1");
        Assert.Equal((ActionFacebook.PostScreenShot, ActionState.Success), results[^1]);
        var photo = (WWWForm)FB.posts[^1];
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, ((byte[])photo.fields[D("CwIMBQA=")])[..4]);
    }

    [Fact]
    public void ARefusedLoginIsReportedAsCancelOrNotPermitted()
    {
        FB.decline = true;
        string state = null;
        BPSocial social = BPSocial.Instance;
        // With every request declined, the invite, the login and the feed are all refused. The
        // first two are reported as Cancel, and the feed as not permitted.
        social.InviteFriend(Done);
        social.StartCoroutine(social.Login(s => state = s));
        Run("wait 0.1");
        Assert.Equal(D("IQ4DAQAe"), state);
        social.PostFeed("hello", "title", "about", "site", "img", Done);
        Run("wait 0.1");
        Assert.Equal(new[] { (ActionFacebook.JustLogin, ActionState.Cancel), (ActionFacebook.JustLogin, ActionState.Cancel),
            (ActionFacebook.JustLogin, ActionState.PermisionNotPermitted) }, results);
    }

    [Fact]
    public void SingletonConvertsMatricesWritesFilesAndSortsLayers()
    {
        // The matrix is flattened row by row, so [1,0] in an 11×27 matrix lands at 1·27 + 0 = 27.
        // The string and matrix forms both convert back unchanged.
        var matrix = new int[11, 27];
        matrix[1, 0] = 5;
        matrix[0, 2] = 7;
        int[] array = Singleton.Instance().ConvertMatrixToArray(matrix);
        Assert.Equal(5, array[27]);
        string text = Singleton.Instance().ConverIntMatrixToString(matrix);
        Assert.Equal(array, Singleton.Instance().ConverStringToIntArray(text));
        Assert.Equal(matrix, Singleton.Instance().ConvertMatrix(array, 11, 27));
        string file = Path.Combine(Path.GetTempPath(), "singleton-test.txt");
        File.Delete(file);
        Singleton.Instance().CreatNewTXT(file);
        Assert.True(File.Exists(file));
        // A newly created empty file reads back as null, and so does a missing file.
        Assert.Null(Singleton.Instance().ReadFileTXT(file));
        Singleton.Instance().WriteMatrixToFile(matrix, file);
        // The written text starts with a prefix and then the first row, 0, 0, 7, with a separator
        // between the values.
        Assert.Equal(D("GQ==") + "0" + D("Tg==") + "0" + D("Tg==") + "7", Singleton.Instance().ReadFileTXT(file)[..(D("GQ==").Length + 3 + 2 * D("Tg==").Length)]);
        Assert.Null(Singleton.Instance().ReadFileTXT(file + ".missing"));

        var root = new GameObject("particles");
        var child = new GameObject("child");
        child.transform.parent = root.transform;
        var grandChild = new GameObject("grandchild");
        grandChild.transform.parent = child.transform;
        child.AddComponent<SpriteRenderer>();
        Renderer deep = grandChild.AddComponent<SpriteRenderer>();
        // SortLayerParticles reaches a renderer two levels down, not only the direct children.
        Singleton.Instance().SortLayerParticles(root, "front", 4);
        Assert.Equal(("front", 4), (deep.sortingLayerName, deep.sortingOrder));
    }

    [Theory]
    [InlineData("Qg==")]
    [InlineData("CxsID0U=")]
    [InlineData("Mh0CFgARGTECAxYIEA==")]
    public void EncodeAndDecodeRoundTrip(string encoded)
    {
        // encode reverses D for these strings, including leading and trailing whitespace and a
        // newline.
        Assert.Equal(encoded, EncryptManager.getInstance().encode(D(encoded)));
        string padded = "\t x " + D(encoded) + " y\n";
        Assert.Equal(padded, D(EncryptManager.getInstance().encode(padded)));
    }

    [Fact]
    public void ShieldsAndBonusesSpinAndBlastPiecesGo()
    {
        PlayerControler player = StartGame();
        Run("call PlayerControler.StartProtectPlayer");
        ItemBonus spinning = System.Array.Find(All<ItemBonus>(), b => b.GetComponent<RotateObj>());
        float turned = player.shield.transform.localRotation.eulerAngles.z, spun = spinning.transform.rotation.eulerAngles.z;
        Run("wait 0.25");
        // The shield turns 45° backwards in 0.25 s. A spinning bonus, found by its RotateObj,
        // turns 2° in the same time.
        Assert.Equal(45f, (turned - player.shield.transform.localRotation.eulerAngles.z + 360) % 360, 1);
        Assert.Equal(2f, spinning.transform.rotation.eulerAngles.z - spun, 2);
        Assert.Equal((1, 1), (player.posBoom.i, player.posBoom.j));
        Run("tap ButtonBoom");
        Place(player, 3, 1);
        Assert.Equal((3, 1), (player.posBoom.i, player.posBoom.j));
        Run("wait 2");
        nhanhbom piece = One<nhanhbom>();
        // DestroyObj removes one of the two pieces from the starting-range blast and leaves the
        // other.
        piece.DestroyObj();
        Run("wait 0.02");
        Assert.False(piece);
        Assert.Single(All<nhanhbom>());
    }
}
