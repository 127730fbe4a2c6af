namespace PlayFab
{
    /// <summary>
    /// Callback invoked on PlayFab API errors
    /// </summary>
    public delegate void ErrorCallback(PlayFabError error);
    /// <summary>
    /// Values are bit flags: All is 15, the sum of Debug 1, Info 2, Warning 4 and Error 8.
    /// </summary>
    public enum PlayFabLogLevel
    {
        None = 0, // API does not log messages
        Debug = 1, // Used for verbose-level logging
        Info = 2,
        Warning = 4, // Used when something unexpected, but not fatal, has happened
        Error = 8, // An error that fully disrupts code flow
        All = 15 // All of the above
    };
}
