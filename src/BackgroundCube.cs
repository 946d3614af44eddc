/*
 * Builds a one-unit cube mesh in Setup whose front face is framed by a 0.1-wide border; on each
 * side where the neighbouring grid cell is not a wall, that border bends back into a side face.
 * Setup takes the cell's grid position and an array of neighbour-wall flags, and gets the cell's
 * texture regions from BackgroundMaterialManager.currentMaterialRecord. It then fills the vertex,
 * UV and triangle arrays in a fixed order: front face, open side faces, four edge strips, four
 * corner pieces. The finished arrays go into a new Mesh on the object's MeshFilter, and the
 * renderer gets BackgroundMaterialManager.material.
 */
using UnityEngine;

/// <summary>
/// Needs a MeshFilter and a MeshRenderer on the same GameObject; this component assigns no mesh
/// until Setup runs.
/// </summary>
public class BackgroundCube : MonoBehaviour {
	
	#region Public Lets
	public Material material;
	#endregion

	#region Protected Lets
	/// <summary>
	/// Sized for the largest case: 4 front vertices, 16 for four side faces, 16 for four strips and
	/// 24 for four six-vertex corners, 60 in all. Entries past the last one written keep their
	/// allocated value.
	/// </summary>
	protected Vector3[] vertices = new Vector3[64];
	/// <summary>
	/// The largest case fills 13 pieces of 6 indices, 78 in all. Trailing entries left at zero form
	/// zero-area triangles on vertex 0, which draw nothing.
	/// </summary>
	protected int[] triIndices = new int[84];
	/// <summary>
	/// Holds one UV per vertex, always written at the same index as its vertex.
	/// </summary>
	protected Vector2[] UVs = new Vector2[64];

	protected MeshFilter meshFilter;
	protected MeshRenderer meshRenderer;
	protected Mesh mesh;
	#endregion

	//UVs go in a cross with the following indexes
	/*               6 T
	 *               0
	 *           4 0 2 0 5
	 *               0
	 *               3
	 *               7 B
	 *               
	 * 8 is corner B-L
	 * 9 is corner B-R
	 */

