/*
 * Turns the object's mesh inside out on Awake: every normal is negated, every triangle's winding
 * is reversed in each submesh, and the result becomes the MeshCollider's mesh. A MeshCollider must
 * be present whenever a MeshFilter is.
 */
using com.zalrotor.airong.utils;
using UnityEngine;

namespace com.zalrotor.zenmeria.components.balls.ballsjumping {
	public class ReverseNormals: MonoBehaviour {

		void Awake() {
			MeshFilter filter = GetComponent(typeof(MeshFilter)) as MeshFilter;
			if (filter != null) {
				Mesh mesh = filter.mesh;
				Vector3[] normals = mesh.normals;
				for (int i = 0; i < normals.Length; i++)
					normals[i] = -normals[i];
				mesh.normals = normals;
				for (int m = 0; m < mesh.subMeshCount; m++) {
					int[] triangles = mesh.GetTriangles(m);
					for (int i = 0; i < triangles.Length; i += 3) {
						int tmptri = triangles[i];
						// Triangle (a, b, c) becomes (b, a, c).
						triangles[i] = triangles[i + 1];
						triangles[i + 1] = tmptri;
					}
					mesh.SetTriangles(triangles, m);
				}
				GetComponent<MeshCollider>().sharedMesh = filter.mesh;
			} else {
				Utils.Log ("Reverse Normals: Null Mesh");
			}
		}

		void Start() {

		}

	}
}
