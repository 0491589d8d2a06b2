/*
 * On start, sets the renderer's material colour to black and logs the material's name and colour;
 * Update does nothing.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class ModifyMaterial : MonoBehaviour {

	MeshRenderer _mRenderer = null;

	void Start () {
		Debug.Log("INIT");
		_mRenderer = GetComponent<MeshRenderer>();
		_mRenderer.material.SetColor("_Color", Color.black);
		Debug.Log(string.Format("{0}:{1}", _mRenderer.material.name, _mRenderer.material.color));
	}

	void Update () {
	
	}
}
