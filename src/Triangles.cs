/*
 * Builds a static set of meshes with one triangle per cell of a totalWidth by totalHeight grid,
 * and caches it. The triangles are split across as many meshes as the per-mesh vertex limit needs.
 * GetMeshes either reuses the cache or calls Cleanup and rebuilds it through GetMesh. The cache
 * and its sizes are static, so every caller shares them.
 */
using System;
using UnityEngine;

[Serializable]
public class Triangles : MonoBehaviour {
	
	//Creation variables
	[NonSerialized]
	public static Mesh[] meshes;
	
	//Information
	[NonSerialized]
	public static int currentTris;
	[NonSerialized]
	public static int currentWidth;
	
	/// <summary>
	/// This returns false while any slot is null, and that makes GetMeshes rebuild.
	/// </summary>
	public static bool HasMeshes() {
		return meshes != null && Array.TrueForAll(meshes, x => null != x);
	}
	
	public static void Cleanup() {
		if(meshes != null) {
			for(int i = 0; i < meshes.Length; i++) {
				if(null != meshes[i]) {
					DestroyImmediate(meshes[i]);
					meshes[i] = null;
				}
			}
			meshes = null;
		}
	}
	
	public static Mesh[] GetMeshes(int totalWidth, int totalHeight) {
		// Cached meshes are reused only for the same width and height, as their second UV set
		// holds the grid position.
		if(HasMeshes() && currentTris == (totalWidth * totalHeight) && currentWidth == totalWidth) {
			return meshes;
		}
		Cleanup();
		// Each triangle has its own three vertices, so 21666 triangles (integer division) keep a
		// mesh at 64998 vertices. Example: a 200 by 200 grid gives 40000 triangles and
		// CeilToInt(40000 / 21666) = 2 meshes, holding 21666 and 18334 triangles.
		int maxTrisPerMesh = (65000 / 3);
		int totalTris = totalWidth * totalHeight;
		
		currentTris = totalTris;
		currentWidth = totalWidth;
		int totalMeshes = Mathf.CeilToInt((float)totalTris / maxTrisPerMesh);
		meshes = new Mesh[totalMeshes];
		for(int n = 0, mesh = 0; n < totalTris; n += maxTrisPerMesh, mesh++) {
			int triCount = Mathf.FloorToInt(Mathf.Clamp(totalTris - n, 0, maxTrisPerMesh));
			meshes[mesh] = GetMesh(triCount, n, totalWidth, totalHeight);
			
		}
		
		return meshes;
	}
	
	public static Mesh GetMesh(int triCount, int triOffset, int totalWidth, int totalHeight) {
		var m = new Mesh();
		m.hideFlags = HideFlags.DontSave;
		
		var verts = new Vector3[triCount * 3];
		var uv = new Vector2[triCount * 3];
		var uv2 = new Vector2[triCount * 3];
		var tris = new int[triCount * 3];
		
		for(int n = 0; n < triCount; n++) {
			var i = n * 3;
			int index = triOffset + n;
			
			// index / totalWidth is integer division, so Floor changes nothing, and u and w fall
			// in [0, 1). Example: index 5 in a 4 by 2 grid gives u = 0.25, w = 0.5 and origin
			// (-0.5, 0, 1).
			var u = Mathf.Floor(index % totalWidth) / totalWidth;
			var w = Mathf.Floor(index / totalWidth) / totalHeight;
			
			var origin = new Vector3((u*2) - 1, (w*2) - 1, 1.0f);
			// All three vertices share one position, so the triangle has zero area as built. Only
			// the first UV set tells its corners apart.
			verts[i + 0] = origin;
			verts[i + 1] = origin;
			verts[i + 2] = origin;
			
			uv[i + 0] = new Vector2(0.0f, 0.0f);
			uv[i + 1] = new Vector2(1.0f, 0.0f);
			uv[i + 2] = new Vector2(0.0f, 1.0f);
			
			uv2[i + 0] = new Vector2(u, w);
			uv2[i + 1] = new Vector2(u, w);
			uv2[i + 2] = new Vector2(u, w);
			
			tris[i + 0] = i + 0;
			tris[i + 1] = i + 1;
			tris[i + 2] = i + 2;
		}
		
		m.vertices = verts;
		m.triangles = tris;
		
		m.uv = uv;
		m.uv2 = uv2;
		
		return m;
	}
	
}
