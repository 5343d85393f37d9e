using UnityEngine;
using Xunit;

public class FakeShadowTests
{
	// A square, z falling at each x, a point on its x = 1 edge and one below it
	static Vector3[] vertices = { new Vector3 (-1, 1, 1), new Vector3 (-1, 1, -1), new Vector3 (1, 1, 1), new Vector3 (1, 1, 0), new Vector3 (1, 1, -1), new Vector3 (0, 0, 0) };

	// At height 2 over the ground at 1: a light at height 5 doubles the square
	static FakeShadow Cast (string name, lightTypes type, Vector3 light)
	{
		GameObject obj = new GameObject ();
		obj.name = name;
		obj.transform.position = new Vector3 (0, 2, 0);
		((MeshFilter)obj.AddComponent (typeof(MeshFilter))).mesh.vertices = vertices;
		FakeShadow fake = (FakeShadow)obj.AddComponent (typeof(FakeShadow));
		fake.lightType = type;
		fake.lightPos = light;
		fake.groundPos = 1;
		fake.Start ();
		// Time.deltaTime is static, so it is set here before Update rather than left from an
		// earlier test.
		Time.deltaTime = 0.1f;
		fake.Update ();
		return fake;
	}

	static Mesh Shadow (string name) => ((MeshFilter)GameObject.Find (name + "_shadow").GetComponent (typeof(MeshFilter))).mesh;

	static Vector3[] Square (float x0, float z0, float x1, float z1) =>
		new[] { new Vector3 (x0, 1, z0), new Vector3 (x1, 1, z0), new Vector3 (x1, 1, z1), new Vector3 (x0, 1, z1) };

	[Fact]
	public void DirectionalShadowIsTheHullOnTheGround ()
	{
		Cast ("directional", lightTypes.Directional, new Vector3 (0, 3, 0));
		Assert.Equal ("ShadowMat", GameObject.Find ("directional_shadow").renderer.material.name);
		Assert.Equal (Square (-2, -2, 2, 2), Shadow ("directional").vertices);
		Assert.Equal (new[] { 0, 1, 2, 0, 2, 3, 0, 3, 0, 0, 0, 1 }, Shadow ("directional").triangles);
	}

	[Fact]
	public void PointLightStaysAsTheObjectMoves ()
	{
		// The hull drops from five points to four
		FakeShadow point = Cast ("point", lightTypes.Point, new Vector3 (6, 5, 0));
		point.transform.position = new Vector3 (5, 3, 0);
		point.Update ();
		Assert.Equal (Square (-2, -4, 6, 4), Shadow ("point").vertices);
	}

	[Fact]
	public void DirectionalShadowFollowsTheObjectOnceUpdateIntervalPasses ()
	{
		FakeShadow fake = Cast ("waiting", lightTypes.Directional, new Vector3 (0, 3, 0));
		fake.transform.position = new Vector3 (1, 2, 0);
		Time.deltaTime = 0.05f;
		// After the 1-unit move in x, this Update still leaves the shadow at -2..2, and the next
		// one shifts it to -1..3.
		fake.Update ();
		Assert.Equal (Square (-2, -2, 2, 2), Shadow ("waiting").vertices);
		fake.Update ();
		Assert.Equal (Square (-1, -2, 3, 2), Shadow ("waiting").vertices);
	}

	[Fact]
	public void Helpers ()
	{
		FakeShadow fake = new FakeShadow ();
		// With b-a = (2,1) and c-a = (1,3) in x and z, 2*3 - 1*1 = 5.
		Assert.Equal (5f, fake.xcross (new Vector3 (1, 9, 1), new Vector3 (3, 0, 2), new Vector3 (2, 0, 4)));
		// Only x and z count: 2*5 - 3*4 = -2.
		Assert.Equal (-2f, fake.ccross (new Vector3 (2, 9, 3), new Vector3 (4, 9, 5)));
		// The x (5-1) and z (3-1) differences land in x and y, and z is 0.
		Assert.Equal (new Vector3 (4, 2, 0), fake.ssub (new Vector3 (5, 7, 3), new Vector3 (1, 2, 1)));
	}
}
