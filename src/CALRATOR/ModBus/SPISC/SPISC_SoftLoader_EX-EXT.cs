using CALRATOR.ModBusAPI;

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// Section codes are the byte values stored in a section header, so the numbers must not change.
    /// </summary>
    internal enum SectionTypes : byte { ArcHour = 0x10, ArcDay = 0x20, Journal = 0x30, Heap = 0x40, Other = 0x41 };
}
