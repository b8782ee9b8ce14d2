#region Using directives

using CALRATOR.ModBusAPI;

#endregion

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// Firmware update of the SPI-SC corrector. The files hold no loader of its own for it (of
    /// SPISC_SoftLoader_EX-EXT.cs only the archive section codes are left), so it uses the same
    /// file-record engine, FWUniReflasher, and the universal form.
    /// </summary>
    public class FormWriteFirmware : FormUniFWReflash
    {
        public FormWriteFirmware(ModBusMasterDevice mdevref) : base(mdevref)
        {
            this.Name = "FormWriteFirmware";
            this.Text = "Обновление ПО SPI-SC";
        }
    }
}
