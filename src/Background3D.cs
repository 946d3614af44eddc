/*
 * Builds one mesh of five textured quads (20 vertices, 30 indices) that form a slot-machine frame.
 * A top strip, left and right columns and a bottom strip sit at z -0.5, and a button holder panel
 * sits at z 0.5. Each quad takes its four UVs from one row of the current material record's extra
 * UVs. Setup adds the MeshFilter and MeshRenderer itself, then assigns the finished arrays to a
 * new Mesh.
 */
using UnityEngine;

public class Background3D: MonoBehaviour {
	public Material material;
	
	protected MeshFilter meshFilter;
	protected MeshRenderer meshRenderer;
	protected Mesh mesh;
	
	protected Vector3[] vertices = new Vector3[20];
	protected int[] triIndices = new int[30];
	protected Vector2[] UVs = new Vector2[20];
	
	public void Setup()
	{
		//Set up the slot mechine - at least coords & UVs
		float slotWidth = 15.36f;
		float slotHeight = 5.36f;
		float buttonWidth = 2.68f;
		float topBottomBarHeight = 12.0f;
		
		float backY = -0.5f;
		float frontY = 0.5f;
		float QBStartX = 1.0f;
		float QBStartY = 1.0f;
		
		// Rows used: 0 top strip, 2 left column, 3 right column, 1 bottom strip, 4 button holder.
		// Each row is read at corners 0 to 3.
		Vector2[,] extras = BackgroundMaterialManager.currentMaterialRecord.GetExtraUVs();
		
		//Slot Machine - bg
		vertices[0] = new Vector3(-slotWidth*0.5f, topBottomBarHeight*0.5f, backY);
		vertices[1] = new Vector3(vertices[0].x+slotWidth, vertices[0].y, vertices[0].z);
		vertices[2] = new Vector3(vertices[0].x, vertices[0].y+slotHeight, vertices[0].z);
		vertices[3] = new Vector3(vertices[1].x, vertices[2].y, vertices[0].z);
		
		UVs[0] = extras[0,0];
		UVs[1] = extras[0,1];
		UVs[2] = extras[0,2];
		UVs[3] = extras[0,3];
		
		// Each quad lists bottom-left, bottom-right, top-left, top-right, and splits into
		// triangles (0,3,1) and (0,2,3). This gives the same clockwise winding in the x-y view for
		// all five quads.
		triIndices[0] = 0;
		triIndices[1] = 3;
		triIndices[2] = 1;
		triIndices[3] = 0;
		triIndices[4] = 2;
		triIndices[5] = 3;
		
		//Slot Machine - left
		vertices[4] = new Vector3(vertices[0].x, -(topBottomBarHeight*0.5f), vertices[0].z);
		vertices[5] = new Vector3(vertices[0].x+buttonWidth, -(topBottomBarHeight*0.5f), vertices[0].z);
		vertices[6] = new Vector3(vertices[4].x, (topBottomBarHeight*0.5f), vertices[0].z);
		vertices[7] = new Vector3(vertices[5].x, (topBottomBarHeight*0.5f), vertices[0].z);
		
		UVs[4] = extras[2,0];
		UVs[5] = extras[2,1];
		UVs[6] = extras[2,2];
		UVs[7] = extras[2,3];
		
		triIndices[6] = 4;
		triIndices[7] = 7;
		triIndices[8] = 5;
		triIndices[9] = 4;
		triIndices[10] = 6;
		triIndices[11] = 7;
		
		//Slot Machine - right
		vertices[8] = new Vector3(slotWidth*0.5f-buttonWidth, -(topBottomBarHeight*0.5f), vertices[0].z);
		vertices[9] = new Vector3(slotWidth*0.5f, -(topBottomBarHeight*0.5f), vertices[0].z);
		vertices[10] = new Vector3(vertices[8].x, vertices[0].y, vertices[0].z);
		vertices[11] = new Vector3(vertices[9].x, vertices[0].y, vertices[0].z);
		
		UVs[8] = extras[3,0];
		UVs[9] = extras[3,1];
		UVs[10] = extras[3,2];
		UVs[11] = extras[3,3];
		
		triIndices[12] = 8;
		triIndices[13] = 11;
		triIndices[14] = 9;
		triIndices[15] = 8;
		triIndices[16] = 10;
		triIndices[17] = 11;
		
		//Top & Bottom Frame Sides bg
		vertices[12] = new Vector3(vertices[0].x, -(topBottomBarHeight*0.5f+slotHeight), vertices[0].z);
		vertices[13] = new Vector3(vertices[1].x, vertices[12].y, vertices[0].z);
		vertices[14] = new Vector3(vertices[0].x, vertices[12].y+slotHeight, vertices[0].z);
		vertices[15] = new Vector3(vertices[1].x, vertices[12].y+slotHeight, vertices[0].z);
		
		UVs[12] = extras[1,0];
		UVs[13] = extras[1,1];
		UVs[14] = extras[1,2];
		UVs[15] = extras[1,3];
		
		triIndices[18] = 12;
		triIndices[19] = 15;
		triIndices[20] = 13;
		triIndices[21] = 12;
		triIndices[22] = 14;
		triIndices[23] = 15;
		
		//Button Holder bg
		vertices[16] = new Vector3(vertices[5].x, vertices[5].y, frontY);
		vertices[17] = new Vector3(vertices[8].x, vertices[8].y, frontY);
		vertices[18] = new Vector3(vertices[7].x, vertices[7].y, frontY);
		vertices[19] = new Vector3(vertices[10].x, vertices[10].y, frontY);
		
		UVs[16] = extras[4,0];
		UVs[17] = extras[4,1];
		UVs[18] = extras[4,2];
		UVs[19] = extras[4,3];
		
		triIndices[24] = 16;
		triIndices[25] = 19;
		triIndices[26] = 17;
		triIndices[27] = 16;
		triIndices[28] = 18;
		triIndices[29] = 19;
		
		gameObject.AddComponent("MeshFilter");
		gameObject.AddComponent("MeshRenderer");
		meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
		meshRenderer = (MeshRenderer)GetComponent(typeof(MeshRenderer));
		meshRenderer.renderer.material = BackgroundMaterialManager.material;
		mesh = new Mesh();
		
		//Apply the mesh stuff to the mesh
		mesh.vertices = vertices;
		mesh.uv = UVs;
		mesh.triangles = triIndices;
		meshFilter.mesh = mesh;
	}
}
