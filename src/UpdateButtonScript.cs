/// <summary>
/// Opens the app's store page: the iOS link on iPhone, otherwise the Android link.
/// </summary>
public class UpdateButtonScript : UnityEngine.MonoBehaviour
{
    public void onUpdateButtonClicked()
    {
        // Because the Android link is the starting value, every platform except iPhone, the editor
        // included, opens it.
        string url = AccountDataScript.ANDROID_APP_LINK;
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
        {
            url = AccountDataScript.IOS_APP_LINK;
        }
        else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            url = AccountDataScript.ANDROID_APP_LINK;
        }
        UnityEngine.Application.OpenURL(url);
    }
}
