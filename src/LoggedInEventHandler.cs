/// <summary>
/// Delegate type for handlers that take a single string value.
/// </summary>
public delegate void LoggedInEventHandler(string value);
