using System;
using CALRATOR.ModBusAPI;

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// RS2M device. Form1 only creates it; it has no register map, so it holds no
    /// variables.
    /// </summary>
    [Serializable]
    class Device_RS2M_001 : ModBusSlaveDevice
    {
        public Device_RS2M_001()
            : base(1, "RS2M", 50, 1000, 1)
        {
        }
    }
}
