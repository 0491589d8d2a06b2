/*
 * When it starts, passes the assigned material to the first BackgroundMesh found in the scene, and
 * does nothing if either is missing.
 */
using UnityEngine;

public class ColorBackground : MonoBehaviour
{
    public Material material;
	// Use this for initialization
	void Start ()
    {
        _SetColor(material);	
	}
	
    private void _SetColor(Material material)
    {
        BackgroundMesh mesh = FindObjectOfType<BackgroundMesh>();
        if (mesh != null && material != null)
        {
            mesh.SetMaterial(material);
        }
    }
}
