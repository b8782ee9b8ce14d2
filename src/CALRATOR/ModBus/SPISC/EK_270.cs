/*
 * Declares the register map of a gas volume corrector, with every variable in the holding segment.
 * Variables are added to variablesList in five address blocks starting at 0, 100, 300, 500 and
 * 800. Each block is closed by MakeNewGroupAndAddToBuf, using the list index range recorded before
 * and after it plus the next color from one shared ColorPicker. Within a block, addr advances by
 * each variable's register width: one for UInt16, two for UInt32 and Float32, four for UInt64.
 * Consecutive variables therefore sit back to back.
 */
using CALRATOR.ModBusAPI.Forms;
using CALRATOR.ModBusAPI;
using System;
using System.Linq;

namespace CALRATOR.ModBus.SPISC
{
    [Serializable]
    class EK_270 : ModBusSlaveDevice
    {
        /// <summary>
        /// Only the constructor is defined, so every variable and group is built here, once per
        /// instance.
        /// </summary>
        public EK_270()
            : base(
                1,         // default Unit ID
                "Корректор объёма газа ЕК-270", // default name
                50,             // delay after write
                1000,           // max responce timeout
                1               // variables count regrouping
            )
        {
            // Возможно порядки: Direct (direct), Inverse (reverse)
            ColorPicker colorPicker = new ColorPicker();
            // Every multi-register variable below uses this one word order. The UInt16 variables
            // take no order argument because each fits in a single register.
            ModBusBytesOrder mbo = ModBusBytesOrder.CD_AB; // Возм.:Direct, Inverse
            // Passed unchanged to every Float32 variable in the map.
            bool isfloatIEEE754 = false;

            int grBeg;
            UInt16 addr = 0;
            // Never reassigned afterwards, so every variable in this map is a holding register.
            CALRATOR.ModBusAPI.ModBusMemSegment currSeg = ModBusMemSegment.Holding;

            // Taking the start index from the current count keeps the group range correct whatever
            // the list already holds.
            grBeg = variablesList.Count;

            // First block: five single-register values at addresses 0 to 4.
            variablesList.Add(
                new ModBusVariableUInt16(
                                        "Остаточный срок службы элементов питания (мес)",
                                        addr,
                                        currSeg,
                                        false, true
                                        ));

            addr++;

            // Held in a local typed as the base ModBusVariable so that ShowHex can be set before
            // Add, and the variable enters the list already configured. The same local is reused
            // for the BCD counters at address 800.
            ModBusVariable s = new ModBusVariableUInt16(
                                                "Системный статус",
                                                addr,
                                                currSeg,
                                                false, true);
            s.ShowHex = true;
            variablesList.Add(s);

            addr++;
            variablesList.Add(
                new ModBusVariableUInt16(
                                        "Рабочий объём, десятичная часть",
                                        addr,
                                        currSeg,
                                        false, true
                                        ));

            addr++;
            variablesList.Add(
                new ModBusVariableUInt16(
                                        " Стандартный объём, десятичная часть",
                                        addr,
                                        currSeg,
                                        false, true
                                        ));
            addr++;
            variablesList.Add(
                new ModBusVariableUInt16(
                                        "Энергия, десятичная часть",
                                        addr,
                                        currSeg,
                                        false, true
                                        ));
            // Leaves addr at 5, but the next block resets it to 100, so this step does not shift
            // any later address.
            addr++;
            // When the list starts empty, this group spans indices 0–4.
            MakeNewGroupAndAddToBuf(grBeg, variablesList.Count, colorPicker.GetNextColor(), "Параметры термометра");

            //-----------------------
            addr = 100;
            // Second block: three UInt32 values at 100, 102 and 104, each spanning two registers
            // in the shared word order.
            grBeg = variablesList.Count;


            variablesList.Add(
                new ModBusVariableUInt32(
                                        "Рабочий объём, целая часть",
                                        addr,
                                        currSeg,
                                        mbo,
                                        false, true
                                        ));
            // Two registers per UInt32, so the next value starts at 102.
            addr += 2;
            variablesList.Add(
                new ModBusVariableUInt32(
                                        "Стандартный объём, целая часть",
                                        addr,
                                        currSeg,
                                        mbo,
                                        false, true
                                        ));
            addr += 2;
            variablesList.Add(
                new ModBusVariableUInt32(
                                        "Энергия, целая часть",
                                        addr,
                                        currSeg,
                                        mbo,
                                        false, true
                                        ));
            addr += 2;
            // Covers the three variables added since grBeg, which are indices 5–7 when the list
            // started empty.
            MakeNewGroupAndAddToBuf(grBeg, variablesList.Count, colorPicker.GetNextColor(), "Параметры термометра");

            //------------------------
            addr = 300;
            // Third block: twenty Float32 values of two registers each, occupying addresses 300 to
            // 339.
            grBeg = variablesList.Count;

            // Trace: "Давление (бар)" sits at 300, "Температура" at 302, "Абсолютное давление" at
            // 304, and so on up to the second "Температура" at 338.
            variablesList.Add(
                new ModBusVariableFloat32(
                                        "Давление (бар)",
                                        addr,
                                        currSeg,
                                        mbo
                                        , isfloatIEEE754)
                );

            addr += 2;
            variablesList.Add(
                            new ModBusVariableFloat32(
                                         "Температура",
                                         addr,
                                         currSeg,
                                        mbo
                                        , isfloatIEEE754)
                            );

            addr += 2;
            // From here on each Float32 gets a trailing flag after the float-format argument. The
            // first two values in this block pass one argument fewer.
            variablesList.Add(
                         new ModBusVariableFloat32(
                                                "Абсолютное давление",
                                                addr,
                                                currSeg,
                                               mbo, isfloatIEEE754
                                                , true))
                        ;

            addr += 2;
            variablesList.Add(
                                        new ModBusVariableFloat32(
                                                               "Измеренное давление",
                                                               addr,
                                                               currSeg,
                                                              mbo, isfloatIEEE754
                                                               , true)
                                       ); addr += 2;
            variablesList.Add(
                       new ModBusVariableFloat32(
                                              "Измеренная температура",
                                              addr,
                                              currSeg,
                                             mbo, isfloatIEEE754
                                              , true)
                      ); addr += 2;
            variablesList.Add(
                      new ModBusVariableFloat32(
                                             "Коэффициент коррекции",
                                             addr,
                                             currSeg,
                                            mbo, isfloatIEEE754
                                             , true)
                     ); addr += 2;
            variablesList.Add(
                     new ModBusVariableFloat32(
                                            "Коэффициент сжимаемости газа",
                                            addr,
                                            currSeg,
                                           mbo, isfloatIEEE754
                                            , true)
                    ); addr += 2;
            // The trailing flag is false here and for the next five values, true for the two flows
            // and power, false for the following two, and true for the last two.
            variablesList.Add(
                    new ModBusVariableFloat32(
                                           "Подстановочное значение давления",
                                           addr,
                                           currSeg,
                                           mbo, isfloatIEEE754
                                           , false)
                   ); addr += 2;

            variablesList.Add(
                    new ModBusVariableFloat32(
                                           "Подстановочное значение температуры",
                                           addr,
                                           currSeg,
                                           mbo, isfloatIEEE754
                                           , false)
                   ); addr += 2;
            variablesList.Add(
                   new ModBusVariableFloat32(
                                          "Содержание азота",
                                          addr,
                                          currSeg,
                                          mbo, isfloatIEEE754
                                          , false)
                  ); addr += 2;
            variablesList.Add(
                   new ModBusVariableFloat32(
                                          "Содержание водорода",
                                          addr,
                                          currSeg,
                                          mbo, isfloatIEEE754
                                          , false)
                  ); addr += 2;
            variablesList.Add(
                   new ModBusVariableFloat32(
                                          "Содержание двуокиси углерода",
                                          addr,
                                          currSeg,
                                          mbo, isfloatIEEE754
                                          , false)
                  ); addr += 2;
            variablesList.Add(
                    new ModBusVariableFloat32(
                                           "Плотность газа при нормальных условиях",
                                           addr,
                                           currSeg,
                                           mbo, isfloatIEEE754
                                           , false)
                   ); addr += 2;
            variablesList.Add(
                   new ModBusVariableFloat32(
                                          "Рабочий расход газа",
                                          addr,
                                          currSeg,
                                          mbo, isfloatIEEE754
                                          , true)
                  ); addr += 2;
            variablesList.Add(
                   new ModBusVariableFloat32(
                                          "Стандартный расход газа",
                                          addr,
                                          currSeg,
                                          mbo, isfloatIEEE754
                                          , true)
                  ); addr += 2;
            variablesList.Add(
                   new ModBusVariableFloat32(
                                          "Мощность",
                                          addr,
                                          currSeg,
                                          mbo, isfloatIEEE754
                                          , true)
                  ); addr += 2;
            variablesList.Add(
          new ModBusVariableFloat32(
                                 "Теплотворная способность",
                                 addr,
                                 currSeg,
                                 mbo, isfloatIEEE754
                                 , false)
         ); addr += 2;
            variablesList.Add(
             new ModBusVariableFloat32(
                                    "Коэффициент плотности",
                                    addr,
                                    currSeg,
                                    mbo, isfloatIEEE754
                                    , false)
            ); addr += 2;
            // This name repeats the one at 300, but it is a separate register at 336; entries are
            // placed by addr, not by name.
            variablesList.Add(
             new ModBusVariableFloat32(
                                    "Давление",
                                    addr,
                                    currSeg,
                                    mbo, isfloatIEEE754
                                    , true)
            ); addr += 2;
            variablesList.Add(
             new ModBusVariableFloat32(
                                    "Температура",
                                    addr,
                                    currSeg,
                                    mbo, isfloatIEEE754
                                    , true)
            ); addr += 2;

            // Closes the block with addr at 340; the group covers indices 8–27 when the list
            // started empty.
            MakeNewGroupAndAddToBuf(grBeg, variablesList.Count, colorPicker.GetNextColor(), "Параметры термометра");

            //-------------------
            addr = 500;
            // Fourth block mixing widths: each UInt16 takes one register and each UInt32 two. That
            // gives addresses 500, 501, 503, 504, 506 and 507, with the block ending at 509.
            grBeg = variablesList.Count;

            variablesList.Add(
                new ModBusVariableUInt16(
                                        "Рабочий объём (ДЧ)",
                                        addr,
                                        currSeg,
                                        false, true
                                        ));
            // One step, because the preceding UInt16 occupies a single register.
            addr += 1;
            // Starts at the odd address 501 because it follows a single-register value, so
            // addresses inside this block need not be even.
            variablesList.Add(
                 new ModBusVariableUInt32(
                                        "Рабочий объём, целая часть",
                                        addr,
                                        currSeg,
                                        mbo,
                                        false, true
                                        ));
            addr += 2;
            variablesList.Add(
                new ModBusVariableUInt16(
                                        "Стандартный объём (ДЧ)",
                                        addr,
                                        currSeg,
                                        false, true
                                        ));
            addr += 1;

            variablesList.Add(
                 new ModBusVariableUInt32(
                                        "Стандартный объём, целая часть",
                                        addr,
                                        currSeg,
                                        mbo,
                                        false, true
                                        ));
            addr += 2;
            variablesList.Add(
                new ModBusVariableUInt16(
                                        "Энергия (ДЧ)",
                                        addr,
                                        currSeg,
                                        false, true
                                        ));
            addr += 1;
            variablesList.Add(
                 new ModBusVariableUInt32(
                                        "Энергия, целая часть",
                                        addr,
                                        currSeg,
                                        mbo,
                                        false, true
                                        ));
            addr += 2;

            // Six variables, which are indices 28–33 when the list started empty.
            MakeNewGroupAndAddToBuf(grBeg, variablesList.Count, colorPicker.GetNextColor(), "Параметры термометра");

            //-----------------------
            addr = 800;
            // Fifth block: three four-register UInt64 counters at 800, 804 and 808, then UInt32
            // values at 812, 814 and 816, and a UInt16 at 818.
            grBeg = variablesList.Count;

            // The local s is reused, but each call creates a new instance configured before Add,
            // so the list holds three separate objects.
            s= new ModBusVariableUInt64(
                                    "Рабочий объём (10^-4 м³)",
                                    addr,
                                    currSeg, mbo, true);
            // Marks the counter as BCD-coded. In BCD each 4-bit nibble holds one decimal digit, so
            // raw 0x1234 stands for 1234.
            s.IsBCD = true;
            variablesList.Add(s);


            // A UInt64 spans four 16-bit registers, so the next counter starts four addresses
            // later.
            addr += 4;
            s= new ModBusVariableUInt64(
                                        "Стандартный объём (10^-4 м³)",
                                       addr,
                                       currSeg, mbo, true);
            s.IsBCD=true;
            variablesList.Add(s);


            addr += 4;
            s= new ModBusVariableUInt64(
                                      "Энергия (0,1 Вт)",
                                      addr,
                                      currSeg, mbo, true);
            s.IsBCD = true;
            variablesList.Add(s);


            addr += 4;
            // Unlike the earlier UInt32 values, these last four variables pass true for the first
            // flag as well.
            variablesList.Add(
                new ModBusVariableUInt32("Дата", addr, currSeg, mbo, true, true));
            addr += 2;
            variablesList.Add(
                new ModBusVariableUInt32("Время", addr, currSeg, mbo, true, true));
            addr += 2;
            variablesList.Add(
               new ModBusVariableUInt32("Серийный номер (1)", addr, currSeg, mbo, true, true));
            addr += 2;
            // A single register, so the map ends at address 818 and the following increment leaves
            // addr at 819.
            variablesList.Add(
               new ModBusVariableUInt16("Серийный номер (2)", addr, currSeg, true, true));
            addr += 1;
            // Seven variables, which are indices 34–40 when the list started empty; addr is not
            // used after this.
            MakeNewGroupAndAddToBuf(grBeg, variablesList.Count, colorPicker.GetNextColor(), "Параметры термометра");



        }


    }
}
