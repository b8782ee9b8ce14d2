using System;

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// Данные транзакции баланса SPI-Grand, передаваемые в фоновый обработчик защищённого сеанса.
    /// Only one of KritBalance, RezCredit and PaymentVolume is set per transaction.
    /// </summary>
    internal class SPi_Grand_BALData
    {
        /// <summary>Код валюты (из Device_SPI_Grand_102_7_8_9_10.CurrencyCodes)</summary>
        public int CurrencyCode;
        /// <summary>Тариф</summary>
        public double Tarif;
        /// <summary>ID транзакции абонентской счетной карты</summary>
        public ulong? TransactionID;
        /// <summary>Порог блокировки</summary>
        public double? KritBalance;
        /// <summary>Резерв кредита</summary>
        public double? RezCredit;
        /// <summary>Объём оплаты</summary>
        public double? PaymentVolume;
        /// <summary>Флаги оплаты: сумма битов 1..16 отмеченных вариантов</summary>
        public int PaymentFlags;
    }
}
