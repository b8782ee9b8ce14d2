#region Using directives

using CALRATOR.ModBusAPI;

#endregion

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// Firmware update of the SPI-SC corrector through the file-record engine, FWUniReflasher,
    /// and the universal form.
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
