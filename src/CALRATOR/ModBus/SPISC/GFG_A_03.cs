using System;

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// GFG-A flowmeter, index 4 of the device list. LoadSlaveDevice restores saved settings of
    /// this index "as GFG_A_02" and creates a GFG_A_03 when there are none, so GFG_A_03 is taken as
    /// a kind of GFG_A_02: the restored settings then come back for it too.
    /// </summary>
    [Serializable]
    class GFG_A_03 : GFG_A_02
    {
        public GFG_A_03()
        {
        }
    }
}
