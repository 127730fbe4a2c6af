/// <summary>
/// Test hook: a button click starts Facebook initialization through FacebookMainWrapper.
/// </summary>
public class TestScript : UnityEngine.MonoBehaviour
{
    private void Start()
    {
    }
    private void Update()
    {
    }
    public void onFacebookLoginClicked()
    {
        FacebookMainWrapper.instance.initFacebook();
    }
}
