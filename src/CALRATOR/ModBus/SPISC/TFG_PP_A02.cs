using System;
using CALRATOR.ModBusAPI;

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// TFG flowmeter, "ПП" firmware A02. Form1 only creates it; there is no register map
    /// for it, so it holds no variables.
    /// </summary>
    [Serializable]
    class TFG_PP_A02 : ModBusSlaveDevice
    {
        public TFG_PP_A02()
            : base(1, "Расходомер TFG (ПП A02)", 50, 1000, 1)
        {
        }
    }
}