	public void Setup(int gridX, int gridY, bool[] neighbourWalls){

		float width = 1f, height = 1f, depth = 1f;//Dimensions of the cube
		float borderWidth = 0.1f;//Width of the border
		// Gives the fraction of the cube width taken by one border, 0.1 here. Multiplying a face's
		// UV span by it gives the UV width of one border.
		float ratio = borderWidth / width;

		// Set once from the front region's span and then reused by every strip and corner, so all
		// of them shift their UVs by the same amount.
		float overlapDif = 0;

		// Read as [region, corner]. Region 0 is the front, 2 and 3 are the +y and -y sides, 4 and
		// 5 are the -x and +x sides, and 6 to 9 are the bent top, bottom, -x and +x border
		// regions. Corners 0 to 3 pair with vertices in the order bottom-left, bottom-right,
		// top-left, top-right.
		Vector2[,] faceUVs = BackgroundMaterialManager.currentMaterialRecord.GetFaceUVs(gridX, gridY, PlayAreaGrid.nGridX, PlayAreaGrid.nGridY);
		// vertIndex and UVindex always advance by the same amounts, so they stay equal. triIndex
		// advances by 6 per piece.
		int vertIndex = 0, UVindex = 0, triIndex = 0;

		//Front face - this is always there

		vertices[vertIndex] = new Vector3((-0.5f*width) + borderWidth, (-0.5f*height) + borderWidth, -0.5f*depth);
		// The front quad sits at z = -0.5, inset by borderWidth on every side so it spans -0.4 to
		// 0.4 in x and y. The strips and corners fill the frame around it.
		vertices[vertIndex + 1] = new Vector3((0.5f*width) - borderWidth, (-0.5f*height) + borderWidth, -0.5f*depth);
		vertices[vertIndex + 2] = new Vector3((-0.5f*width) + borderWidth, (0.5f*height) - borderWidth, -0.5f*depth);
		vertices[vertIndex + 3] = new Vector3((0.5f*width) - borderWidth, (0.5f*height) - borderWidth, -0.5f*depth);

		UVs[UVindex] = faceUVs[0, 0];
		UVs[UVindex + 1] = faceUVs[0, 1];
		UVs[UVindex + 2] = faceUVs[0, 2];
		UVs[UVindex + 3] = faceUVs[0, 3];

		// This must run before the adjustments below, because it takes one border's share of the
		// front region's raw u span. Example: a region 0.25 wide gives 0.25 × 0.1 = 0.025.
		overlapDif = (UVs[UVindex + 1].x - UVs[UVindex].x) * ratio;

		// Each front UV moves inward by overlapDif on both axes, so the 0.8-wide quad samples the
		// inner 80% of the region (0.25 − 2 × 0.025 = 0.2). The outer bands are left for the
		// strips, so the texture stays continuous across the seam. The v shift reuses the value
		// taken from the u span.
		UVs[UVindex].x += overlapDif;
		UVs[UVindex].y += overlapDif;
		UVs[UVindex + 1].x -= overlapDif;
		UVs[UVindex + 1].y += overlapDif;
		UVs[UVindex + 2].x += overlapDif;
		UVs[UVindex + 2].y -= overlapDif;
		UVs[UVindex + 3].x -= overlapDif;
		UVs[UVindex + 3].y -= overlapDif;
		
		
		// Splits the quad into triangles 0-3-1 and 0-2-3 along its bottom-left to top-right
		// diagonal.
		triIndices[triIndex] = vertIndex;
		triIndices[triIndex + 1] = vertIndex + 3;
		triIndices[triIndex + 2] = vertIndex + 1;
		triIndices[triIndex + 3] = vertIndex;
		triIndices[triIndex + 4] = vertIndex + 2;
		triIndices[triIndex + 5] = vertIndex + 3;
		
		//Top Face
		if(neighbourWalls[0] == false){
			// A side face is added only when that neighbour has no wall. Because each face
			// advances the write positions only when it is added, skipped faces leave no gap in
			// the arrays.
			vertIndex += 4;
			UVindex += 4;
			triIndex += 6;
			
			// Side faces run in depth from -0.5 + borderWidth to 0.5 + borderWidth, one border
			// behind the front plane, which is where a bent strip's outer edge ends.
			vertices[vertIndex] = new Vector3(-0.5f*width, 0.5f*height, -0.5f*depth + borderWidth);
			vertices[vertIndex + 1] = new Vector3(0.5f*width, 0.5f*height, -0.5f*depth + borderWidth);
			vertices[vertIndex + 2] = new Vector3(-0.5f*width, 0.5f*height, 0.5f*depth + borderWidth);
			vertices[vertIndex + 3] = new Vector3(0.5f*width, 0.5f*height, 0.5f*depth + borderWidth);
			
			// Side faces take their region's corners unadjusted, with no overlap inset.
			UVs[UVindex] = faceUVs[2, 0];
			UVs[UVindex + 1] = faceUVs[2, 1];
			UVs[UVindex + 2] = faceUVs[2, 2];
			UVs[UVindex + 3] = faceUVs[2, 3];
			
			triIndices[triIndex] = vertIndex;
			triIndices[triIndex + 1] = vertIndex + 3;
			triIndices[triIndex + 2] = vertIndex + 1;
			triIndices[triIndex + 3] = vertIndex;
			triIndices[triIndex + 4] = vertIndex + 2;
			triIndices[triIndex + 5] = vertIndex + 3;
		}
		
		//Bottom Face
		if(neighbourWalls[1] == false){
			vertIndex += 4;
			UVindex += 4;
			triIndex += 6;
			
			vertices[vertIndex] = new Vector3(-0.5f*width, -0.5f*height, -0.5f*depth + borderWidth);
			vertices[vertIndex + 1] = new Vector3(0.5f*width, -0.5f*height, -0.5f*depth + borderWidth);
			vertices[vertIndex + 2] = new Vector3(-0.5f*width, -0.5f*height, 0.5f*depth + borderWidth);
			vertices[vertIndex + 3] = new Vector3(0.5f*width, -0.5f*height, 0.5f*depth + borderWidth);
			
			UVs[UVindex] = faceUVs[3, 0];
			UVs[UVindex + 1] = faceUVs[3, 1];
			UVs[UVindex + 2] = faceUVs[3, 2];
			UVs[UVindex + 3] = faceUVs[3, 3];
			
			// The index order is reversed relative to the +y face, so these triangles face the
			// opposite way.
			triIndices[triIndex + 0] = vertIndex + 1;
			triIndices[triIndex + 1] = vertIndex + 3;
			triIndices[triIndex + 2] = vertIndex;
			
			triIndices[triIndex + 3] = vertIndex + 3;
			triIndices[triIndex + 4] = vertIndex + 2;
			triIndices[triIndex + 5] = vertIndex;
		}
		
		//Left Face
		if(neighbourWalls[3] == false){
			// This block builds the +x side (x = +0.5) and is gated by neighbourWalls[3]. The next
			// block builds the -x side and is gated by neighbourWalls[2], matching the -x strip
			// below.
			vertIndex += 4;
			UVindex += 4;
			triIndex += 6;
			
			vertices[vertIndex] = new Vector3(0.5f*width, -0.5f*height, -0.5f*depth + borderWidth);
			vertices[vertIndex + 1] = new Vector3(0.5f*width, -0.5f*height, 0.5f*depth + borderWidth);
			vertices[vertIndex + 2] = new Vector3(0.5f*width, 0.5f*height, -0.5f*depth + borderWidth);
			vertices[vertIndex + 3] = new Vector3(0.5f*width, 0.5f*height, 0.5f*depth + borderWidth);
			
			UVs[UVindex] = faceUVs[5, 0];
			UVs[UVindex + 1] = faceUVs[5, 1];
			UVs[UVindex + 2] = faceUVs[5, 2];
			UVs[UVindex + 3] = faceUVs[5, 3];
			
			triIndices[triIndex + 0] = vertIndex;
			triIndices[triIndex + 1] = vertIndex + 3;
			triIndices[triIndex + 2] = vertIndex + 1;
			triIndices[triIndex + 3] = vertIndex;
			triIndices[triIndex + 4] = vertIndex + 2;
			triIndices[triIndex + 5] = vertIndex + 3;
		}
		
		//Right Face
		if(neighbourWalls[2] == false){
			vertIndex += 4;
			UVindex += 4;
			triIndex += 6;
			
			vertices[vertIndex] = new Vector3(-0.5f*width, -0.5f*height, -0.5f*depth + borderWidth);
			vertices[vertIndex + 1] = new Vector3(-0.5f*width, -0.5f*height, 0.5f*depth + borderWidth);
			vertices[vertIndex + 2] = new Vector3(-0.5f*width, 0.5f*height, -0.5f*depth + borderWidth);
			vertices[vertIndex + 3] = new Vector3(-0.5f*width, 0.5f*height, 0.5f*depth + borderWidth);
			
			UVs[UVindex] = faceUVs[4, 0];
			UVs[UVindex + 1] = faceUVs[4, 1];
			UVs[UVindex + 2] = faceUVs[4, 2];
			UVs[UVindex + 3] = faceUVs[4, 3];
			
			// The index order is reversed relative to the +x face, so this face points the other
			// way.
			triIndices[triIndex + 0] = vertIndex + 1;
			triIndices[triIndex + 1] = vertIndex + 3;
			triIndices[triIndex + 2] = vertIndex;
			triIndices[triIndex + 3] = vertIndex + 3;
			triIndices[triIndex + 4] = vertIndex + 2;
			triIndices[triIndex + 5] = vertIndex;
		}
		
		//Frontside Almost Top Face
		vertIndex += 4;
		// Edge strips are always built. A strip lies flat on the front plane when its neighbour is
		// a wall; otherwise its outer edge moves back by borderWidth to meet the side face.
		UVindex += 4;
		triIndex += 6;
		
		// Vertices 0 and 1 form the inner edge, at the front quad's top (y = 0.4).
		vertices[vertIndex] = new Vector3((-0.5f*width) + borderWidth, (0.5f*height) - borderWidth, -0.5f*depth);
		vertices[vertIndex + 1] = new Vector3((0.5f*width) - borderWidth, (0.5f*height) - borderWidth, -0.5f*depth);
		// The outer-edge vertices copy the inner-edge ones raised by borderWidth, so the two lines
		// above must run first.
		vertices[vertIndex + 2] = new Vector3(vertices[vertIndex].x, vertices[vertIndex].y + borderWidth, vertices[vertIndex].z);
		vertices[vertIndex + 3] = new Vector3(vertices[vertIndex + 1].x, vertices[vertIndex + 1].y + borderWidth, vertices[vertIndex].z);

		// With a wall above, both edges start on the front region's top corners, and the
		// adjustment below opens a band between them. With no wall, the outer edge also moves back
		// and region 6 is sampled instead.
		if(neighbourWalls[0] == true){
			UVs[UVindex] = faceUVs[0, 2];
			UVs[UVindex + 1] = faceUVs[0, 3];
			UVs[UVindex + 2] = faceUVs[0, 2];
			UVs[UVindex + 3] = faceUVs[0, 3];
		}
		else{
			vertices[vertIndex + 2] = new Vector3(vertices[vertIndex].x, vertices[vertIndex].y + borderWidth, vertices[vertIndex].z + borderWidth);
			vertices[vertIndex + 3] = new Vector3(vertices[vertIndex + 1].x, vertices[vertIndex + 1].y + borderWidth, vertices[vertIndex].z + borderWidth);
			UVs[UVindex] = faceUVs[6, 2];
			UVs[UVindex + 1] = faceUVs[6, 3];
			UVs[UVindex + 2] = faceUVs[6, 2];
			UVs[UVindex + 3] = faceUVs[6, 3];
		}

		// The inner edge drops by overlapDif to meet the front quad's top UV edge, and all four
		// vertices move inward in u to match the front's inset width. Example: with a top v of 1.0
		// and overlapDif 0.025, the inner edge gets 0.975 and the outer edge 1.0.
		UVs[UVindex].x += overlapDif;
		UVs[UVindex].y -= overlapDif;
		UVs[UVindex + 1].x -= overlapDif;
		UVs[UVindex + 1].y -= overlapDif;
		UVs[UVindex + 2].x += overlapDif;
		UVs[UVindex + 3].x -= overlapDif;
		
		triIndices[triIndex] = vertIndex;
		triIndices[triIndex + 1] = vertIndex + 3;
		triIndices[triIndex + 2] = vertIndex + 1;
		triIndices[triIndex + 3] = vertIndex;
		triIndices[triIndex + 4] = vertIndex + 2;
		triIndices[triIndex + 5] = vertIndex + 3;

		//Frontside Almost Bottom Face
		vertIndex += 4;
		UVindex += 4;
		triIndex += 6;
		
		// Vertices 0 and 1 are the outer edge at y = -0.5; vertices 2 and 3 are the inner edge at
		// y = -0.4.
		vertices[vertIndex] = new Vector3((-0.5f*width) + borderWidth, (-0.5f*height), -0.5f*depth);
		vertices[vertIndex + 1] = new Vector3((0.5f*width) - borderWidth, (-0.5f*height), -0.5f*depth);
		vertices[vertIndex + 2] = new Vector3((-0.5f*width) + borderWidth, (-0.5f*height) + borderWidth, -0.5f*depth);
		vertices[vertIndex + 3] = new Vector3((0.5f*width) - borderWidth, (-0.5f*height) + borderWidth, -0.5f*depth);
		
		// With a wall below, the strip samples the front region's bottom corners. Otherwise the
		// outer edge moves back and region 7 is used.
		if(neighbourWalls[1] == true){
			UVs[UVindex] = faceUVs[0, 0];
			UVs[UVindex + 1] = faceUVs[0, 1];
			UVs[UVindex + 2] = faceUVs[0, 0];
			UVs[UVindex + 3] = faceUVs[0, 1];
		}
		else{
			vertices[vertIndex] = new Vector3((-0.5f*width) + borderWidth, (-0.5f*height), -0.5f*depth + borderWidth);
			vertices[vertIndex + 1] = new Vector3((0.5f*width) - borderWidth, (-0.5f*height), -0.5f*depth + borderWidth);
			UVs[UVindex] = faceUVs[7, 0];
			UVs[UVindex + 1] = faceUVs[7, 1];
			UVs[UVindex + 2] = faceUVs[7, 0];
			UVs[UVindex + 3] = faceUVs[7, 1];
		}

		// The inner edge rises by overlapDif to meet the front quad's bottom UV edge, and all four
		// vertices move inward in u.
		UVs[UVindex + 2].x += overlapDif;
		UVs[UVindex + 2].y += overlapDif;
		UVs[UVindex + 3].x -= overlapDif;
		UVs[UVindex + 3].y += overlapDif;
		UVs[UVindex].x += overlapDif;
		UVs[UVindex + 1].x -= overlapDif;
		
		triIndices[triIndex] = vertIndex;
		triIndices[triIndex + 1] = vertIndex + 3;
		triIndices[triIndex + 2] = vertIndex + 1;
		triIndices[triIndex + 3] = vertIndex;
		triIndices[triIndex + 4] = vertIndex + 2;
		triIndices[triIndex + 5] = vertIndex + 3;

		//Frontside Almost Left Face
		vertIndex += 4;
		UVindex += 4;
		triIndex += 6;
		
		// Vertices 0 and 2 are the outer edge at x = -0.5; vertices 1 and 3 are the inner edge at
		// x = -0.4.
		vertices[vertIndex] = new Vector3(-0.5f*width, (-0.5f*height) + borderWidth, -0.5f*depth);
		vertices[vertIndex + 1] = new Vector3((-0.5f*width)+ borderWidth, (-0.5f*height) + borderWidth, -0.5f*depth);
		vertices[vertIndex + 2] = new Vector3(-0.5f*width, (0.5f*height) - borderWidth, -0.5f*depth);
		vertices[vertIndex + 3] = new Vector3((-0.5f*width) + borderWidth, (0.5f*height) - borderWidth, -0.5f*depth);
		
		if(neighbourWalls[2] == true){
			UVs[UVindex] = faceUVs[0, 0];
			UVs[UVindex + 1] = faceUVs[0, 0];
			UVs[UVindex + 2] = faceUVs[0, 2];
			UVs[UVindex + 3] = faceUVs[0, 2];
		}
		else{
			// Only the outer pair moves back, tilting the strip toward the -x side face.
			vertices[vertIndex].z += borderWidth;
			vertices[vertIndex + 2].z += borderWidth;
			UVs[UVindex] = faceUVs[8, 0];
			UVs[UVindex + 1] = faceUVs[8, 0];
			UVs[UVindex + 2] = faceUVs[8, 2];
			UVs[UVindex + 3] = faceUVs[8, 2];
		}

		// All four vertices move in v so the strip spans the front's height. Only the inner pair
		// moves in u, meeting the front quad's left UV edge.
		UVs[UVindex].y += overlapDif;
		UVs[UVindex + 2].y -= overlapDif;
		UVs[UVindex + 1].y += overlapDif;
		UVs[UVindex + 3].y -= overlapDif;
		
		UVs[UVindex + 1].x += overlapDif;
		UVs[UVindex + 3].x += overlapDif;
		
		triIndices[triIndex] = vertIndex;
		triIndices[triIndex + 1] = vertIndex + 2;
		triIndices[triIndex + 2] = vertIndex + 3;
		triIndices[triIndex + 3] = vertIndex;
		triIndices[triIndex + 4] = vertIndex + 3;
		triIndices[triIndex + 5] = vertIndex + 1;

		//Frontside Almost Right Face
		vertIndex += 4;
		UVindex += 4;
		triIndex += 6;
		
		// Vertices 0 and 2 are the inner edge at x = 0.4; vertices 1 and 3 are the outer edge at x
		// = 0.5.
		vertices[vertIndex] = new Vector3((0.5f*width) - borderWidth, (-0.5f*height) + borderWidth, -0.5f*depth);
		vertices[vertIndex + 1] = new Vector3(0.5f*width, (-0.5f*height) + borderWidth, -0.5f*depth);
		vertices[vertIndex + 2] = new Vector3((0.5f*width) - borderWidth, (0.5f*height) - borderWidth, -0.5f*depth);
		vertices[vertIndex + 3] = new Vector3(0.5f*width, (0.5f*height) - borderWidth, -0.5f*depth);
		
		if(neighbourWalls[3] == true){
			UVs[UVindex] = faceUVs[0, 1];
			UVs[UVindex + 1] = faceUVs[0, 1];
			UVs[UVindex + 2] = faceUVs[0, 3];
			UVs[UVindex + 3] = faceUVs[0, 3];
		}
		else{
			// Only the outer pair moves back, toward the +x side face.
			vertices[vertIndex + 1].z += borderWidth;
			vertices[vertIndex + 3].z += borderWidth;
			UVs[UVindex] = faceUVs[9, 1];
			UVs[UVindex + 1] = faceUVs[9, 1];
			UVs[UVindex + 2] = faceUVs[9, 3];
			UVs[UVindex + 3] = faceUVs[9, 3];
		}

		// The inner pair moves left in u and inward in v to meet the front quad; the outer pair
		// moves only in v.
		UVs[UVindex].x -= overlapDif;
		UVs[UVindex].y += overlapDif;
		UVs[UVindex + 2].x -= overlapDif;
		UVs[UVindex + 2].y -= overlapDif;
		
		UVs[UVindex + 1].y += overlapDif;
		UVs[UVindex + 3].y -= overlapDif;
		
		triIndices[triIndex] = vertIndex;
		triIndices[triIndex + 1] = vertIndex + 3;
		triIndices[triIndex + 2] = vertIndex + 1;
		triIndices[triIndex + 3] = vertIndex;
		triIndices[triIndex + 4] = vertIndex + 2;
		triIndices[triIndex + 5] = vertIndex + 3;

		//Frontside Top Left Face
		vertIndex += 4;
		UVindex += 4;
		triIndex += 6;
		
		// Vertex 0 is on the left edge below the corner, 1 and 2 are both at the inner corner
		// (-0.4, 0.4), 3 and 4 are both at the outer corner (-0.5, 0.5), and 5 is on the top edge.
		// The duplicates let triangle 0-3-1 (against the left strip) and triangle 4-5-2 (against
		// the top strip) carry different UVs.
		vertices[vertIndex] = new Vector3(-0.5f*width, (0.5f*height) - borderWidth, -0.5f*depth);
		vertices[vertIndex + 1] = new Vector3((-0.5f*width) + borderWidth, (0.5f*height) - borderWidth, -0.5f*depth);
		vertices[vertIndex + 2] = new Vector3((-0.5f*width) + borderWidth, (0.5f*height) - borderWidth, -0.5f*depth);
		vertices[vertIndex + 3] = new Vector3(-0.5f*width, (0.5f*height), -0.5f*depth);
		vertices[vertIndex + 4] = new Vector3(-0.5f*width, (0.5f*height), -0.5f*depth);
		vertices[vertIndex + 5] = new Vector3((-0.5f*width) + borderWidth, (0.5f*height), -0.5f*depth);
		
		// The corner stays flat only when the top, left and top-left diagonal cells are all walls.
		// The else-if chain covers every top/left combination, so the final else is reached only
		// when both of those are walls and neighbourWalls[4] is not.
		if(neighbourWalls[0] == true && neighbourWalls[4] == true && neighbourWalls[2] == true){
			UVs[UVindex] = faceUVs[0, 2];
			UVs[UVindex + 1] = faceUVs[0, 2];
			UVs[UVindex + 2] = faceUVs[0, 2];
			UVs[UVindex + 3] = faceUVs[0, 2];
			UVs[UVindex + 4] = faceUVs[0, 2];
			UVs[UVindex + 5] = faceUVs[0, 2];
		}
		else if(neighbourWalls[0] == false && neighbourWalls[2] == true){
			vertices[vertIndex+3].z += borderWidth;
			vertices[vertIndex+4].z += borderWidth;
			vertices[vertIndex+5].z += borderWidth;
			
			UVs[UVindex] = faceUVs[6, 2];
			UVs[UVindex + 1] = faceUVs[6, 2];
			UVs[UVindex + 2] = faceUVs[6, 2];
			UVs[UVindex + 3] = faceUVs[6, 2];
			UVs[UVindex + 4] = faceUVs[6, 2];
			UVs[UVindex + 5] = faceUVs[6, 2];
		}
		else if(neighbourWalls[0] == true && neighbourWalls[2] == false){
			vertices[vertIndex+3].z += borderWidth;
			vertices[vertIndex+4].z += borderWidth;
			vertices[vertIndex].z += borderWidth;
			UVs[UVindex] = faceUVs[8, 2];
			UVs[UVindex + 1] = faceUVs[8, 2];
			UVs[UVindex + 2] = faceUVs[8, 2];
			UVs[UVindex + 3] = faceUVs[8, 2];
			UVs[UVindex + 4] = faceUVs[8, 2];
			UVs[UVindex + 5] = faceUVs[8, 2];
		}
		else if(neighbourWalls[0] == false && neighbourWalls[2] == false){
			vertices[vertIndex+3].z += borderWidth;
			vertices[vertIndex+4].z += borderWidth;
			vertices[vertIndex].z += borderWidth;
			vertices[vertIndex+5].z += borderWidth;
			UVs[UVindex] = faceUVs[8, 2];
			UVs[UVindex + 1] = faceUVs[8, 2];
			UVs[UVindex + 2] = faceUVs[6, 2];
			UVs[UVindex + 3] = faceUVs[8, 2];
			UVs[UVindex + 4] = faceUVs[6, 2];
			UVs[UVindex + 5] = faceUVs[6, 2];
		}
		else{
			// Diagonal open only: just the outer corner point moves back. The left half uses
			// region 6 and the top half region 8.
			vertices[vertIndex+3].z += borderWidth;
			vertices[vertIndex+4].z += borderWidth;
			UVs[UVindex] = faceUVs[6, 2];
			UVs[UVindex + 1] = faceUVs[6, 2];
			UVs[UVindex + 2] = faceUVs[8, 2];
			UVs[UVindex + 3] = faceUVs[6, 2];
			UVs[UVindex + 4] = faceUVs[8, 2];
			UVs[UVindex + 5] = faceUVs[8, 2];
		}

		
		
		// Only vertices that meet a strip or the front quad shift, matching those pieces' UV
		// insets; the outer corner (3, 4) keeps its UV. In the flat case all six start on one UV,
		// and this spreads them apart.
		UVs[UVindex].y -= overlapDif;
		UVs[UVindex + 1].x += overlapDif;
		UVs[UVindex + 1].y -= overlapDif;
		UVs[UVindex + 2].x += overlapDif;
		UVs[UVindex + 2].y -= overlapDif;
		UVs[UVindex + 5].x += overlapDif;
		
		// Triangles 0-3-1 and 4-5-2 split the square along the diagonal from the outer corner to
		// the inner corner.
		triIndices[triIndex] = vertIndex;
		triIndices[triIndex + 1] = vertIndex + 3;
		triIndices[triIndex + 2] = vertIndex + 1;
		triIndices[triIndex + 3] = vertIndex + 4;
		triIndices[triIndex + 4] = vertIndex + 5;
		triIndices[triIndex + 5] = vertIndex + 2;

		//Frontside Top Right Face
		vertIndex += 6;
		// Corner pieces use six vertices each, so the vertex and UV positions advance by 6 while
		// triIndex still moves 6 for two triangles.
		UVindex += 6;
		triIndex += 6;
		
		// Vertices 0 and 1 are the inner corner (0.4, 0.4), 2 is on the right edge, 3 is on the
		// top edge, and 4 and 5 are the outer corner. Triangle 0-3-4 is the top half and 1-5-2 the
		// right half.
		vertices[vertIndex] = new Vector3((0.5f*width) - borderWidth, (0.5f*height) - borderWidth, -0.5f*depth);
		vertices[vertIndex + 1] = new Vector3((0.5f*width) - borderWidth, (0.5f*height) - borderWidth, -0.5f*depth);
		vertices[vertIndex + 2] = new Vector3(0.5f*width, (0.5f*height) - borderWidth, -0.5f*depth);
		vertices[vertIndex + 3] = new Vector3((0.5f*width) - borderWidth, (0.5f*height), -0.5f*depth);
		vertices[vertIndex + 4] = new Vector3(0.5f*width, (0.5f*height), -0.5f*depth);
		vertices[vertIndex + 5] = new Vector3(0.5f*width, (0.5f*height), -0.5f*depth);
		
		// The corner stays flat only when the top, right and top-right diagonal cells are all
		// walls.
		if(neighbourWalls[0] == true && neighbourWalls[5] == true && neighbourWalls[3] == true){
			UVs[UVindex] = faceUVs[0, 3];
			UVs[UVindex + 1] = faceUVs[0, 3];
			UVs[UVindex + 2] = faceUVs[0, 3];
			UVs[UVindex + 3] = faceUVs[0, 3];
			UVs[UVindex + 4] = faceUVs[0, 3];
			UVs[UVindex + 5] = faceUVs[0, 3];
		}
		else if(neighbourWalls[0] == false && neighbourWalls[3] == true){
			vertices[vertIndex+3].z += borderWidth;
			vertices[vertIndex+4].z += borderWidth;
			vertices[vertIndex+5].z += borderWidth;
			
			UVs[UVindex] = faceUVs[6, 3];
			UVs[UVindex + 1] = faceUVs[6, 3];
			UVs[UVindex + 2] = faceUVs[6, 3];
			UVs[UVindex + 3] = faceUVs[6, 3];
			UVs[UVindex + 4] = faceUVs[6, 3];
			UVs[UVindex + 5] = faceUVs[6, 3];
		}
		else if(neighbourWalls[0] == true && neighbourWalls[3] == false){
			vertices[vertIndex+2].z += borderWidth;
			vertices[vertIndex+4].z += borderWidth;
			vertices[vertIndex+5].z += borderWidth;
			UVs[UVindex] = faceUVs[9, 3];
			UVs[UVindex + 1] = faceUVs[9, 3];
			UVs[UVindex + 2] = faceUVs[9, 3];
			UVs[UVindex + 3] = faceUVs[9, 3];
			UVs[UVindex + 4] = faceUVs[9, 3];
			UVs[UVindex + 5] = faceUVs[9, 3];
		}
		else if(neighbourWalls[0] == false && neighbourWalls[3] == false){
			vertices[vertIndex+2].z += borderWidth;
			vertices[vertIndex+3].z += borderWidth;
			vertices[vertIndex+4].z += borderWidth;
			vertices[vertIndex+5].z += borderWidth;
			UVs[UVindex] = faceUVs[6, 3];
			UVs[UVindex + 1] = faceUVs[9, 3];
			UVs[UVindex + 2] = faceUVs[9, 3];
			UVs[UVindex + 3] = faceUVs[6, 3];
			UVs[UVindex + 4] = faceUVs[6, 3];
			UVs[UVindex + 5] = faceUVs[9, 3];
			
		}
		else{
			// Diagonal open only: the outer corner moves back, and the halves swap regions, with
			// the top half on 9 and the right half on 6.
			vertices[vertIndex+4].z += borderWidth;
			vertices[vertIndex+5].z += borderWidth;
			UVs[UVindex] = faceUVs[9, 3];
			UVs[UVindex + 1] = faceUVs[6, 3];
			UVs[UVindex + 2] = faceUVs[6, 3];
			UVs[UVindex + 3] = faceUVs[9, 3];
			UVs[UVindex + 4] = faceUVs[9, 3];
			UVs[UVindex + 5] = faceUVs[6, 3];
		}
		
		// The inner corner moves left and down, the right-edge vertex down, and the top-edge
		// vertex left, matching the neighbouring strips' insets.
		UVs[UVindex].y -= overlapDif;
		UVs[UVindex].x -= overlapDif;
		UVs[UVindex + 1].y -= overlapDif;
		UVs[UVindex + 1].x -= overlapDif;
		UVs[UVindex + 2].y -= overlapDif;
		UVs[UVindex + 3].x -= overlapDif;
		
		triIndices[triIndex] = vertIndex;
		triIndices[triIndex + 1] = vertIndex + 3;
		triIndices[triIndex + 2] = vertIndex + 4;
		triIndices[triIndex + 3] = vertIndex + 1;
		triIndices[triIndex + 4] = vertIndex + 5;
		triIndices[triIndex + 5] = vertIndex + 2;
		
		//Frontside Down Left Face
		vertIndex += 6;
		UVindex += 6;
		triIndex += 6;
		
		// Vertices 0 and 1 are the outer corner (-0.5, -0.5), 2 is on the bottom edge, 3 is on the
		// left edge, and 4 and 5 are the inner corner. Triangle 1-5-2 is the bottom half and 0-3-4
		// the left half.
		vertices[vertIndex] = new Vector3(-0.5f*width, -0.5f*height, -0.5f*depth);
		vertices[vertIndex + 1] = new Vector3(-0.5f*width, -0.5f*height, -0.5f*depth);
		vertices[vertIndex + 2] = new Vector3((-0.5f*width) + borderWidth, -0.5f*height, -0.5f*depth);
		vertices[vertIndex + 3] = new Vector3(-0.5f*width, (-0.5f*height) + borderWidth, -0.5f*depth);
		vertices[vertIndex + 4] = new Vector3((-0.5f*width)+ borderWidth, (-0.5f*height) + borderWidth, -0.5f*depth);
		vertices[vertIndex + 5] = new Vector3((-0.5f*width) + borderWidth, (-0.5f*height) + borderWidth, -0.5f*depth);
		
		// The corner stays flat only when the bottom, left and bottom-left diagonal cells are all
		// walls.
		if(neighbourWalls[1] == true && neighbourWalls[6] == true && neighbourWalls[2] == true){
			UVs[UVindex] = faceUVs[0, 0];
			UVs[UVindex + 1] = faceUVs[0, 0];
			UVs[UVindex + 2] = faceUVs[0, 0];
			UVs[UVindex + 3] = faceUVs[0, 0];
			UVs[UVindex + 4] = faceUVs[0, 0];
			UVs[UVindex + 5] = faceUVs[0, 0];
		}
		else if(neighbourWalls[1] == false && neighbourWalls[2] == true){
			vertices[vertIndex].z += borderWidth;
			vertices[vertIndex+1].z += borderWidth;
			vertices[vertIndex+2].z += borderWidth;
			
			UVs[UVindex] = faceUVs[7, 0];
			UVs[UVindex + 1] = faceUVs[7, 0];
			UVs[UVindex + 2] = faceUVs[7, 0];
			UVs[UVindex + 3] = faceUVs[7, 0];
			UVs[UVindex + 4] = faceUVs[7, 0];
			UVs[UVindex + 5] = faceUVs[7, 0];
		}
		else if(neighbourWalls[1] == true && neighbourWalls[2] == false){
			vertices[vertIndex].z += borderWidth;
			vertices[vertIndex+1].z += borderWidth;
			vertices[vertIndex+3].z += borderWidth;
			UVs[UVindex] = faceUVs[8, 0];
			UVs[UVindex + 1] = faceUVs[8, 0];
			UVs[UVindex + 2] = faceUVs[8, 0];
			UVs[UVindex + 3] = faceUVs[8, 0];
			UVs[UVindex + 4] = faceUVs[8, 0];
			UVs[UVindex + 5] = faceUVs[8, 0];
		}
		else if(neighbourWalls[1] == false && neighbourWalls[2] == false){
			vertices[vertIndex].z += borderWidth;
			vertices[vertIndex+1].z += borderWidth;
			vertices[vertIndex+2].z += borderWidth;
			vertices[vertIndex+3].z += borderWidth;
			UVs[UVindex] = faceUVs[8, 0];
			UVs[UVindex + 1] = faceUVs[7, 0];
			UVs[UVindex + 2] = faceUVs[7, 0];
			UVs[UVindex + 3] = faceUVs[8, 0];
			UVs[UVindex + 4] = faceUVs[8, 0];
			UVs[UVindex + 5] = faceUVs[7, 0];
			
		}
		else{
			// Diagonal open only: the outer corner moves back, with the left half on region 7 and
			// the bottom half on region 8.
			vertices[vertIndex].z += borderWidth;
			vertices[vertIndex+1].z += borderWidth;
			UVs[UVindex] = faceUVs[7, 0];
			UVs[UVindex + 1] = faceUVs[8, 0];
			UVs[UVindex + 2] = faceUVs[8, 0];
			UVs[UVindex + 3] = faceUVs[7, 0];
			UVs[UVindex + 4] = faceUVs[7, 0];
			UVs[UVindex + 5] = faceUVs[8, 0];
		}
		
		// The bottom-edge vertex moves right, the left-edge vertex up, and both inner-corner
		// copies right and up. The outer corner keeps its UV.
		UVs[UVindex + 2].x += overlapDif;
		UVs[UVindex + 3].y += overlapDif;
		UVs[UVindex + 4].x += overlapDif;
		UVs[UVindex + 4].y += overlapDif;
		UVs[UVindex + 5].x += overlapDif;
		UVs[UVindex + 5].y += overlapDif;
		
		triIndices[triIndex] = vertIndex + 1;
		triIndices[triIndex + 1] = vertIndex + 5;
		triIndices[triIndex + 2] = vertIndex + 2;
		triIndices[triIndex + 3] = vertIndex;
		triIndices[triIndex + 4] = vertIndex + 3;
		triIndices[triIndex + 5] = vertIndex + 4;
		
		//Frontside Down Right Face
		vertIndex += 6;
		UVindex += 6;
		triIndex += 6;
		
		// Vertex 0 is on the bottom edge, 1 and 2 are the outer corner (0.5, -0.5), 3 and 4 are
		// the inner corner, and 5 is on the right edge. Triangle 0-3-1 is the bottom half and
		// 4-5-2 the right half.
		vertices[vertIndex] = new Vector3((0.5f*width) - borderWidth, (-0.5f*height), -0.5f*depth);
		vertices[vertIndex + 1] = new Vector3(0.5f*width, (-0.5f*height), -0.5f*depth);
		vertices[vertIndex + 2] = new Vector3(0.5f*width, (-0.5f*height), -0.5f*depth);
		vertices[vertIndex + 3] = new Vector3((0.5f*width) - borderWidth, (-0.5f*height) + borderWidth, -0.5f*depth);
		vertices[vertIndex + 4] = new Vector3((0.5f*width) - borderWidth, (-0.5f*height) + borderWidth, -0.5f*depth);
		vertices[vertIndex + 5] = new Vector3(0.5f*width, (-0.5f*height) + borderWidth, -0.5f*depth);
		
		// The corner stays flat only when the bottom, right and bottom-right diagonal cells are
		// all walls.
		if(neighbourWalls[1] == true && neighbourWalls[7] == true && neighbourWalls[3] == true){
			UVs[UVindex] = faceUVs[0, 1];
			UVs[UVindex + 1] = faceUVs[0, 1];
			UVs[UVindex + 2] = faceUVs[0, 1];
			UVs[UVindex + 3] = faceUVs[0, 1];
			UVs[UVindex + 4] = faceUVs[0, 1];
			UVs[UVindex + 5] = faceUVs[0, 1];
		}
		else if(neighbourWalls[1] == false && neighbourWalls[3] == true){
			vertices[vertIndex].z += borderWidth;
			vertices[vertIndex+1].z += borderWidth;
			vertices[vertIndex+2].z += borderWidth;
			
			UVs[UVindex] = faceUVs[7, 1];
			UVs[UVindex + 1] = faceUVs[7, 1];
			UVs[UVindex + 2] = faceUVs[7, 1];
			UVs[UVindex + 3] = faceUVs[7, 1];
			UVs[UVindex + 4] = faceUVs[7, 1];
			UVs[UVindex + 5] = faceUVs[7, 1];
		}
		else if(neighbourWalls[1] == true && neighbourWalls[3] == false){
			vertices[vertIndex+1].z += borderWidth;
			vertices[vertIndex+2].z += borderWidth;
			vertices[vertIndex+5].z += borderWidth;
			UVs[UVindex] = faceUVs[9, 1];
			UVs[UVindex + 1] = faceUVs[9, 1];
			UVs[UVindex + 2] = faceUVs[9, 1];
			UVs[UVindex + 3] = faceUVs[9, 1];
			UVs[UVindex + 4] = faceUVs[9, 1];
			UVs[UVindex + 5] = faceUVs[9, 1];
		}
		else if(neighbourWalls[1] == false && neighbourWalls[3] == false){
			vertices[vertIndex].z += borderWidth;
			vertices[vertIndex+5].z += borderWidth;
			vertices[vertIndex+1].z += borderWidth;
			vertices[vertIndex+2].z += borderWidth;
			UVs[UVindex] = faceUVs[7, 1];
			UVs[UVindex + 1] = faceUVs[7, 1];
			UVs[UVindex + 2] = faceUVs[9, 1];
			UVs[UVindex + 3] = faceUVs[7, 1];
			UVs[UVindex + 4] = faceUVs[9, 1];
			UVs[UVindex + 5] = faceUVs[9, 1];
		}
		else{
			// Diagonal open only: the outer corner moves back, with the bottom half on region 9
			// and the right half on region 7.
			vertices[vertIndex+1].z += borderWidth;
			vertices[vertIndex+2].z += borderWidth;
			UVs[UVindex] = faceUVs[9, 1];
			UVs[UVindex + 1] = faceUVs[9, 1];
			UVs[UVindex + 2] = faceUVs[7, 1];
			UVs[UVindex + 3] = faceUVs[9, 1];
			UVs[UVindex + 4] = faceUVs[7, 1];
			UVs[UVindex + 5] = faceUVs[7, 1];
		}
		
		// These lines index with vertIndex rather than UVindex. The two are always equal, so they
		// touch this corner's UVs: the bottom-edge vertex moves left, the right-edge vertex up,
		// and the inner corner left and up.
		UVs[vertIndex].x -= overlapDif;
		UVs[vertIndex + 5].y += overlapDif;
		UVs[vertIndex + 3].x -= overlapDif;
		UVs[vertIndex + 3].y += overlapDif;
		UVs[vertIndex + 4].x -= overlapDif;
		UVs[vertIndex + 4].y += overlapDif;
		
		triIndices[triIndex] = vertIndex;
		triIndices[triIndex + 1] = vertIndex + 3;
		triIndices[triIndex + 2] = vertIndex + 1;
		triIndices[triIndex + 3] = vertIndex + 4;
		triIndices[triIndex + 4] = vertIndex + 5;
		triIndices[triIndex + 5] = vertIndex + 2;

		// Both components must already be on this GameObject; if the MeshRenderer is missing, the
		// material assignment below throws.
		meshFilter = (MeshFilter) GetComponent(typeof(MeshFilter));
		meshRenderer = (MeshRenderer) GetComponent(typeof(MeshRenderer));
		meshRenderer.renderer.material = BackgroundMaterialManager.material;
		
		// A new Mesh is created on every call.
		mesh = new Mesh();
		// Vertices are set before triangles because Unity checks triangle indices against the
		// current vertex count when triangles are assigned.
		mesh.vertices = vertices;
		mesh.uv = UVs;
		mesh.triangles = triIndices;
		
		// The mesh only appears once it is handed to the MeshFilter.
		meshFilter.mesh = mesh;
	}
}
