using System;
using CALRATOR.ModBusAPI;

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// GFG-A-03 flowmeter with a VRG. It has no register map, so it holds no
    /// variables. Form1 writes its archive search time through SetTimeOfSearchRecord (request
    /// register 0x401C) and reads the records with Device_GFG_A_dP4_VRG_01.ReadSingleArcRecord.
    /// </summary>
    [Serializable]
    class GFG_A_03_VRG : ModBusSlaveDevice
    {
        #region Constructors (1)

        public GFG_A_03_VRG()
            : base(1, "Расходомер GFG-A-03", 30, 1000, 1)
        {
        }

        #endregion Constructors

        #region static methods

        /// <summary>
        /// Выставить время на расходомере, с которого будет произведён поиск. The search block is
        /// the TFG-2S one without an archive number.
        /// </summary>
        /// <returns>null если успешно</returns>
        internal static string SetTimeOfSearchRecord(ModBusMasterDevice mdevref, DateTime time, ushort begAddr)
        {
            return Device_TFG2S_VRG_01.SetTimeOfSearchArcRecord(mdevref, time, begAddr);
        }

        #endregion static methods
    }
}
