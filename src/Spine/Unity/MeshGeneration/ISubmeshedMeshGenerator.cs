using System.Collections.Generic;

namespace Spine.Unity.MeshGeneration {
	/// <summary>
	/// Interface for the Submeshed mesh generator.</summary>
	public interface ISubmeshedMeshGenerator {
		/// <summary>Builds transient mesh generating instructions and populates the provided SubmeshdMeshInstruction instance.</summary>
		/// <param name="skeleton">The skeleton to process.</param>
		/// <returns>A populated set of mesh generation instructions.</returns>
		SubmeshedMeshInstruction GenerateInstruction (Skeleton skeleton);

		/// <summary>The primary method used to generate geometry. The process should be stateless</summary>
		/// <param name="wholeMeshInstruction">A set of instructions for geometry generation usually from ISubmeshGenerator.</param>
		/// <returns>Produces a mesh and material set intended for submesh separation that can be given to a MeshRendererBuffers instance. Returns null if the skeleton is null.</returns>
		MeshAndMaterials GenerateMesh (SubmeshedMeshInstruction wholeMeshInstruction);

		/// <summary>
		/// Slots that split the skeleton into separate submeshes. There is no setter, so the set
		/// changes only by editing this list, never by assigning another one.
		/// </summary>
		List<Slot> Separators { get; }
	}
}
