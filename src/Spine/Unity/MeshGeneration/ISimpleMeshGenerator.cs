/*
 * Generates a Unity Mesh from a skeleton, keeps it as LastGeneratedMesh, and accepts a write-only
 * Scale.
 */
using UnityEngine;

namespace Spine.Unity.MeshGeneration {
	public interface ISimpleMeshGenerator {
		Mesh GenerateMesh (Skeleton skeleton);
		Mesh LastGeneratedMesh { get; }
		float Scale { set; }
	}
}
