using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentTests
{
	[Fact]
	public void J33_pause_stops_a_script_and_play_starts_it_again()
	{
		Play.Fresh();
		GameObject fire = new GameObject("fire");
		fire.AddComponent<Renderer>();
		fire.AddComponent<blazing_s>();
		Play.Frames(10);
		float moved = fire.renderer.material.mainTextureOffset.x;
		Assert.True(moved > 0);
		fire.SendMessage("pause");
		Play.Frames(10);
		Assert.Equal(moved, fire.renderer.material.mainTextureOffset.x);
		fire.SendMessage("play");
		Play.Frames(10);
		Assert.True(fire.renderer.material.mainTextureOffset.x > moved);
	}

	[Fact]
	public void J34_triangles_builds_meshes_of_three_vertices_a_triangle_and_reuses_them()
	{
		Triangles.Cleanup();
		Mesh[] meshes = Triangles.GetMeshes(250, 200);
		Assert.Equal(3, meshes.Length);
		Assert.Equal(21666 * 3, meshes[0].vertices.Length);
		Assert.Equal((50000 - 2 * 21666) * 3, meshes[2].triangles.Length);
		Assert.Same(meshes, Triangles.GetMeshes(200, 250));
		Assert.NotSame(meshes, Triangles.GetMeshes(10, 10));
		Mesh[] small = Triangles.meshes;
		Triangles.Cleanup();
		Assert.Null(Triangles.meshes);
		Assert.True(small.All(m => m == null));
	}
}
