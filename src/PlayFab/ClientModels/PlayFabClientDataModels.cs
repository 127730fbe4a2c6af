namespace PlayFab.ClientModels
{
    /// <summary>
    /// Supported currencies, as 3 letter capitalized currency codes based on ISO 4217
    /// </summary>
    public enum Currency
    {
        /// <summary>
        /// Explicit values keep each member's number fixed when members are reordered or added.
        /// </summary>
        USD = 0,
        GBP = 1,
        EUR = 2,
        RUB = 3,
        BRL = 4,
        CIS = 5,
        CAD = 6
    }
    /// <summary>
    /// Available regions for matchmaking
    /// </summary>
    public enum Region
    {
        /// <summary>
        /// The default value 0 is USCentral, so an unset field reads as that region.
        /// </summary>
        USCentral = 0,
        USEast = 1,
        EUWest = 2,
        Singapore = 3,
        Japan = 4,
        Brazil = 5,
        Australia = 6
    }
    /// <summary>
    /// Available matchmaking responses
    /// </summary>
    public enum MatchmakeStatus
    {
        /// <summary>
        /// Values are explicit. Complete is 0, so an unset status reads as Complete.
        /// </summary>
        Complete = 0,
        Waiting = 1,
        GameNotFound = 2
    }
    /// <summary>
    /// Available payment transaction statuses
    /// </summary>
    public enum TransactionStatus
    {
        /// <summary>
        /// Statuses are not ordered by progress: Failed is 14, after Other, so numeric range checks
        /// do not group outcomes.
        /// </summary>
        CreateCart = 0,
        Init = 1,
        Approved = 2,
        Succeeded = 3,
        FailedByProvider = 4,
        RefundPending = 5,
        Refunded = 6,
        RefundFailed = 7,
        ChargedBack = 8,
        FailedByUber = 9,
        Revoked = 10,
        TradePending = 11,
        Upgraded = 12,
        Other = 13,
        Failed = 14
    }
    /// <summary>
    /// Defines whether a user's data is private or public, for the specific key
    /// </summary>
    public enum UserDataPermission
    {
        /// <summary>
        /// User's data can be retrieved only by the user (non-master account) and the title.
        /// </summary>
        Private = 0,
        /// <summary>
        /// User's data can be retrieved by the user, all players authenticated to the title, and the game server.
        /// </summary>
        Public = 1
    }
    /// <summary>
    /// All Sources which can cause the player's title access to be activated
    /// </summary>
    public enum TitleActivationStatus
    {
        /// <summary>
        /// None is 0, so an unset status means no activation source.
        /// </summary>
        None = 0,
        ActivatedTitleKey = 1,
        PendingSteam = 2,
        ActivatedSteam = 3,
        RevokedSteam = 4
    }
    /// <summary>
    /// All Sources from which players can come on account create. 
    /// </summary>
    public enum UserOrigination
    {
        /// <summary>
        /// Unknown is 7 and not last. IOS and the other later origins follow it.
        /// </summary>
        Organic = 0,
        Steam = 1,
        Google = 2,
        Amazon = 3,
        Facebook = 4,
        Kongregate = 5,
        GamersFirst = 6,
        Unknown = 7,
        IOS = 8,
        LoadTest = 9,
        Android = 10,
        PSN = 11,
        GameCenter = 12
    }
}
