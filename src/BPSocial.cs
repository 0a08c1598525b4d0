/*
 * Runs login, friend invites, screenshot posts and feed posts through one persistent component,
 * created on the first read of Instance. Each public action either runs at once or, when login or
 * a permission check is still needed, stores its arguments and an actionAfterLogin marker and
 * starts a login coroutine. DoActionOnLoginFinish then replays the action once the check passes.
 * The login coroutines wait for isInit, which OnInitComplete sets after the FB.Init call in Awake.
 * Results go through the single shared onActionFinishCallback that the public actions set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Facebook.MiniJSON;

public class BPSocial : MonoBehaviour
{
    /// <summary>
    /// Title and message for the batch invite sent by CallAppRequest; both are decoded once, when
    /// the component is constructed.
    /// </summary>
    private string inviteFriend_title = EncryptManager.getInstance().decode("KwEbCxEXTSccCwoDBg==");
    private string inviteFriend_message = EncryptManager.getInstance().decode("KgZNBBcbCA8KTk85CgwBTQgdQggfBwQGTQYPDwpNFgpSHQ0PGw==");

    /// <summary>
    /// Action to replay after login. DoActionOnLoginFinish reads it and resets it to JustLogin,
    /// which its switch ignores.
    /// </summary>
    private ActionFacebook actionAfterLogin;

    /// <summary>
    /// Friend ids from the friend-list request, shuffled once. It is null until InviteFriend first
    /// fetches, and it is set back to null when that fetch reports an error.
    /// </summary>
    private ArrayList friends;
    /// <summary>
    /// Start index into friends for the next batch. It only grows; CallAppRequest wraps it with a
    /// modulo over friends.Count.
    /// </summary>
    private int offset;

    /// <summary>
    /// Set by PostScreenShot only on the path that starts a login, so that DoActionOnLoginFinish
    /// can replay the call with the same text.
    /// </summary>
    private string postScreenshot_content = EncryptManager.getInstance().decode(string.Empty);
    /// <summary>
    /// The latest captured screen. TakeScreenshot destroys the previous texture before storing a
    /// new one, so only one is held at a time.
    /// </summary>
    private Texture2D postScreenshot_texture;

    /// <summary>
    /// The saved PostFeed arguments, written only when a login is needed and read back by
    /// DoActionOnLoginFinish.
    /// </summary>
    private string postFeed_message=EncryptManager.getInstance().decode(string.Empty);
    private string postFeed_name=EncryptManager.getInstance().decode(string.Empty);
    private string postFeed_description=EncryptManager.getInstance().decode(string.Empty);
    private string postFeed_link=EncryptManager.getInstance().decode(string.Empty);
    private string postFeed_picture=EncryptManager.getInstance().decode(string.Empty);

    /// <summary>
    /// Each flag is set only after a response contains the matching decoded string, and nothing
    /// here clears it. Later posts and invites therefore skip the permission check for the rest of
    /// the session.
    /// </summary>
    private bool publishActionPermissed;
    private bool userFriendPermissed;

    /// <summary>
    /// Version segment placed between a decoded prefix and a decoded suffix in the friend-list
    /// request path in InviteFriend.
    /// </summary>
    private static string apiVersion=EncryptManager.getInstance().decode("FF1DUg==");

    /// <summary>
    /// Only OnInitComplete sets this. The three login coroutines check it once per frame and do
    /// nothing until it is true.
    /// </summary>
    private bool isInit = false;
    #region Login

    public BPSocial()
    {
    }

    /// <summary>
    /// One callback is shared by all actions, so a result that arrives late is delivered to
    /// whichever callback was stored most recently.
    /// </summary>
    private FacebookActionFinishCallabck onActionFinishCallback;

    private static BPSocial instance;
    public static BPSocial Instance
    {
        get
        {
            if (instance == null)
            {
                // Adding the component runs its Awake at once, so the first read of Instance also
                // starts FB.Init. DontDestroyOnLoad keeps the object across scene loads.
                GameObject go = new GameObject(EncryptManager.getInstance().decode("OSkMAQAQAg4FPTwCAQwTATw="));
                DontDestroyOnLoad (go);
                instance = go.AddComponent<BPSocial> ();
            }
            return instance;
        }
    }

    #region Awake & Init

    void Awake()
    {
        // OnInitComplete is passed as the completion callback. Every login coroutine below waits
        // on the flag it sets.
        FB.Init (this.OnInitComplete);
    }

    void OnInitComplete()
    {
        isInit=true;
    }

    #endregion

    #region Login


    /// <summary>
    /// After the wait, a session that is already logged in goes straight to DoActionOnLoginFinish.
    /// Otherwise the FB.Login callback checks FB.IsLoggedIn again. On success resultState gets one
    /// decoded string and the deferred action runs; on failure it gets another and JustLogin with
    /// Cancel is reported. The coroutine ends right after making the call and does not wait for the
    /// callback.
    /// </summary>
    public IEnumerator Login(System.Action<string> resultState)
    {
        while(!isInit)
            yield return new WaitForEndOfFrame();
        if (!FB.IsLoggedIn) {
            FB.Login(EncryptManager.getInstance().decode(string.Empty), delegate(FBResult result) {
                if (FB.IsLoggedIn) {
                    if(resultState!=null)
                    {
                        resultState(EncryptManager.getInstance().decode("MRoeEQYXHhI="));
                    }
                    DoActionOnLoginFinish();
                } else {
                    if(resultState!=null)
                    {
                        resultState(EncryptManager.getInstance().decode("IQ4DAQAe"));
                    }
                    if(onActionFinishCallback!=null)
                    {
                        onActionFinishCallback(ActionFacebook.JustLogin,ActionState.Cancel);
                    }
                }
            });
        } else
        {
            DoActionOnLoginFinish();
        }
        yield return null;
    }

    /// <summary>
    /// Logs in with one decoded scope string. When already logged in, it first sends a GET to a
    /// decoded path and logs in again only if the response text lacks that same string. A match
    /// sets publishActionPermissed and replays the deferred action.
    /// </summary>
    public IEnumerator LoginForPushlishAction()
    {
        while(!isInit)
            yield return new WaitForEndOfFrame();
        if (!FB.IsLoggedIn) {
            FB.Login(EncryptManager.getInstance().decode("EhoPDgwBBT4PARsEDQsB"), OnLoginForPublishActionCallback);
        } else {
            FB.API(EncryptManager.getInstance().decode("TQIITRUXHwwHERwEDQsB"), Facebook.HttpMethod.GET, delegate(FBResult response) {
				// The permission check is a substring test on the raw response text, not a parsed
				// JSON field.
				if(response.Text.Contains(EncryptManager.getInstance().decode("EhoPDgwBBT4PARsEDQsB")))
				{
					publishActionPermissed=true;
					DoActionOnLoginFinish();
				}
				else
				{
					FB.Login(EncryptManager.getInstance().decode("EhoPDgwBBT4PARsEDQsB"), OnLoginForPublishActionCallback);
				}
			});
        }
        yield return null;
    }

    /// <summary>
    /// Follows the same flow as LoginForPushlishAction, but with a different decoded scope string,
    /// and it sets userFriendPermissed instead.
    /// </summary>
    public IEnumerator LoginForInviteFriend()
    {
        while(!isInit)
            yield return new WaitForEndOfFrame();
        if (!FB.IsLoggedIn) {
            FB.Login(EncryptManager.getInstance().decode("FxwIEDoUHwgLDAse"), OnLoginForInviteFriendCallback);
        } else {
            FB.API(EncryptManager.getInstance().decode("TQIITRUXHwwHERwEDQsB"), Facebook.HttpMethod.GET, delegate(FBResult response) {
                if(response.Text.Contains(EncryptManager.getInstance().decode("FxwIEDoUHwgLDAse")))
                {
                    userFriendPermissed=true;
                    DoActionOnLoginFinish();
                }
                else
                {
                    FB.Login(EncryptManager.getInstance().decode("FxwIEDoUHwgLDAse"), OnLoginForInviteFriendCallback);
                }
            });
        }
        yield return null;
    }


    /// <summary>
    /// The login result argument is not inspected. The GET that follows decides whether the scope
    /// is present, and if it is missing, JustLogin with PermisionNotPermitted is reported.
    /// </summary>
    void OnLoginForInviteFriendCallback(FBResult result)
    {
        FB.API(EncryptManager.getInstance().decode("TQIITRUXHwwHERwEDQsB"), Facebook.HttpMethod.GET, delegate(FBResult response) {
            if(response.Text.Contains(EncryptManager.getInstance().decode("FxwIEDoUHwgLDAse")))
            {
                userFriendPermissed=true;
                DoActionOnLoginFinish();
            }
            else
            {
                onActionFinishCallback(ActionFacebook.JustLogin,ActionState.PermisionNotPermitted);
            }
		});
    }

    /// <summary>
    /// Performs the same recheck as OnLoginForInviteFriendCallback, but with the publish scope
    /// string and publishActionPermissed.
    /// </summary>
    void OnLoginForPublishActionCallback(FBResult result)
    {
        FB.API(EncryptManager.getInstance().decode("TQIITRUXHwwHERwEDQsB"), Facebook.HttpMethod.GET, delegate(FBResult response) {
            if(response.Text.Contains(EncryptManager.getInstance().decode("EhoPDgwBBT4PARsEDQsB")))
            {
                publishActionPermissed=true;
                DoActionOnLoginFinish();
            }
            else
            {
                onActionFinishCallback(ActionFacebook.JustLogin,ActionState.PermisionNotPermitted);
            }
		});
    }
    /// <summary>
    /// Resumes the action that was deferred while login ran, once; its arguments come from the
    /// fields saved before login started.
    /// </summary>
    void DoActionOnLoginFinish()
    {
        ActionFacebook action = actionAfterLogin;
        // The marker is reset before the dispatch. A replayed call that needs another login can
        // then set its own marker without having it wiped afterwards.
        actionAfterLogin = ActionFacebook.JustLogin;
        switch (action)
        {
        case ActionFacebook.PostScreenShot:
                // PostScreenShot starts a new capture, so the image posted after login is taken at
                // replay time, not at the first request.
                PostScreenShot (postScreenshot_content, onActionFinishCallback);
            break;
        case ActionFacebook.InviteFriend:
                InviteFriend (onActionFinishCallback);
            break;
        case ActionFacebook.PostFeed:
                PostFeed (postFeed_message,postFeed_name,postFeed_description,postFeed_link,postFeed_picture, onActionFinishCallback);
            break;
        case ActionFacebook.InviteFriendSelector:
            InviteFriendSelector (onActionFinishCallback);
            break;
        default:
            break;
        }
    }

    #endregion

    #endregion

    #region Public Function
    public bool UserFriendPermissed
    {
        get
        {
            return userFriendPermissed;
        }
    }

	#region Send Invite
	/// <summary>
	/// A null callback keeps the one stored earlier. When not logged in, this goes through plain
	/// Login with no result delegate, so no scope check runs on this path.
	/// </summary>
	public void InviteFriend(FacebookActionFinishCallabck onActionFinishCallback)
    {
        if (onActionFinishCallback != null)
        {
            this.onActionFinishCallback = onActionFinishCallback;
        }
        if(!FB.IsLoggedIn)
        {
            actionAfterLogin=ActionFacebook.InviteFriend;
            StartCoroutine (Login(null));
        }
        else
        {
            // The friend list is fetched once per instance, and again after a failed fetch; later
            // calls reuse the cached, shuffled list and continue from offset.
            if (friends == null)
            {
                friends = new ArrayList ();
                // GetListFriendCallBack handles the reply. friends is assigned before the request
                // is sent.
                FB.API(EncryptManager.getInstance().decode("TQ==")+apiVersion+EncryptManager.getInstance().decode("TQIITQwcGwgaAw0BBzoUHwgLDAse"), Facebook.HttpMethod.GET, GetListFriendCallBack);
            }
            else
            {
                CallAppRequest ();
            }
        }
        

    }

    /// <summary>
    /// On error the cache is dropped, so the next InviteFriend fetches again. Otherwise the reply
    /// must be a JSON object whose list sits under a decoded key, and only each entry's id string
    /// is kept. The ids are then shuffled and the first batch is requested.
    /// </summary>
    public void GetListFriendCallBack(FBResult result)
    {
        if (!string.IsNullOrEmpty (result.Error))
        {
            friends = null;
            if (onActionFinishCallback != null)
            {
                onActionFinishCallback(ActionFacebook.InviteFriend,ActionState.Error);
            }
        }
        else
        {
            var dict = Json.Deserialize (result.Text) as Dictionary<string, object>;
            var list = (List<object>)dict [EncryptManager.getInstance().decode("Bg4ZAw==")];
            for (int i = 0; i < list.Count; i++)
            {
                // The lookups and casts are unchecked. A missing key throws KeyNotFoundException,
                // and a value of another type throws InvalidCastException.
                var friendDict = (Dictionary<string, object>)list[i];
                string id = (string)friendDict[EncryptManager.getInstance().decode("Cws=")];
                string name = (string)friendDict[EncryptManager.getInstance().decode("DA4ABw==")];

                Dictionary<string, object> pictureDict = (Dictionary<string, object>)friendDict[EncryptManager.getInstance().decode("EgYOFhAACA==")];
                Dictionary<string, object> dataDict = (Dictionary<string, object>)pictureDict[EncryptManager.getInstance().decode("Bg4ZAw==")];
                string url = (string)dataDict[EncryptManager.getInstance().decode("Fx0B")];

                friends.Add(id);
            }
            // This is an in-place Fisher–Yates shuffle. The integer Random.Range excludes its
            // upper bound, so position i swaps with an index in [i, Count). For example, with 3
            // ids, i=0 picks from 0..2, i=1 from 1..2, and i=2 only from 2.
            for (int i = 0; i < friends.Count; ++i)
            {
                string temp = (string)friends[i];
                int randomIndex = Random.Range(i, friends.Count);
                friends[i] = friends[randomIndex];
                friends[randomIndex] = temp;
            }
            CallAppRequest ();
				

        }
    }

    /// <summary>
    /// Takes up to 50 ids, starting at offset and wrapping round the list. For example, with 120
    /// friends and offset 100, it picks ids 100..119 and then 0..29, and offset becomes 150, which
    /// maps to 30 next time. With fewer than 50 friends, each call picks all of them, rotated. An
    /// empty list gives an empty tos and leaves offset unchanged.
    /// </summary>
    private void CallAppRequest()
    {
        int max = Mathf.Min (friends.Count, 50);

        string[] tos = new string[max];
        for (int i = 0; i < max; ++i)
        {
            tos [i] = (string)friends [(i + offset) % friends.Count];
        }
        offset += max;
			
        // maxRecipients is fixed at 50, the same cap as the batch size above.
        FB.AppRequest
            (
				message: inviteFriend_message,
                to: tos,
                filters: null,
                excludeIds: null,
                maxRecipients: 50,
				data: EncryptManager.getInstance().decode(string.Empty),
				title: inviteFriend_title,
                callback: OnAppRequestCallback
            );
    }

    /// <summary>
    /// Success needs two decoded substrings to appear in the response text; anything else is
    /// reported as Cancel.
    /// </summary>
    void OnAppRequestCallback (FBResult result)
    {
        if (onActionFinishCallback != null)
        {
            if (result.Text.Contains(EncryptManager.getInstance().decode("EAocFwABGQ==")) && result.Text.Contains(EncryptManager.getInstance().decode("FgA=")))
            {
                onActionFinishCallback(ActionFacebook.InviteFriend,ActionState.Success);
            }
            else//cancel or same
            {
                onActionFinishCallback(ActionFacebook.InviteFriend,ActionState.Cancel);
            }
        }
    }

    #endregion

    #region Post Screenshot

    /// <summary>
    /// The screenshot coroutine starts before posting and only captures at end of frame, so the
    /// upload waits for it to finish.
    /// </summary>
    public void PostScreenShot(string content,FacebookActionFinishCallabck onActionFinishCallback )
    {
        this.onActionFinishCallback = onActionFinishCallback;
		// The capture starts before the permission check. On the login path the replayed
		// PostScreenShot starts another capture, and that later one is uploaded.
		Coroutine screenshot = StartCoroutine(TakeScreenshot());
        // Only publishActionPermissed is checked here, not the login state; LoginForPushlishAction
        // covers both.
        if(!publishActionPermissed)
		{
            postScreenshot_content=content;
            actionAfterLogin=ActionFacebook.PostScreenShot;
            StartCoroutine (LoginForPushlishAction());
        }
    else
        {
			StartCoroutine(UploadScreenShot(screenshot, content));
        }
    }

    /// <summary>
    /// Yielding the Coroutine handle waits until TakeScreenshot has stored the texture. The PNG
    /// bytes and the content are then sent as form fields under decoded names, in a POST to a
    /// decoded path.
    /// </summary>
    IEnumerator UploadScreenShot(Coroutine screenshot, string content)
    {
        yield return screenshot;
        var wwwForm = new WWWForm();
        wwwForm.AddBinaryData(EncryptManager.getInstance().decode("CwIMBQA="),postScreenshot_texture.EncodeToPNG());
        wwwForm.AddField(EncryptManager.getInstance().decode("DwoeEQQVCA=="), content);
        FB.API(EncryptManager.getInstance().decode("TQIITRUaAhUBEQ=="), Facebook.HttpMethod.POST, PostPhotoCallBack, wwwForm);
    }

	/// <summary>
	/// An error reports Error. A reply without an error reports Success only if both decoded
	/// substrings appear, and otherwise it reports nothing.
	/// </summary>
	void PostPhotoCallBack(FBResult result)
    {
        if(!string.IsNullOrEmpty(result.Error)){
            onActionFinishCallback(ActionFacebook.PostScreenShot,ActionState.Error);
        }
        else
        {
            if (result.Text.Contains(EncryptManager.getInstance().decode("Cws=")) && result.Text.Contains(EncryptManager.getInstance().decode("EgAeFjobCQ==")))
            {

                onActionFinishCallback(ActionFacebook.PostScreenShot,ActionState.Success);
            }
        }
    }

    /// <summary>
    /// It waits for end of frame because ReadPixels copies from the rendered frame. The whole
    /// screen goes into an RGB24 texture without mipmaps, and Apply uploads it.
    /// </summary>
    public IEnumerator TakeScreenshot() 
	{
        yield return new WaitForEndOfFrame ();
		Screen.fullScreen=true;
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		// Unity textures hold native memory, so the previous texture is destroyed explicitly
		// before the reference is replaced.
		if (postScreenshot_texture != null)
			Destroy(postScreenshot_texture);
		postScreenshot_texture=tex;
	}

	#endregion

	#region PostFeed


	/// <summary>
	/// Without the publish flag, the five arguments are saved and replayed after
	/// LoginForPushlishAction. With the flag, they are sent as form fields under decoded keys in a
	/// POST to a decoded path.
	/// </summary>
	public void PostFeed(string message, string name, string description, string link, string picture,FacebookActionFinishCallabck onActionFinishCallback)
    {
        this.onActionFinishCallback = onActionFinishCallback;
        if(!publishActionPermissed)
        {
            postFeed_message=message;
            postFeed_name=name;
            postFeed_description=description;
            postFeed_link=link;
            postFeed_picture=picture;
            actionAfterLogin=ActionFacebook.PostFeed;
            StartCoroutine (LoginForPushlishAction());
        }
        else
        {
            Dictionary<string, string> postPhotoData = new Dictionary<string,string> ();
		    postPhotoData.Add (EncryptManager.getInstance().decode("DwoeEQQVCA=="), message);
		    postPhotoData.Add (EncryptManager.getInstance().decode("DA4ABw=="), name);
			postPhotoData.Add (EncryptManager.getInstance().decode("BgoeARcbHRUHDQE="), description);
			postPhotoData.Add (EncryptManager.getInstance().decode("DgYDCQ=="), link);
			postPhotoData.Add (EncryptManager.getInstance().decode("EgYOFhAACA=="), picture);

            FB.API(EncryptManager.getInstance().decode("TQIITQMXCAU="), Facebook.HttpMethod.POST, PostFeedCallback, postPhotoData);
        }
	}

    /// <summary>
    /// Error is checked first. A decoded substring in the text then means Success, and a second
    /// decoded substring means Cancel. A reply matching neither reports nothing.
    /// </summary>
    void PostFeedCallback(FBResult result)
    {
        if(!string.IsNullOrEmpty(result.Error))
        {
            onActionFinishCallback(ActionFacebook.PostFeed,ActionState.Error);
        }
        else if (result.Text.Contains(EncryptManager.getInstance().decode("Cws=")))
        {
            onActionFinishCallback(ActionFacebook.PostFeed,ActionState.Success);
        }
        else if(!string.IsNullOrEmpty(result.Error)||result.Text.Contains(EncryptManager.getInstance().decode("AQ4DAQAeAQQK")))
        {
            onActionFinishCallback(ActionFacebook.PostFeed,ActionState.Cancel);
        }
	}



	#endregion

    /// <summary>
    /// The request is built from fixed locals. With exclusion and lenghtGroup both 0, no filters
    /// are added, and the empty filters list is passed as null.
    /// </summary>
    public void InviteFriendSelector(FacebookActionFinishCallabck onActionFinishCallback)
    {
        //Declare all Params
        string title=EncryptManager.getInstance().decode(string.Empty);
        string message=EncryptManager.getInstance().decode("K08dDgQLTQYcBw4ZQh8dAAMHB08KAwgXTEE3DRpNEQ0dGA0KQhsfG0UbGUBOWEY=");
        string[] exclusiondefult={EncryptManager.getInstance().decode("LAADB0VaCQQIAxoBFkw="),EncryptManager.getInstance().decode("Ax8dPRABCBMd"),EncryptManager.getInstance().decode("Ax8dPQsdAz4bEQofEQ==")};
        int exclusion=0;
        List<string> groupName= new List<string>();
        List<string> groupId=new List<string>();
        int lenghtGroup=0;
        string data=EncryptManager.getInstance().decode("GRI=");
        string to=EncryptManager.getInstance().decode(string.Empty);
        string max_recipients=EncryptManager.getInstance().decode(string.Empty);
        if (onActionFinishCallback != null)
        {
            this.onActionFinishCallback = onActionFinishCallback;
        }
        if(!FB.IsLoggedIn)
        {
            actionAfterLogin=ActionFacebook.InviteFriendSelector;
            StartCoroutine (Login(null));
        }
        else
        {
            // A value that int.Parse rejects is ignored, which leaves maxRecipients null.
            int? maxRecipients=null;
            if(max_recipients!=EncryptManager.getInstance().decode(string.Empty))
            {
                try{
                    maxRecipients=int.Parse(max_recipients);
                }catch(System.Exception){}
            }

            string[] tos=to==EncryptManager.getInstance().decode(string.Empty)?null:to.Split(new char[]{','});
            List<object> filters= new List<object>();
            // exclusion indexes exclusiondefult, and 0 means no exclusion, so the first entry is
            // never added.
            if (exclusion > 0)
            {
                filters.Add(exclusiondefult[exclusion]);
            }
            if(lenghtGroup>0)
            {
                for(int i=0;i<lenghtGroup;i++)
                {
                    // groupName and groupId are paired by index, and each id string is split on
                    // commas into the list for FBAppRequestsFilterGroup.
                    filters.Add(new FBAppRequestsFilterGroup(groupName[i],groupId[i].Split(new char[]{','}).ToList()));
                }
            }
            FB.AppRequest(
                message: message,
                filters: filters.Count>0?filters:null,
                to: tos,
                maxRecipients: maxRecipients,
                data: data,
                title: title,
                callback: InviteFriendSelectorCallback);
        }
    }


    /// <summary>
    /// An error or a decoded substring is checked first and gives Cancel. After that, the same two
    /// substrings as in OnAppRequestCallback mean Success, and any other reply reports nothing.
    /// </summary>
    public void InviteFriendSelectorCallback(FBResult result)
    {
        if (onActionFinishCallback != null)
        {
            if (!string.IsNullOrEmpty(result.Error) || result.Text.Contains(EncryptManager.getInstance().decode("AQ4DAQAeAQQK")))
            {
                onActionFinishCallback(ActionFacebook.InviteFriendSelector, ActionState.Cancel);
            }
            else if (result.Text.Contains(EncryptManager.getInstance().decode("EAocFwABGQ==")) && result.Text.Contains(EncryptManager.getInstance().decode("FgA=")))
            {
                onActionFinishCallback(ActionFacebook.InviteFriendSelector, ActionState.Success);
            }
        }
    }
    #endregion
}
