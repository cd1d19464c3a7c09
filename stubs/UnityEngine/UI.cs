// Stand-in for the engine (UnityEngine.UI): the game imports the namespace and uses nothing from it.
namespace UnityEngine.UI { }
