using UnityEngine;

/*
 Loading provides a graceful way to get from the title to the game itself.

 This controller builds a mesh based on the loading texture from the resources
 folder, slides it into place and then loads the next scene.
*/

public class LoadingController : MonoBehaviour
{

	/// <summary>
	/// When the object defined by this script instantiates, set it up.
	/// </summary>
	public void Start()
	{
		//make the mat for the mesh
		Material mat = new Material(Shader.Find("Shaders/UnlitColoredOnTopOfAll"));
		// Render queue 4600 sits after the overlay range, so the loading image draws over
		// everything else on screen.
		mat.renderQueue = 4600;

		//assign the texture
		Texture2D tex = Resources.Load("Loading/Loading") as Texture2D;
		mat.mainTexture = tex;
	
		//get a vector list for the points of the mesh
		//and the order in which they should be arranged
		Vector3[] newVertices = new Vector3[4];
		int[] newTriangles 	 = new int[6];

		//uvs
		Vector2[] uvs 		 = new Vector2[4];

		//build points for mesh
		float w = 50;
		// A 50-unit square centred on the object's origin, so x=0 after the slide means the image
		// is centred.
		newVertices[0] = new Vector3(-.5f*w, -.5f*w, 0); 
		newVertices[1] = new Vector3(.5f*w,  -.5f*w, 0);
		newVertices[2] = new Vector3(-.5f*w,  .5f*w, 0);
		newVertices[3] = new Vector3(.5f*w,   .5f*w, 0);

		//assign uvs for new mesh
		uvs[0] = new Vector2(0,0);
		uvs[1] = new Vector2(1, 0);
		uvs[2] = new Vector2(0, 1);
		uvs[3] = new Vector2(1, 1);

		//define mesh triangles (order of points)
		newTriangles[0] = 0;
		// Triangles 0,3,1 and 0,2,3 split the quad along its diagonal; this winding faces the
		// default camera, and reversing it hides the quad under back-face culling.
		newTriangles[1] = 3;
		newTriangles[2] = 1;
		newTriangles[3] = 0;
		newTriangles[4] = 2;
		newTriangles[5] = 3;

		//add a mesh filter to the object
		MeshFilter objMesh = (MeshFilter)GetComponent(typeof(MeshFilter));
		if(objMesh == null)
		{
			objMesh = gameObject.AddComponent<MeshFilter>();
		}

		//add a mesh renderer to contain the material and mesh
		MeshRenderer renderer = (MeshRenderer)GetComponent(typeof(MeshRenderer));
		if(renderer == null)
		{
			renderer = gameObject.AddComponent<MeshRenderer>();
		}

		//assign material
		gameObject.renderer.material = mat;

		//assign the mesh properties
		Mesh m = new Mesh();
		m.vertices = newVertices;
		m.uv  = uvs;
		m.triangles = newTriangles;
		objMesh.mesh = m;
		// Starting at x=-110 puts the quad off screen to the left; iTween then slides it to x=0
		// over half a second.
		gameObject.transform.position = new Vector3(-110, 0, 0);

		//is a nice effect, simple move of layers
		iTween.MoveTo(gameObject, iTween.Hash("x",  0f, "time", .5f, "oncomplete", "GotoNextScene", "oncompletetarget", gameObject));
	}
	
	//finally start the game once the loading image is in place
	private void GotoNextScene()
	{
		// The scene name must already be set on TransitionHelper before this object starts, since
		// the slide ends here.
		Application.LoadLevel(TransitionHelper.nextSceneName);
	}
}
