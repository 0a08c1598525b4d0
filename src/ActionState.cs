public enum ActionState {
	Success,
	Cancel,
	Error,
	PermisionNotPermitted
}
