/// <summary>
/// Handler of User's data events (onWillSave, onDidLoad, onPurge): it receives the user's save data.
/// </summary>
public delegate void UserDataDelegate(UserData data);
