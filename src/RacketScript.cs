/*
 * Sets the racket's MeshRenderer material from its serialized color materials by index.
 */
using UnityEngine;

public class RacketScript : MonoBehaviour
{
    [SerializeField]
    Material[] colorMaterial;

    public void ChangeColor(int _color)
    {
        // Any index above the last one falls back to material 0.
        if (_color > colorMaterial.Length - 1) _color = 0;

        GetComponent<MeshRenderer>().material = colorMaterial[_color];
    }
}
