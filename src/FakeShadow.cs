/*
 * Casts a flat shadow mesh for this object's mesh onto a horizontal ground plane at height
 * groundPos. Start caches the mesh vertices and creates a separate shadow object that has its own
 * mesh. Every updateInterval seconds, Update projects each vertex away from the light onto the
 * ground. findHull then takes the convex hull of those points in x and z and fans it into
 * triangles. Start must run first, because it fills the arrays and meshes that the others use.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public enum lightTypes{
	Directional,
	Point
}

[System.Serializable]
public class FakeShadow : MonoBehaviour
{
	public lightTypes lightType = lightTypes.Directional;
	public Vector3 lightPos;
	private Vector3 sourcePos;
	public float groundPos;
	public float updateInterval = 0.1f;
	Transform target;
	Vector3[] vertices;
	Vector2[] newvertices;
	Vector2[] filteredvertices;
	Vector3[] points;
	Vector3[] shadowvertices;
	Mesh mesh;
	Mesh shadowmesh;
	int[] shadowtriangles;
	Vector2[] shadowuvs;
	
	private float timeleft;
	
	public virtual void  Start (){
		// A point light uses lightPos as a fixed world position. A directional light instead
		// offsets lightPos from the object's position on every refresh.
		if(lightType == lightTypes.Point)
			sourcePos = lightPos;
		target = transform;
		mesh = ((MeshFilter)target.GetComponent(typeof(MeshFilter))).mesh;
		vertices = mesh.vertices;
		newvertices = new Vector2[vertices.Length];
		points = new Vector3[vertices.Length];
		GameObject shadowObject = new GameObject ();
		shadowObject.name = transform.name + "_shadow";
		shadowObject.AddComponent (typeof(MeshFilter));
		shadowObject.AddComponent (typeof(MeshRenderer));
		shadowObject.renderer.material = Resources.Load("ShadowMat") as Material;
		shadowmesh = ((MeshFilter)shadowObject.GetComponent(typeof(MeshFilter))).mesh;
	}
	
	public virtual void  Update ()
	{
		timeleft -= Time.deltaTime;
		// timeleft starts at zero, so the first frame already projects.
		if(!(timeleft > 0))
			{
			Vector3 pos = new Vector3();
			Vector3 dif = new Vector3();
			Vector3 mult = new Vector3();
			
			if(lightType == lightTypes.Directional)
				sourcePos = target.position + lightPos;
			for (int i = 0; i < vertices.Length; i++) {
				
				pos = target.TransformPoint(vertices[i]);
				
				dif = pos - sourcePos;
				
				float ydif = sourcePos.y - pos.y;
				float yh = pos.y - groundPos;
				// The factor is (sourcePos.y - groundPos) / ydif, so mult lands on the ground.
				dif *= (ydif + yh) / ydif;
				
				mult = sourcePos + dif;
				
				newvertices[i] = new Vector2 (mult.x, mult.z);
				
				points[i] = new Vector3 (mult.x, groundPos, mult.z);
			}
				
				findHull ();
				
				timeleft = updateInterval;
			}
	}
	
	public virtual void findHull () {
		int n = points.Length;
		// The monotone chain needs points ordered by x, then by z.
		System.Array.Sort (points, new XZComparer());
		
		//allocate upper and lower hulls
		Vector3[] hull = new Vector3[2*n];
		int k = 0;
		
		//lower hull
		int i = 0;
		Vector3 p;
		while(i < n)
		{
			p = points[i];
			// This drops hull points that make clockwise or collinear turns, so only
			// counterclockwise corners remain.
			while(k >= 2 && xcross(hull[k-2], hull[k-1], p) <= 0)
				k--;
			
			hull[k] = p;
			k++;
			i++;
		}
		
		// The lower chain's last point starts the upper chain, so it is overwritten. q stops upper
		// pops from reaching into the lower hull.
		k--;
		int q = k;
		
		//upper hull
		i = n-1;
		while(i >= 0)
		{
			p = points[i];
			while(k - q >= 2 && xcross(hull[k-2], hull[k-1], p) <= 0)
				k--;
			
			hull[k] = p;
			k++;
			i--;
		}
		
		// The upper chain ends on the first point again, so that point is dropped.
		k--;
		
		shadowvertices = new Vector3[k];
		shadowtriangles = new int[k * 3];
		for(i = 0; i < k; i++)
			shadowvertices[i] = hull[i];
		
		k=0;
		// The triangles fan out from vertex 0, with indices wrapped. Four hull points give
		// (0,1,2), (0,2,3), (0,3,0) and (0,0,1), and the last two have zero area.
		for(i = 0; i < shadowtriangles.Length; i+=3)
		{
			shadowtriangles[i] = 0;
			shadowtriangles[i+1] = (int)Mathf.Repeat(k+1, shadowvertices.Length);
			shadowtriangles[i+2] = (int)Mathf.Repeat(k+2, shadowvertices.Length);
			k++;
		}
		
		// Clear first, or new vertices fewer than the old triangles point at are refused
		shadowmesh.Clear ();
		shadowmesh.vertices = shadowvertices;
		shadowmesh.triangles = shadowtriangles;
		
	}
	
	public virtual float xcross (Vector3 O, Vector3 A, Vector3 B) {
		// This is the z-component-free 2D cross product in the xz plane, and it is positive when O
		// to A to B turns counterclockwise.
		return (A.x - O.x) * (B.z - O.z) - (A.z - O.z) * (B.x - O.x);
	}
	
	public virtual float ccross (Vector3 p1, Vector3 p2)
	{
		return p1.x * p2.z - p1.z * p2.x;
	}
	
	public virtual Vector3 ssub (Vector3 p1, Vector3 p2)
	{
		return new Vector3 (p1.x - p2.x, p1.z - p2.z);
	}
}

[System.Serializable]
public class XZComparer : System.Collections.IComparer {
	public virtual int Compare (object x, object y)
	{
		Vector3 a = (Vector3)x;
		Vector3 b = (Vector3)y;
		return (a.x != b.x ? a.x.CompareTo(b.x) : a.z.CompareTo(b.z));
	}
}
