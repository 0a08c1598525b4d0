public delegate void FacebookActionFinishCallabck(ActionFacebook action, ActionState state);
