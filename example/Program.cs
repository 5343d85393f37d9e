// Does the engine's part: adds FakeShadow to a cube above the ground, calls Start, then Update each
// frame as the cube moves, under a Directional and a Point light, and prints the shadow.
using System;
using UnityEngine;

foreach (lightTypes type in new[] { lightTypes.Directional, lightTypes.Point })
{
	GameObject cube = new GameObject ();
	cube.name = type + "Cube";
	cube.transform.position = new Vector3 (0, 1, 0);
	Vector3[] corners = new Vector3[8];
	for(int i = 0; i < corners.Length; i++)
		corners[i] = new Vector3 ((i & 1) - 0.5f, i >> 1 & 1, (i >> 2) - 0.5f);
	((MeshFilter)cube.AddComponent (typeof(MeshFilter))).mesh.vertices = corners;
	FakeShadow fake = (FakeShadow)cube.AddComponent (typeof(FakeShadow));
	fake.lightType = type;
	fake.lightPos = new Vector3 (1, 4, 0);
	fake.groundPos = 0.5f;
	fake.Start ();
	Time.deltaTime = 0.05f;
	for(int frame = 0; frame < 6; frame++)
	{
		fake.Update ();
		Mesh shadow = ((MeshFilter)GameObject.Find (cube.name + "_shadow").GetComponent (typeof(MeshFilter))).mesh;
		Console.WriteLine (type + " " + frame + " at " + cube.transform.position + ": " + string.Join (" ", shadow.vertices) + " | " + string.Join (",", shadow.triangles));
		cube.transform.position += new Vector3 (0.5f, 0, 0);
	}
}
