namespace GALDELIX
{
    /// <summary>
    /// Состояние модема, filled by UniATModem.UpdateAndGetModemState. A new value has
    /// TimeStampMS 0, so the first poll always reports a change.
    /// </summary>
    internal struct ATModemState
    {
        /// <summary>
        /// Which kind of data the last poll filled in.
        /// </summary>
        public enum ChangesTypeEnum
        {
            /// <summary>
            /// Manufacturer, TAModel, FWVersion and IMEI were read.
            /// </summary>
            ModemInfo,
        }

        public ChangesTypeEnum m_lastChangesType;
        public int Priority;
        public long TimeStampMS;
        public string Manufacturer;
        public string TAModel;
        public string FWVersion;
        public ulong IMEI;

        /// <summary>
        /// Signal level in the low 16 bits and BER in the high 16 bits (AT+CSQ).
        /// </summary>
        public uint LevelAndBERPackedValue;
        public UniATModem.GsmRegStatus GsmStatus;
        public StateEnum Status;
    }
}
