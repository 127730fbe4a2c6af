public class TrackSceneScript : UnityEngine.MonoBehaviour
{
    public GoogleAnalyticsV3 googleAnalytics;
    public static TrackSceneScript instance;
    private void Awake()
    {
        // The first instance persists across scenes. A later one disposes the old tracker,
        // destroys the old object and takes over.
        if (instance == null)
        {
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else
        {
            instance.googleAnalytics.Dispose();
            UnityEngine.Object.Destroy(instance.gameObject);
            instance = this;
            UnityEngine.Object.DontDestroyOnLoad(this);
        }
    }
    private void Start()
    {
        googleAnalytics.StartSession();
    }
    private void OnApplicationQuit()
    {
        googleAnalytics.StopSession();
    }
    private void Update()
    {
    }
}
