public class Singleton : UnityEngine.MonoBehaviour
{
    private static Singleton instance;
    public static Singleton Instance
    {
        get
        {
            // Created on first access. The ?? operator tests plain reference null, so a destroyed
            // instance is not recreated.
            return instance ?? (instance = new UnityEngine.GameObject("Singleton").AddComponent<Singleton>());
        }
    }
    public void DoSomeAwesomeStuff()
    {
        UnityEngine.Debug.Log("I'm doing awesome stuff");
    }
}
