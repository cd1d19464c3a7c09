// Stand-in for the game-server client library (older SmartFoxClientAPI): its data namespace, imported but unused by the callers.
namespace SmartFoxClientAPI.Data { }
