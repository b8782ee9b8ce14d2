using System;

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// GFG-A flowmeter, index 4 of the device list: the GFG_A_02 map under its own type, which
    /// LoadSlaveDevice restores saved settings of this index as.
    /// </summary>
    [Serializable]
    class GFG_A_03 : GFG_A_02
    {
        public GFG_A_03()
        {
        }
    }
}
