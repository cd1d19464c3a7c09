namespace tdpvp.util.events
{
    /// <summary>
    /// Lớp cha của các lớp xử lý sự kiện
    /// Mọi lớp xử lý sự kiện phải implement nó
    /// </summary>
    public interface IEventHandler
    {
        /// <summary>
        /// Receives one Event per call, and the handler decides what to do from it.
        /// </summary>
        void execute(Event eve);
    }
}
