// Stand-in for the HUD Text floating-text component: nothing floats here, each text is printed.
using UnityEngine;

public class HUDText : MonoBehaviour
{
    public void Add(object text, Color color, float stayDuration)
    {
        Debug.Log("HUD: " + text);
    }
}
