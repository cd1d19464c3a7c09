// Stand-in for the game-server client library (older SmartFoxClientAPI): its data namespace, imported but unused by the callers.
namespace SmartFoxClientAPI.Data
{
    /// <summary>A named, typed value (the namespace's one type; nothing in the game reads it).</summary>
    public class SFSVariable
    {
        public SFSVariable(string name, object val)
        {
            Name = name;
            Value = val;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }
    }
}
