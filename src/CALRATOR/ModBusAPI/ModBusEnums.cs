using System;

namespace CALRATOR.ModBusAPI
{
    /// <summary>
    /// Result of a Modbus request. NoError is 0, so "err == 0" works as well.
    /// Values 1..255 are the exception code of the slave's exception reply as it came (02 is
    /// ExceptionIllegalDataAddress); the exchange failures follow from 0x100.
    /// </summary>
    public enum ModBusError
    {
        NoError = 0,
        /// <summary>Исключение 02: адрес регистра отсутствует в приборе</summary>
        ExceptionIllegalDataAddress = 0x02,
        /// <summary>Не пришло ни одного байта ответа за ResponseTimeOut ведомого</summary>
        DeviceIsNotResponse = 0x100,
        /// <summary>Ответ начался, но не пришёл целиком за ResponseTimeOut</summary>
        Timeout = 0x101,
        /// <summary>Ответ повреждён: не сошлась CRC, чужой адрес или функция</summary>
        BadCRC = 0x102,
        /// <summary>Нет ведомого устройства с таким номером в списке мастера</summary>
        InvalidSlave = 0x110,
        /// <summary>4K-запись: прибор сообщил, что данные не записаны или не совпадают</summary>
        DataNotFound = 0x111
    }

    /// <summary>
    /// Register segment of a variable: input registers (FC 04, read only by the protocol) or
    /// holding registers (FC 03 read, FC 06/16 write).
    /// </summary>
    public enum ModBusMemSegment
    {
        Input = 0,
        Holding = 1
    }

    /// <summary>
    /// Order of the bytes of a 32/64-bit value in the registers. A B C D are the bytes of a 32-bit
    /// value from the most significant one; every register goes on the wire high byte first.
    /// </summary>
    public enum ModBusBytesOrder
    {
        /// <summary>A B C D: старшее слово первым, в слове старший байт первым</summary>
        BigEndian = 0,
        /// <summary>C D A B: младшее слово первым, в слове старший байт первым</summary>
        CD_AB = 1,
        /// <summary>D C B A: байты значения в порядке памяти, младший первым</summary>
        DCBA = 2
    }

    /// <summary>
    /// What a ConnectionStateChangedEvent reports.
    /// </summary>
    public enum ModBusMasterState
    {
        /// <summary>Запрос выполнен (удачно или нет): обновлены счётчики, Message - текст ошибки</summary>
        ScanNotResult,
        Connected,
        Disconnected,
        /// <summary>Режим отладки: Message - кадр, переданный или принятый</summary>
        PacketSendedSuccessed,
        /// <summary>Ошибка порта</summary>
        Error
    }

    /// <summary>
    /// How a date variable is shown; Full (date and time) is the only view the maps use.
    /// </summary>
    public enum ModBusDateTimeViewMode
    {
        Full
    }
}
