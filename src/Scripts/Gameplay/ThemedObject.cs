/*
 * Applies to its Renderer the material that ThemeController's instance returns for this object's
 * color, once on Start.
 */
using UnityEngine;

public class ThemedObject : MonoBehaviour
{
    public ObjectColor color;
    void Start()
    {

        setMaterial();
    }

    private void handleThemeChanged()
    {
        setMaterial();
    }

    public void setMaterial()
    {
        var mat = ThemeController.Instance.GetMaterial(color);

        GetComponent<Renderer>().material = mat;
    }
}
