/// <summary>
/// Gives this object's renderer its own material with the render queue from the inspector (3000 by
/// default). It falls back to a particle system's renderer.
/// </summary>
public class SetRenderQueue : UnityEngine.MonoBehaviour
{
    private UnityEngine.Material mMat;
    public int renderQueue = 3000;
    private void Start()
    {
        UnityEngine.Renderer ren = renderer;
        if (ren == null)
        {
            UnityEngine.ParticleSystem ps = GetComponent<UnityEngine.ParticleSystem>();
            if (ps != null)
            {
                ren = ps.renderer;
            }
        }
        if (ren != null)
        {
            // The copy is made from sharedMaterial, so the shared asset keeps its queue. OnDestroy
            // frees the copy.
            mMat = new UnityEngine.Material(ren.sharedMaterial);
            mMat.renderQueue = renderQueue;
            ren.material = mMat;
        }
    }
    private void OnDestroy()
    {
        if (mMat != null)
        {
            UnityEngine.Object.Destroy(mMat);
        }
    }
}
