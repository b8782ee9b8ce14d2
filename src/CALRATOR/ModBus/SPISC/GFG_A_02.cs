using System;

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// GFG-A flowmeter of the older "ПП" firmware. Form1 only tests for this type (preamble,
    /// coefficient tab, unit address 2), so it takes the register map of GFG_A_04_back, the GFG-A
    /// map (ПП 4.37), one firmware step older than GFG_A_438
    /// (index 3 of the device list).
    /// </summary>
    [Serializable]
    class GFG_A_02 : GFG_A_04_back
    {
        public GFG_A_02()
        {
        }
    }
}
