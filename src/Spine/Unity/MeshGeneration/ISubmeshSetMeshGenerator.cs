using UnityEngine;

namespace Spine.Unity.MeshGeneration {
	/// <summary>
	/// Interface for submesh-enabled mesh generators using a non-alloc generator method, meant to build pooled meshes for submesh separation.
	/// Calls to GenerateIntoMesh(...) should be paired with a conditionally called Cleanup() call on this to clean up buffers.</summary>
	public interface ISubmeshSetMeshGenerator {
		/// <summary>Generates a subset of submeshes given a set of instructions.</summary>
		MeshAndMaterials GenerateMesh (ExposedList<SubmeshInstruction> instructions, int startSubmesh, int endSubmesh);
		/// <summary>
		/// Settable normals flag; GenerateMesh above builds only the span of instructions from
		/// startSubmesh to endSubmesh.
		/// </summary>
		bool GenerateNormals { get; set; }
	}
}
