namespace RenvaZo
{
    /// <summary>
    /// One debug adapter in MainWindow's device list: its serial number and work state.
    /// </summary>
    public class CDevListItemData
    {
        public enum WORKER_STATE
        {
            WS_IDLE,
            WS_READY,
            WS_DOINGTASK,
            WS_ENDEDTASK
        }

        /// <summary>
        /// A new item starts in WS_IDLE, the enum's zero value.
        /// </summary>
        public WORKER_STATE DevWorkState { get; set; }

        public string m_strDevSN;
    }
}
