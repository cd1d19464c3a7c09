/*
 * Exposes a Skeleton, a LateUpdate method and three UpdateBonesDelegate events whose handlers
 * receive an ISkeletonAnimation argument.
 */
namespace Spine.Unity {
	public interface ISkeletonAnimation {
		event UpdateBonesDelegate UpdateLocal;
		event UpdateBonesDelegate UpdateWorld;
		event UpdateBonesDelegate UpdateComplete;

		void LateUpdate();
		Skeleton Skeleton { get; }
	}

	public delegate void UpdateBonesDelegate (ISkeletonAnimation skeletonRenderer);
}
