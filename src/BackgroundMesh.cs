/*
 * Keeps a textured quad filling the camera's view 100 units in front of the far clip plane,
 * rebuilding its vertices every LateUpdate so it follows camera movement. SetMaterial must be
 * called first to create the mesh and its renderer; until then LateUpdate does nothing.
 */
using UnityEngine;

public class BackgroundMesh : MonoBehaviour {
    public Camera   _camera;
	
	public Material material;
	public float duration = 2;
    
    /// <summary>
    /// UVs follow the vertex order: top-right, top-left, bottom-right, bottom-left.
    /// </summary>
    private Vector2[] UV_MaterialDisplay = new Vector2[]{new Vector2(1,1), new Vector2(0,1), new Vector2(1,0),new Vector2(0,0)};
	 
	/// <summary>
	/// Static, so every instance shares it; each LateUpdate overwrites all four entries before
	/// reading them.
	/// </summary>
	private static Vector3[] _frustumPoints = new Vector3[4];
	private Vector3[] Vertex;
	private int[] Triangles = new int[6];
	 
	private Mesh mesh;
	private Renderer render;

	void Start() {	
		if (_camera == null) {
			_camera = Camera.main.GetComponent<Camera>();
		}	
	}

	
	void LateUpdate() {
		
		if (_camera != null && mesh != null) {
    		// Viewport (0,0) is bottom-left and (1,1) top-right, so the entries run bottom-left,
    		// bottom-right, top-right, top-left.
    		_frustumPoints[0] = _camera.ViewportToWorldPoint(new Vector3(0, 0, _camera.farClipPlane - 100));
			_frustumPoints[1] = _camera.ViewportToWorldPoint(new Vector3(1, 0, _camera.farClipPlane - 100));
			_frustumPoints[2] = _camera.ViewportToWorldPoint(new Vector3(1, 1, _camera.farClipPlane - 100));
			_frustumPoints[3] = _camera.ViewportToWorldPoint(new Vector3(0, 1, _camera.farClipPlane - 100));

			// Reordered to top-right, top-left, bottom-right, bottom-left to line up with the UV
			// array.
			Vertex = new Vector3[]{_frustumPoints[2],_frustumPoints[3],_frustumPoints[1],_frustumPoints[0]};
			
			// Two triangles, (0,3,1) and (0,2,3), cover the quad along its top-right to
			// bottom-left diagonal.
			Triangles[0] = 0;
            Triangles[1] = 3;
            Triangles[2] = 1;
            Triangles[3] = 0;
            Triangles[4] = 2;
			Triangles[5] = 3;
			
			mesh.vertices = Vertex;
			mesh.triangles = Triangles;
        	mesh.uv = UV_MaterialDisplay;
			
			// Bounds are recomputed because the vertices move each frame and culling uses the
			// bounds.
			mesh.RecalculateBounds();
		}
	}


	/// <summary>
	/// Each call creates a new mesh and adds a MeshFilter and MeshRenderer when either is missing.
	/// </summary>
	public void SetMaterial(Material material){
		mesh = new Mesh();
        mesh.name = "MyOwnObject";

		if (!transform.GetComponent<MeshFilter>() || !transform.GetComponent<MeshRenderer>()) {
			transform.gameObject.AddComponent<MeshFilter>();
			transform.gameObject.AddComponent<MeshRenderer>();	
		}

		transform.GetComponent<MeshFilter>().mesh = mesh;

		render = transform.gameObject.GetComponent<Renderer>();
		render.material = material;
	}
}
