/*
 * Builds the register map of a flow meter: twenty input-register values followed by twenty
 * holding-register values, each value taking two registers. In each block the first ten values are
 * 32-bit floats and the rest 32-bit unsigned integers, all in CD_AB word order. Each block becomes
 * one colored group.
 */
using CALRATOR.ModBusAPI.Forms;
using CALRATOR.ModBusAPI;
using System;
using System.Linq;

namespace CALRATOR.ModBus.SPISC
{
    [Serializable]
    class Device_UltraSound_001 : ModBusSlaveDevice
    {
        public Device_UltraSound_001() :
            base(1,         // default Unit ID
            "Расходомер ультразвуковой", // default name
            50,             // delay after write
            1000,           // max responce timeout
            1               // variables count regrouping
            )
        {

            ColorPicker colorPicker = new ColorPicker();
            CALRATOR.ModBusAPI.ModBusBytesOrder mbo = ModBusBytesOrder.CD_AB; // Возм.:Direct, Inverse
            bool isfloatIEEE754 = false;

            int grBeg, grEnd;
            // Shared by both loops and not reset between them, so the holding block starts where
            // the input block ended. Input parameters use addresses 0–38, and holding parameters
            // use 40–78.
            UInt16 addr = 0;
            CALRATOR.ModBusAPI.ModBusMemSegment currSeg;

            grBeg = variablesList.Count;

            currSeg = ModBusMemSegment.Input;

            for (int i = 0; i < 20; i++)
            {

                // Example: i = 10 creates "Параметр №11 (IR:UInt32)" at address 20.
                if (i < 10)
                    variablesList.Add(new ModBusVariableFloat32(String.Format("Параметр №{0} (IR:Float32)", i + 1), addr, currSeg, mbo, isfloatIEEE754));
                else
                    variablesList.Add(new ModBusVariableUInt32(String.Format("Параметр №{0} (IR:UInt32)", i + 1), addr, currSeg, mbo, false, false));

                // Основное число!
                addr += 2;
            }

            // Captured before grouping so that the group covers exactly the twenty variables added
            // by the loop.
            grEnd = variablesList.Count;

            MakeNewGroupAndAddToBuf(grBeg, grEnd, colorPicker.GetNextColor(), "Параметры 1-9");

            currSeg = ModBusMemSegment.Holding;

            grBeg = variablesList.Count;

            for (int i = 0; i < 20; i++)
            {

                if (i < 10)
                    variablesList.Add(new ModBusVariableFloat32(String.Format("Параметр №{0} (HR:Float32)", i + 1), addr, currSeg, mbo, isfloatIEEE754));
                else
                    variablesList.Add(new ModBusVariableUInt32(String.Format("Параметр №{0} (HR:UInt32)", i + 1), addr, currSeg, mbo, false, false));

                // Основное число!
                addr += 2;
            }

            MakeNewGroupAndAddToBuf(grBeg, variablesList.Count, colorPicker.GetNextColor(), "Параметры 1-9");
        }
    }
}
