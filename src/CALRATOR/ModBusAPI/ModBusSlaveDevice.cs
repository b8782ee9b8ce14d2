using System;
using System.Collections.Generic;
using System.Drawing;

namespace CALRATOR.ModBusAPI
{
    /// <summary>
    /// A slave on the line: its unit id, timing and register map. The device classes fill
    /// variablesList in their constructors and group index ranges of it.
    /// </summary>
    [Serializable]
    public abstract class ModBusSlaveDevice
    {
        #region Constructors (1)

        /// <param name="unitId">Адрес устройства по умолчанию</param>
        /// <param name="name">Название устройства</param>
        /// <param name="delayAfterWrite">Пауза после запроса записи, мс</param>
        /// <param name="maxResponseTimeout">Время ожидания ответа, мс</param>
        /// <param name="regroupCount">"variables count regrouping" as the device classes call it;
        /// not used</param>
        protected ModBusSlaveDevice(int unitId, string name, int delayAfterWrite, int maxResponseTimeout, int regroupCount)
        {
            this.UnitID = (byte)unitId;
            this.Name = name;
            this.DelayAfterWrite = delayAfterWrite;
            this.ResponseTimeOut = maxResponseTimeout;
            this.GroupsList = new List<ModbusVariablesGroup>();
        }

        #endregion Constructors

        #region Properties (5)

        public byte UnitID { get; set; }

        /// <summary>
        /// Shown in the master's messages.
        /// </summary>
        internal string Name { get; private set; }

        /// <summary>
        /// Pause after a write request before the next request, ms.
        /// </summary>
        internal int DelayAfterWrite { get; private set; }

        /// <summary>
        /// How long the master waits for this slave's reply, ms.
        /// </summary>
        public int ResponseTimeOut { get; set; }

        public List<ModbusVariablesGroup> GroupsList { get; private set; }

        #endregion Properties

        #region Methods (6)

        /// <summary>
        /// Variable by index, or null past the end of the list.
        /// </summary>
        public ModBusVariable GetVariableReference(int index)
        {
            return (index >= 0 && index < variablesList.Count) ? variablesList[index] : null;
        }

        /// <summary>
        /// The group holding this very variable, or null.
        /// </summary>
        public ModbusVariablesGroup GetGroupByVariableRef(ModBusVariable v)
        {
            return GroupsList.Find(g => g.Variables.Contains(v));
        }

        public IList<ModBusVariable> GetVariablesIList()
        {
            return variablesList;
        }

        public void AddVariable(ModBusVariable v)
        {
            variablesList.Add(v);
        }

        /// <summary>
        /// Puts v in place of the variable at index, in the list and in its group.
        /// </summary>
        public void ChangeVariableSettings(int index, ModBusVariable v)
        {
            ModbusVariablesGroup g = GetGroupByVariableRef(variablesList[index]);
            if (g != null)
            {
                g.Variables[g.Variables.IndexOf(variablesList[index])] = v;
            }
            variablesList[index] = v;
        }

        /// <summary>
        /// Groups the variables with indices [beginIndex, endIndex) of variablesList; the title is
        /// shown nowhere, so it is not kept.
        /// </summary>
        protected void MakeNewGroupAndAddToBuf(int beginIndex, int endIndex, Color color, string title)
        {
            GroupsList.Add(new ModbusVariablesGroup(variablesList.GetRange(beginIndex, endIndex - beginIndex), color));
        }

        #endregion Methods

        #region Fields (1)

        protected List<ModBusVariable> variablesList = new List<ModBusVariable>();

        #endregion Fields
    }
}
