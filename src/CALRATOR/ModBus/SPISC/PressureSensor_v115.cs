using System;
using CALRATOR.ModBusAPI;

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// Pressure sensor, firmware 1.15. Form1 only creates it and turns the wake byte 0x55 on for
    /// it; it has no register map, so it holds no variables.
    /// </summary>
    [Serializable]
    class PressureSensor_v115 : ModBusSlaveDevice
    {
        public PressureSensor_v115()
            : base(1, "Датчик давления v1.15", 50, 1000, 1)
        {
        }
    }
}
