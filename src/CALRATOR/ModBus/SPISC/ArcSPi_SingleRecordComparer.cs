using System;
using System.Collections.Generic;

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// Сравнение записей архива SPi-Ex по дате, для поиска записей дня в списке, отсортированном
    /// по дате (the time is not compared: the search key carries only the date).
    /// </summary>
    internal class ArcSPi_SingleRecordComparer : IComparer<ArcSPi_SingleRecord>
    {
        public int Compare(ArcSPi_SingleRecord a, ArcSPi_SingleRecord b)
        {
            return ArcSPi_SingleRecord.ArcSPi_SingleRecord_ComparsionDate(a, b);
        }
    }
}
