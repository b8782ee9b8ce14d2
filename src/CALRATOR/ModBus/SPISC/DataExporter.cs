using System;


namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// Базовый класс для записи опрашиваемых значений (в CSV-файл, в книгу MS Excel)
    /// </summary>
    abstract class DataExporter
    {
        /// <summary>
        /// Set by Open when the target is ready and cleared by Close; nothing is written while it
        /// is false.
        /// </summary>
        protected bool state_good;

        /// <summary>
        /// Cleared by WriteStartHeader and set once the end of the session has been marked, so the
        /// end is marked only once per start.
        /// </summary>
        protected bool doneHeaderHasBeenWrited;

        /// <summary>
        /// Текст последней ошибки
        /// </summary>
        protected string LastErrorString;

        /// <summary>
        /// Записывает шапку в начале опроса
        /// </summary>
        public abstract void WriteStartHeader(string[] header);

        /// <summary>
        /// Записывает строку данных
        /// </summary>
        public abstract void WriteData(object[] data);

        /// <summary>
        /// Отмечает завершение опроса. An exporter that writes an end marker overrides this.
        /// </summary>
        public virtual void WriteDoneHeader()
        {
        }

        /// <summary>
        /// Открывает приёмник данных; false if it could not be opened (the reason is in
        /// LastErrorString).
        /// </summary>
        public abstract bool Open(string fileName, bool append);

        /// <summary>
        /// Закрывает приёмник данных
        /// </summary>
        public abstract void Close();
    }
}
