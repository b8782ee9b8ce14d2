using System;
using CALRATOR.ModBusAPI;

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// SPI-Grand of the first revision. Form1 gives it the VRG handling (timeout, archive and journal
    /// tabs) but no reader of its own; it has no register map, so it holds no
    /// variables.
    /// </summary>
    [Serializable]
    class Device_SPI_Grand_00 : ModBusSlaveDevice
    {
        public Device_SPI_Grand_00()
            : base(1, "SPI-Grand", 30, 1000, 1)
        {
        }
    }
}
