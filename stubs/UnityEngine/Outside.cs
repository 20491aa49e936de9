// Stand-ins for two outside pieces the scripts use: the light-rays asset's base class and the engine's
// post-processing package helper GraphicsUtils.
using UnityEngine;

/// <summary>
/// On start it takes its references and applies the
/// material it gets; each frame it does the same while no material was made yet.
/// </summary>
public abstract class LightRays2DAbstract : MonoBehaviour
{
    Material made;

    protected abstract void GetReferences();
    protected abstract Material GetMaterial();
    protected abstract void ApplyMaterial(Material material);

    void Start()
    {
        GetReferences();
        ApplyMaterial(made = GetMaterial());
    }

    protected virtual void Update()
    {
        if (!made) Start();
    }
}

namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(Object obj) => Object.Destroy(obj);
    }
}
