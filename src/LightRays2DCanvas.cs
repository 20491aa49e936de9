/*
 * Binds the light-ray base class to a UI Image: it uses a copy of the Image's material and assigns
 * the result back to the Image.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(Image))]
public class LightRays2DCanvas : LightRays2DAbstract
{
    Image img;

    protected override void GetReferences()
    {
        img = GetComponent<Image>();
    }

    protected override Material GetMaterial()
    {
        return Object.Instantiate(img.material);
    }

    protected override void ApplyMaterial(Material material)
    {
        img.material = material;
    }

    protected override void Update() 
    {
        base.Update();
    }
}
