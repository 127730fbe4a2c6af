// Stand-in for Energy Bar Toolkit's bar: it keeps the value it shows, from 0 to 1.
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
    private float value;

    public float ValueF
    {
        get { return value; }
        set { this.value = Mathf.Clamp01(value); }
    }
}
