/*
 * Holds the bootloader handshake interval as a plain integer, set through the property or through
 * the one-argument constructor; the parameterless constructor leaves it at zero.
 */
namespace Prod_SyteTro
{
    public class BootloaderParam
    {
        private int _handshakeInterval;
        /// <summary>
        /// Boot Loader 握手间距
        /// </summary>
        public int HandshakeInterval
        {
            get { return _handshakeInterval; }
            set { _handshakeInterval = value; }
        }

        public BootloaderParam() { }
        public BootloaderParam(int handshakeInterval)
        {
            this.HandshakeInterval = handshakeInterval;
        }
    }
}
