using System;
using System.Collections.Generic;
using System.Drawing;

namespace CALRATOR.ModBusAPI
{
    /// <summary>
    /// Variables of a slave read (and written) together: one block request per segment, spanning
    /// from the lowest register of the group's variables to the end of the highest, gaps included.
    /// </summary>
    [Serializable]
    public class ModbusVariablesGroup
    {
        #region Constructors (1)

        public ModbusVariablesGroup(List<ModBusVariable> variables, Color backgroundColor)
        {
            this.Variables = variables;
            this.BackgroundColor = backgroundColor;
        }

        #endregion Constructors

        #region Properties (3)

        public List<ModBusVariable> Variables { get; private set; }

        public Color BackgroundColor { get; private set; }

        /// <summary>
        /// Result of the group's last read or write, set by the caller; loading registers clears it.
        /// </summary>
        public ModBusError LastError { get; set; }

        #endregion Properties

        #region Methods (4)

        /// <summary>
        /// First holding register of the group and the register count up to the end of the last
        /// one; (0, 0) if the group has no holding registers.
        /// </summary>
        public Tuple<ushort, ushort> GetHRegistersInfo()
        {
            return GetRegistersInfo(false);
        }

        /// <summary>
        /// The same for the input registers.
        /// </summary>
        public Tuple<ushort, ushort> GetIrRegistersInfo()
        {
            return GetRegistersInfo(true);
        }

        Tuple<ushort, ushort> GetRegistersInfo(bool inputRegs)
        {
            int first = int.MaxValue, end = 0;
            foreach (ModBusVariable v in this.Variables)
            {
                if ((v.Segment == ModBusMemSegment.Input) == inputRegs)
                {
                    first = Math.Min(first, v.MemAddress);
                    end = Math.Max(end, v.MemAddress + v.Quantity);
                }
            }
            return (end == 0) ? new Tuple<ushort, ushort>(0, 0) : new Tuple<ushort, ushort>((ushort)first, (ushort)(end - first));
        }

        /// <summary>
        /// Loads every variable of the segment that lies wholly inside the block read: data holds
        /// count registers from startAddr, two bytes each, high byte first.
        /// </summary>
        public void LoadRegisters(byte[] data, ushort startAddr, ushort count, bool inputRegs)
        {
            this.LastError = ModBusError.NoError;
            foreach (ModBusVariable v in this.Variables)
            {
                if ((v.Segment == ModBusMemSegment.Input) == inputRegs && v.MemAddress >= startAddr && v.MemAddress + v.Quantity <= startAddr + count)
                {
                    v.SetValueFromPDUData(data, 2 * (v.MemAddress - startAddr));
                }
            }
        }

        #endregion Methods
    }
}
