/*
 * One parameterless Update method that returns nothing; callers decide when to invoke it.
 */
namespace Spine {
	public interface IUpdatable {
		void Update();
	}
}
