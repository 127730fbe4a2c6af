public class Singleton : UnityEngine.MonoBehaviour
{
    private static Singleton instance;
    public static Singleton Instance
    {
        get
        {
            // Created on first access, and again once a scene load has destroyed it: the engine's
            // != treats a destroyed object as null.
            return instance != null ? instance : (instance = new UnityEngine.GameObject("Singleton").AddComponent<Singleton>());
        }
    }
    public void DoSomeAwesomeStuff()
    {
        UnityEngine.Debug.Log("I'm doing awesome stuff");
    }
}
