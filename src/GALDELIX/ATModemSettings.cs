namespace GALDELIX
{
    /// <summary>
    /// Настройки модема. A new object leaves every field empty or zero: no port string, no
    /// hardware handshake, DCD and DSR not used, AT&amp;D0, no PIN.
    /// </summary>
    internal class ATModemSettings
    {
        /// <summary>
        /// Port string "port;baud;parity;stop", such as "COM1;9600;N;1", as parsed by
        /// UniATModem.SetCOMPortSettings. Empty means the port is set up by the caller.
        /// </summary>
        public string InterfaceParams;

        /// <summary>
        /// True selects RTS/CTS (AT+IFC=2,2), false none (AT+IFC=0,0).
        /// </summary>
        public bool UseHardwareHandshake;

        /// <summary>
        /// Carrier loss is taken from DCD (AT&amp;C1).
        /// </summary>
        public bool UseDcdForCarrierDetect;

        /// <summary>
        /// Command or data mode is taken from DSR (AT&amp;S1).
        /// </summary>
        public bool UseDsrForGetModemMode;

        /// <summary>
        /// Reaction to DTR sent as AT&amp;Dn: 0 ignore, 1 go to command mode, 2 hang up.
        /// </summary>
        public int _DtrMode;

        /// <summary>
        /// PIN of the SIM card. 0 means no PIN is entered.
        /// </summary>
        public uint PINCode;

        /// <summary>
        /// Copied into ATModemState.Priority on every state poll.
        /// </summary>
        public int Priority;
    }
}
