/// <summary>
/// What BPSocial was asked to do, reported with its outcome.
/// </summary>
public enum ActionFacebook {
	JustLogin,
	PostScreenShot,
	InviteFriend,
	PostFeed,
	InviteFriendSelector
}
