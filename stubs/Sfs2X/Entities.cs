// Stand-in for the game-server client library (Sfs2X): the user and room entities.
namespace Sfs2X.Entities
{
    /// <summary>A user known to the client; MySelf is the one from the login answer.</summary>
    public class User
    {
        public User(int id, string name) : this(id, name, false) { }

        public User(int id, string name, bool isItMe)
        {
            Id = id;
            Name = name;
            IsItMe = isItMe;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public bool IsItMe { get; internal set; }

        /// <summary>Player slot in the current game room (0 when not a player).</summary>
        public int PlayerId { get; set; }


        public override string ToString() { return "[User: " + Name + ", Id: " + Id + ", PlayerId: " + PlayerId + "]"; }
    }

    /// <summary>A room the client joined.</summary>
    public class Room
    {
        public Room(int id, string name) : this(id, name, false) { }

        public Room(int id, string name, bool isGame)
        {
            Id = id;
            Name = name;
            IsGame = isGame;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public bool IsGame { get; private set; }

        public override string ToString() { return "[Room: " + Name + ", Id: " + Id + "]"; }
    }
}
