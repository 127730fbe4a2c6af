/*
 * Enums naming native dialog modes and the app store used for rating.
 */
namespace NativeDialogModes
{
    public enum eModes
    {
        WEBVIEW_DIALOG_MODE,
        FAST_APP_SWITCH_SHARE_DIALOG
    }
}
public enum UniRateMarketType
{
    GooglePlay,
    AmazonAppstore,
}
