/*
 * Declares one method that takes an Sfs2X BaseEvent and returns nothing.
 */
namespace TowerDefence.Network
{
	using Sfs2X.Core;

	public interface INetworkMessageHandler
	{
		void MessageHandler(BaseEvent evt);
	}
}
