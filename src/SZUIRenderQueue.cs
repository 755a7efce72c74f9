using UnityEngine;

/// <summary>
/// Allows you to override a material's render queue property for use with UIPanel's depth stacking system.
/// </summary>

[ExecuteInEditMode]
public class SZUIRenderQueue : MonoBehaviour
{
    /// <summary>
    /// 3000 is Unity's Transparent queue.
    /// </summary>
    public int renderQueue = 3000;
    public bool runOnlyOnce = false;

    void Start () { Update(); }

    void Update ()
    {
        // Writing to sharedMaterial changes every renderer that shares the material, not just this
        // one.
        if (GetComponent<Renderer>() != null && GetComponent<Renderer>().sharedMaterial != null)
            GetComponent<Renderer>().sharedMaterial.renderQueue = renderQueue;

        // In the editor it keeps reapplying, since runOnlyOnce takes effect only in play mode.
        if (runOnlyOnce && Application.isPlaying)
            enabled = false;
    }
}
