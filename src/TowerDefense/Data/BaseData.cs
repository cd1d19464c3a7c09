using Sfs2X.Entities.Data;

namespace TowerDefense.Data
{
    /// <summary>Data read from and written to the server's objects.</summary>
    public class BaseData
    {
        public BaseData() { }

        public BaseData(ISFSObject data)
        {
            FromSFFObject(data);
        }

        public virtual void FromSFFObject(ISFSObject obj) { }

        public virtual ISFSObject ToSFSObject()
        {
            return new SFSObject();
        }
    }
}
