using System;

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// КО AKO-00 in its Tambov variant. Nothing sets it apart from AKO_00, so it is
    /// an AKO_00 and gets the same clock, archive and journal handling.
    /// </summary>
    [Serializable]
    class AKO_00_Tambov : AKO_00
    {
        public AKO_00_Tambov()
        {
        }
    }
}
