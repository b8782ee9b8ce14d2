/*
 * Drives a modem over a SerialPort with text AT commands. It opens the port from a
 * semicolon-separated InterfaceParams string, brings the modem into command mode and configures
 * it, then turns the text replies into states, numbers and events. Most commands go through
 * RunATCommand. That method first handles pending unsolicited input through
 * ReceiveNewDataFromModem, then writes the command and lets ReadAnswer collect reply lines until
 * OK, ERROR or an expected marker; ReadAnswer also records error codes and lost connections in
 * shared fields. mv_State and mv_IsCommandMode are the shared state: most helpers act only while
 * mv_IsCommandMode is set, and the PinChanged handler sets it again from the port's event thread
 * when DCD or DSR drop. A caller opens with OpenPortAndInitialize or by assigning ModemSettings,
 * then polls UpdateAndGetModemState and CheckAndGetIncomingEvent, and uses SendData and ReadData
 * for raw bytes in data mode.
 */
using System;
using System.IO.Ports;
using System.Threading;

namespace GALDELIX
{
    // класс для работы с СОМ-портом через модем в режиме передачи данных модемом (без USB)
    // и командном режиме (AT...). По транзактному RS-232 возможна передача  данных
    // по протоколам GSM 07.07, GSM 07.05, V25ter
    // Для получения событий о входящем сообщении-вызове необходимо устанавливать обработчики на эти
    //   события, и метод CheckAndGetIncomingEvent должен вызываться регулярно
    // Класс не SYNC_THREAD - вызывать методы AT-команд только из одного потока
    internal class UniATModem
    {
        #region ModemSettings

        /// <summary>
        /// OpenPort takes InterfaceParams from these settings, Initialize takes the handshake, DCD,
        /// DSR and DTR choices, and UpdateAndGetModemState takes Priority and PINCode. Assigning
        /// through the ModemSettings property can close and reopen the port or rerun Initialize.
        /// </summary>
        private ATModemSettings m_ModemSettings = new ATModemSettings();

        // отслеживейте этот порт, чтобы опредилить деконнект
        internal SerialPort m_SerialPort = new SerialPort();
        // For SerialPort
        private const char ParityNoneCh = 'N';
        /// <summary>
        /// SetCOMPortSettings reads these letters from the third field of InterfaceParams and these
        /// strings from the fourth field, and maps them to Parity and StopBits values.
        /// </summary>
        private const char ParityEvenCh = 'E';
        private const char ParityOddCh = 'O';
        private const string StopBitsOneStr = "1";
        private const string StopBitsOnePFiveStr = "1.5";
        private const string StopBitsTwoStr = "2";
        
        /// <summary>
        /// Monitor object shared by two threads: m_SerialPort_PinChanged pulses it when DSR drops,
        /// and V25_SwitchToCommandMode waits on it for up to 2 s after dropping DTR.
        /// </summary>
        protected object m_DsrChangedMutex = new object();

        #endregion

        #region Private fields

        /// <summary>
        /// Timeouts in milliseconds: 3000 for the first line of a reply, 100 for each later line so
        /// that a silent line ends the reply quickly, and 15000 for the first line after ATA.
        /// </summary>
        private const int C_Answer_OK_ReadTimeout = 3000;
        private const int C_AnswerDataReadTimeout = 100;
        private const int C_ATA_AnswerTimeOutMS = 15000;

        /// <summary>
        /// ReadAnswer sets this to NotConnected whenever no reply can be read. For that reason
        /// several methods save the state before a retry loop and restore it after each try, so one
        /// failed try does not end in NotConnected.
        /// </summary>
        protected volatile StateEnum mv_State;
        /// <summary>
        /// Holds the message of the last exception other than a timeout, caught while reading or
        /// opening; LastErrorStr exposes it.
        /// </summary>
        private string m_LastErrorStr;
        /// <summary>
        /// Set when a read timed out before any text arrived; Reset clears it.
        /// </summary>
        protected bool m_NoAnswerFromLastCmd;
        /// <summary>
        /// Counts settings the modem accepted since the last AT&amp;W; SaveChanges_IfExist saves
        /// them and resets the count to zero.
        /// </summary>
        protected int m_ParamChangedCnt;
        protected int m_BeforeConnectSpeed;
        /// <summary>
        /// DTR reaction mode last confirmed by the modem through AT&amp;Dn: 1 means drop to command
        /// mode, 2 means hang up, and 0 otherwise. V25_SwitchToCommandMode and V25_DisconnectCall
        /// branch on it.
        /// </summary>
        protected int m_DtrMode;
        /// <summary>
        /// Volatile because both flags are read on the SerialPort event thread in
        /// m_SerialPort_PinChanged; they are set only after the modem accepted AT&amp;S or
        /// AT&amp;C.
        /// </summary>
        protected volatile bool mv_UseDsrForGetModemMode;
        protected volatile bool mv_UseDcdForCarrierDetect;
        protected string m_ModemInfo_Manufacturer;
        protected string m_ModemInfo_FWVersion;
        protected string m_ModemInfo_TAModel;
        protected ulong m_ModemInfo_IMEI;
        protected ulong m_IMSI;
        protected string m_Operator;
        protected int m_CSDBaudrate;

        /// <summary>
        /// Another thread can clear this to stop the wait loop in V25_CallModemByCSD_2, which then
        /// reports Cancelled. The dial method sets it back to true when it starts.
        /// </summary>
        public volatile bool DoWorkFlag = true;
        /// <summary>
        /// First-line timeout used by the short RunATCommand and ReadAnswer overloads; Reset
        /// restores it to C_Answer_OK_ReadTimeout.
        /// </summary>
        private int m_Recomm_Answer_OK_ReadTimeout = C_Answer_OK_ReadTimeout;
        /// <summary>
        /// Numeric code that ReadAnswer parsed from a prefixed ERROR line of the last reply, or
        /// null. GSM07_StatusOfSIMCard maps a few of these codes to SIM states.
        /// </summary>
        protected int? m_LastErrorCode = null;
        /// <summary>
        /// True while the modem accepts AT commands and false in online data mode. SendData and
        /// ReadData work only while it is false, and most AT helpers only while it is true. The
        /// PinChanged handler also writes it.
        /// </summary>
        protected volatile bool mv_IsCommandMode = true;
        /// <summary>
        /// Carrier flag; SendData and ReadData also need it to be true. It is cleared on hang-up,
        /// on a DCD drop while DCD tracking is on, and when ReadData sees the end-of-call pattern.
        /// </summary>
        protected volatile bool mv_CarrierOK = true;
        /// <summary>
        /// Cached result of the last AT+CLIP query or change; GSM07_ReadCallerPhNumber returns it
        /// when the modem gives no usable reply.
        /// </summary>
        protected bool m_ReadCallerPhNumber = true;
        /// <summary>
        /// Sliding window of the most recent received data bytes, exactly as long as
        /// m_NoCarrierETBuf. It persists between ReadData calls, so a pattern split across two
        /// reads is still found.
        /// </summary>
        private byte[] m_NoCarrierCheckBuf = new byte[m_NoCarrierETBuf.Length];
        /// <summary>
        /// Cleared after the modem rejects the configured PIN, so UpdateAndGetModemState does not
        /// send it again on later polls. Only Reset sets it back to true.
        /// </summary>
        private bool m_EnterPinNoError = true;

        #endregion

        #region Конструкторы

        /// <summary>
        /// Uses a port supplied by the caller. Nothing is opened or sent here; call Initialize once
        /// the port is configured.
        /// </summary>
        public UniATModem(SerialPort port)
        {
            m_SerialPort = port;
            m_SerialPort.PinChanged += new SerialPinChangedEventHandler(m_SerialPort_PinChanged);
        }

        /// <summary>
        /// Works with its own unconfigured SerialPort. OpenPort later fills it from
        /// ModemSettings.InterfaceParams.
        /// </summary>
        public UniATModem()
        {
            m_SerialPort.PinChanged += new SerialPinChangedEventHandler(m_SerialPort_PinChanged);
        }

        /// <summary>
        /// Only stores the settings. Neither the port nor the modem is touched until
        /// OpenPortAndInitialize is called.
        /// </summary>
        public UniATModem(ATModemSettings modemSettings)
            : this()
        {
            m_ModemSettings = modemSettings;
        }

        /// <summary>
        /// Открыть порт и инициализировать модем
        /// </summary>
        public void OpenPortAndInitialize()
        {
            // Setting NotConnected first means a port that fails to open leaves the object in
            // NotConnected, and UpdateAndGetModemState then tries again on its next poll.
            mv_State = StateEnum.NotConnected;
            if (OpenPort())
                Initialize();
        }

        #endregion Конструкторы

        #region События

        #region IncomingCall

        /// <summary>
        /// На входящий 
        /// </summary>
        /// <param name="callParams"></param>
        protected void OnIncomingCall(IncomingCallParams callParams)
        {
            // Handlers run synchronously on the thread inside ReceiveNewDataFromModem. Right after
            // they return, that method reads callParams.ToTakeCall and callParams.UserData to
            // decide whether to answer.
            if (IncomingCall != null)
                IncomingCall(this, callParams);
        }
        public event IncomingCallDlg IncomingCall;

        #endregion IncomingCall событие

        #region События IncomingMessage и IncomingMessage

        protected void OnIncomingMessage(IncomingMessageParams msgParams)
        {
            if (IncomingMessage != null)
                IncomingMessage(this, msgParams);
        }
        public event IncomingMessageDlg IncomingMessage;

        /// <summary>
        /// Raised only after ATA produced a CONNECT with a parsable speed. userData is whatever the
        /// IncomingCall handler left in its parameters. V25_CheckAndSetCmdMode runs only after all
        /// handlers return.
        /// </summary>
        protected void OnIncomingConnect(int speed, object userData)
        {
            if (IncomingConnect != null)
                IncomingConnect(this, speed, userData);
        }
        public event IncomingConnectDlg IncomingConnect;
        #endregion Message и Connect события

        #endregion События

        #region Добавление строки в лог

        private void AddLogMessage(string msgRef)
        {
        }

        #endregion Добавление строки в лог

        #region Выполнение AT-команды

        /// <summary>
        /// Выполнить AT команду
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="maxLines"></param>
        /// <param name="answer"></param>
        /// <param name="readedLines"></param>
        /// <returns></returns>
        protected bool RunATCommand(string cmd, int maxLines,
            out string answer, out int readedLines)
        {
            // Short overload: no marker line and the per-instance first-line timeout, so the reply
            // ends at OK, at ERROR or at a silent line.
            return RunATCommand(cmd, null, m_Recomm_Answer_OK_ReadTimeout,
                maxLines, out answer, out readedLines);
        }

        /// <summary>
        /// Выполнить AT команду
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="maxLines"></param>
        /// <param name="answer"></param>
        /// <param name="readedLines"></param>
        /// <returns></returns>
        protected bool RunATCommand(string cmd, string ansContStr, 
            int answerTimeoutMS, int maxLines,
            out string answer, out int readedLines)
        {
            // проверка не пришло ли сообщение, чтобы не смешивать с командой
            if (m_SerialPort.BytesToRead > 0)
                ReceiveNewDataFromModem();

            answer = null;
            readedLines = 0;

            // The command ends with CR alone; ReadAnswer switches NewLine to CRLF before it reads
            // the reply.
            m_SerialPort.NewLine = C_CommandTerminationStr;
            // Discarding both buffers drops what is left of earlier replies, so the first line
            // ReadAnswer sees belongs to this command.
            m_SerialPort.DiscardInBuffer();
            m_SerialPort.DiscardOutBuffer();
            bool hasError = false;
            try
            {
                {
                    m_SerialPort.WriteLine(cmd);
                    answer = ReadAnswer(ansContStr, maxLines,
                        answerTimeoutMS, out readedLines, out hasError);
                }
            }
            catch
            {
                // ReadAnswer catches its own exceptions, so this catch mainly covers a WriteLine
                // failure such as a closed port, which is treated as a lost modem.
                answer = null;
                mv_State = StateEnum.NotConnected;
            }
            // A call succeeds only if text was read and no line contained ERROR. For example, a
            // reply of "+CME ERROR: 10" returns false, while a plain "OK" returns true with an
            // empty answer.
            return answer != null && !hasError;
        }

        /// <summary>
        /// Reads with no marker and the per-instance timeout; used when the command was already
        /// written directly to the port.
        /// </summary>
        private string ReadAnswer(int maxLines,
            out int readedLines, out bool hasError)
        {
            return ReadAnswer(null, maxLines, m_Recomm_Answer_OK_ReadTimeout, 
                out readedLines, out hasError);
        }
        /// <summary>
        /// Builds one string from the reply lines. Blank, OK and ERROR lines are left out, unless a
        /// line holds ansContStr. Returns null when not even the first line arrived. Trace for
        /// "\r\n+CSQ: 20,0\r\n\r\nOK\r\n": first line "", then "+CSQ: 20,0" is appended, "" is
        /// skipped, and "OK" stops the loop. The result is "+CSQ: 20,0" with readedLines 3.
        /// </summary>
        private string ReadAnswer(string ansContStr, int maxLines, int answerTimeoutMS, 
            out int readedLines, out bool hasError)
        {
            string readAnswer = null;
            string last = null;
            readedLines = 0;

            // Only the first line gets the long timeout, because the modem may take a while before
            // it starts to answer.
            m_SerialPort.ReadTimeout = answerTimeoutMS;

            int errFoundPos = -1;
            int ansContStrPos = -1;
            bool last_Ok = false;
            try
            {
                m_SerialPort.NewLine = C_AnswerTerminationStr;
                // With echo off, the modem's reply starts with CRLF, so this first line is
                // normally empty. With echo on, it holds the echoed command, for example "AT\r".
                readAnswer = m_SerialPort.ReadLine();
                // After the first line, the reply is expected to follow quickly. A 100 ms gap
                // throws TimeoutException, which ends the reply without discarding what was read.
                m_SerialPort.ReadTimeout = C_AnswerDataReadTimeout;

                bool itsAllRight = readAnswer != null;
                // The pre-decrement allows at most maxLines + 1 further lines; with maxLines 3,
                // the loop reads up to 4.
                while (itsAllRight && --maxLines >= 0)
                {
                    last = m_SerialPort.ReadLine();
                    // OK must fill the whole line, but ERROR may appear anywhere in it, so "+CME
                    // ERROR: n" and "+CMS ERROR: n" also stop the loop.
                    last_Ok = last == C_AnswerOKStr;
                    errFoundPos = last.IndexOf(C_AnswerERRORStr);
                    itsAllRight = errFoundPos < 0 && !last_Ok;
                    if (!String.IsNullOrEmpty(ansContStr))
                    {
                        ansContStrPos = last.IndexOf(ansContStr);
                        // A line holding the marker ends the reply even if it is neither OK nor
                        // ERROR, for example "CONNECT 9600" after ATD or "+CPIN: READY".
                        itsAllRight = itsAllRight && ansContStrPos < 0;
                    }
                    // Lines that ended the loop as OK or ERROR are dropped unless they contain the
                    // marker. This is how "OK" stays in the answer when the marker is "OK".
                    if (itsAllRight || ansContStrPos >= 0)
                    {
                        if (last.Length > 0)
                            readAnswer += last;
                    }
                    // Counts every line after the first, including the terminating OK. Callers use
                    // readedLines > 0 to mean that at least one line followed the first.
                    readedLines++;
                }
            }
            catch (Exception e)
            {
                // A timeout keeps whatever text has arrived. m_NoAnswerFromLastCmd is set only
                // when nothing useful came.
                if (e is TimeoutException)
                {
                    m_NoAnswerFromLastCmd = readAnswer == null || readAnswer.Length == 0;
                }
                else
                {
                    readAnswer = null;
                    m_LastErrorStr = e.Message;
                }
            }

            if (readAnswer == null)
            {
                // Nothing could be read at all, which is taken as a lost connection.
                mv_State = StateEnum.NotConnected;
            }
            else
            {
                m_LastErrorCode = null;
                // Parses a code only when ERROR comes after a prefix. For "+CME ERROR: 10",
                // errFoundPos is 5, the substring starts at 5 + 5 + 1 = 11 and gives " 10", and
                // TryParse accepts the leading space, giving 10. A bare "ERROR" at position 0
                // leaves the code null.
                if (errFoundPos > 1)
                {
                    if (last.Length > errFoundPos)
                    {
                        string intStr = last.Substring(errFoundPos + C_AnswerERRORStr.Length + 1);
                        int intVal;
                        if (Int32.TryParse(intStr, out intVal))
                            m_LastErrorCode = intVal;
                    }
                }
            }
            // errFoundPos so far describes only the last line read, so the accumulated text is
            // also searched, for example an ERROR in a line that was appended before a timeout.
            if (!String.IsNullOrEmpty(readAnswer) && errFoundPos < 0)
                errFoundPos = readAnswer.IndexOf(C_AnswerERRORStr);
            hasError = errFoundPos >= 0;
            return readAnswer;
        }

        #endregion Выполнение AT-команды

        #region SaveChanges

        /// <summary>
        /// В случае необходимости выполняется AT&W.
        /// Вернет TRUE, когда выполнена и 0 - не была необходимости
        /// </summary>
        protected bool SaveChanges_IfExist()
        {
            bool success = false;
            // Sends AT&W only when some setter counted an accepted change. The method returns
            // false both when there is nothing to save and when AT&W fails.
            if (m_ParamChangedCnt > 0)
            {
                int readedLines;
                string modemAnswer;
                if (RunATCommand("AT&W", 2,
                        out modemAnswer, out readedLines))
                {
                    m_ParamChangedCnt = 0;
                    success = true;
                }
            }
            return success;
        }

        #endregion SaveChanges

        #region Reset

        /// <summary>
        /// Сброс переменных
        /// </summary>
        private void Reset()
        {
            // Restores every cached value to its starting default before an initialization.
            // m_ModemSettings, m_CSDBaudrate and the SerialPort configuration are left as they
            // are. The command-mode and carrier flags start as true.
            m_EnterPinNoError = true;
            mv_State = StateEnum.NotConnected;
            m_LastErrorStr = null;
            m_Recomm_Answer_OK_ReadTimeout = C_Answer_OK_ReadTimeout;
            m_NoAnswerFromLastCmd = false;
            m_ParamChangedCnt = 0;
            m_BeforeConnectSpeed = 0;
            m_LastErrorCode = null;
            m_DtrMode = 0;
            mv_UseDsrForGetModemMode = false;
            mv_UseDcdForCarrierDetect = false;
            mv_IsCommandMode = true;
            mv_CarrierOK = true;
            m_ReadCallerPhNumber = true;
            m_ModemInfo_Manufacturer = null;
            m_ModemInfo_FWVersion = null;
            m_ModemInfo_TAModel = null;
            m_ModemInfo_IMEI = 0;
            m_IMSI = 0;
            m_Operator = null;
        }

        #endregion Reset

        #region DsrChanged

        /// <summary>
        /// Runs on the SerialPort event thread while AT commands may be running on the caller's
        /// thread. It writes only the volatile flags and pulses m_DsrChangedMutex.
        /// </summary>
        private void m_SerialPort_PinChanged(object sender, SerialPinChangedEventArgs e)
        {
            SerialPort sp = sender as SerialPort;
            switch (e.EventType)
            {
                case SerialPinChange.CDChanged:
                    // DCD is acted on only after AT&C1 or AT&C0 was accepted. When DSR is not
                    // tracked, losing the carrier is taken to mean the modem is back in command
                    // mode.
                    if (mv_UseDcdForCarrierDetect)
                    {
                        mv_CarrierOK = sp.CDHolding;
                        if (!mv_CarrierOK && !mv_UseDsrForGetModemMode)
                            mv_IsCommandMode = true;
                    }
                    break;
                case SerialPinChange.DsrChanged:
                    if (mv_UseDsrForGetModemMode)
                    {
                        // Only a DSR drop is handled. It marks command mode and wakes
                        // V25_SwitchToCommandMode if that method is waiting after dropping DTR.
                        if (!sp.DsrHolding)
                        {
                            mv_IsCommandMode = true;
                            // Monitor.Pulse must be called while holding the lock. Since the
                            // waiter also holds this lock while it checks DsrHolding, the pulse
                            // cannot arrive between that check and its Wait.
                            lock (m_DsrChangedMutex)
                            {
                                Monitor.Pulse(m_DsrChangedMutex);
                            }
                        }
                    }
                    break;
                case SerialPinChange.CtsChanged:
                    break;
                case SerialPinChange.Break:
                    break;
                case SerialPinChange.Ring:
                    break;
            }
        }

        #endregion DsrChanged

        #region ModemSettings

        /// <summary>
        /// Открыв порт и Initialize
        /// </summary>
        public ATModemSettings ModemSettings
        {
            get { return m_ModemSettings; }
            set 
            {
                // The port is reopened only when the new settings carry a non-empty
                // InterfaceParams that differs from the current one. Settings with empty
                // InterfaceParams are stored without touching the port or the modem.
                bool requestPortReopen = !String.IsNullOrEmpty(value.InterfaceParams) && 
                    (m_ModemSettings.InterfaceParams != value.InterfaceParams);
                m_ModemSettings = value;
                if (!String.IsNullOrEmpty(m_ModemSettings.InterfaceParams))
                {
                    if (requestPortReopen)
                    {
                        ClosePort();
                        OpenPortAndInitialize();
                    }
                    else
                        Initialize();
                }
            }
        }
        #endregion ModemSettings

        #region Инициализация модема V25

        /// <summary>
        /// !!! Порт должен быть открытым
        /// 1) Команда АТV1. Активизация расширенного набора кодов результата.
        /// 2) Команда АТХ4. Расширенный набор кодов результата.
        /// 3) Включение сообщений CLIP
        /// AT+CLIP=1
        /// </summary>
        public void Initialize()
        {
            // Reset puts the state at NotConnected, so any failure below leaves the modem marked
            // as not connected until the plain AT test passes.
            Reset();
            int errors = 0;

            m_SerialPort.NewLine = C_CommandTerminationStr;
            // Starts without flow control. RTS/CTS is switched on further down, and only if the
            // modem accepts AT+IFC=2,2.
            m_SerialPort.Handshake = Handshake.None;
            m_SerialPort.RtsEnable = true;
            m_SerialPort.WriteTimeout = 2000;
            // Opens the port when Initialize is called on its own, for example from the
            // ModemSettings setter when the port settings did not change.
            if (!m_SerialPort.IsOpen)
                m_SerialPort.Open();

            m_SerialPort.DiscardInBuffer();
            m_SerialPort.DiscardOutBuffer();

            int readedLines = 0;
            int sendAtTryCnt = 2;
            string readAnswer = null;
            // Возможно модем в онлайновом режиме - передем в командный
            try
            {
                // Waits 1.55 s in silence before "+++", so a modem still in online data mode can
                // take it as the escape sequence rather than as data.
                Thread.Sleep(1000 + 550);

                m_SerialPort.NewLine = C_CommandTerminationStr;
                // Write rather than WriteLine, so no CR follows "+++".
                m_SerialPort.Write("+++");

                bool hasErrors;
                // An OK here means the modem was still online and has just returned to command
                // mode. In command mode, "+++" usually times out, and the exception is caught
                // inside ReadAnswer.
                readAnswer = ReadAnswer(C_AnswerOKStr, 3, 1500, 
                    out readedLines, out hasErrors);
                if (readAnswer != null && readAnswer.Contains(C_AnswerOKStr))
                {
                    m_SerialPort.DiscardInBuffer();
                    m_SerialPort.DiscardOutBuffer();

                    m_SerialPort.NewLine = C_CommandTerminationStr;
                    // Hangs up the call that was still up before the escape.
                    m_SerialPort.WriteLine("ATH");
                    readAnswer = ReadAnswer(C_AnswerOKStr, 3, 1500,
                        out readedLines, out hasErrors);
                }

                m_SerialPort.DiscardInBuffer();
                m_SerialPort.DiscardOutBuffer();
                // Plain AT test. Its reply decides whether the modem is reachable and whether echo
                // is on.
                m_SerialPort.WriteLine("AT");

                m_SerialPort.ReadTimeout = m_Recomm_Answer_OK_ReadTimeout;
                m_SerialPort.NewLine = C_AnswerTerminationStr;

                // Reads the first line, then at most 2 more lines, stopping at the first line that
                // contains OK. Every line is appended, so the echo stays in readAnswer.
                readAnswer = m_SerialPort.ReadLine();
                string lastAnsLine = null;
                bool itsAllRight = readAnswer != null;
                if (itsAllRight)
                {
                    do
                    {
                        lastAnsLine = m_SerialPort.ReadLine();
                        readAnswer += lastAnsLine;
                        itsAllRight = lastAnsLine.IndexOf(C_AnswerOKStr) < 0;
                        readedLines++;
                        if (!itsAllRight)
                            break;
                    } while (--sendAtTryCnt > 0);
                }
            }
            catch(Exception e)
            {
                int dbgLeft = m_SerialPort.BytesToRead;
                readAnswer = null;
                // A timeout means no modem answered. Other exceptions keep the NotConnected state
                // set by Reset and store the message.
                if (e is TimeoutException)
                {
                    m_NoAnswerFromLastCmd = true;
                    mv_State = StateEnum.NotConnected;
                }
                else
                {
                    m_LastErrorStr = e.Message;
                }
            }

            // Success means OK arrived on the line after the first. With echo on, the lines are
            // "AT\r" and "OK", giving "AT\rOK". With echo off, they are "" and "OK", giving "OK".
            // Either way readedLines is 1 when the earlier "+++" got no answer.
            if (readAnswer != null && 
                readedLines == 1 &&
                readAnswer.Length >= 2)
            {
                // An answer that starts with the echoed "AT" means echo is on. It must be switched
                // off, because later parsing expects the reply to start with an empty line rather
                // than the echoed command.
                bool echoOn = readAnswer.Length >= 2 &&
                    readAnswer[0] == 'A' && readAnswer[1] == 'T';
                if (echoOn)
                {
                    V25_OffEchoMode();
                }

                mv_State = StateEnum.Ready;
                mv_IsCommandMode = true;

                // RTS/CTS is used on the port only after the modem confirms AT+IFC=2,2. A refusal
                // counts as an error and leaves the port without handshake.
                if (m_ModemSettings.UseHardwareHandshake)
                {
                    if (RunATCommand("AT+IFC=2,2",
                        1, out readAnswer, out readedLines))
                    {
                        m_SerialPort.Handshake = Handshake.RequestToSend;
                    }
                    else
                        errors++;
                }
                else
                {
                    // A refused AT+IFC=0,0 is not counted as an error; RTS stays asserted.
                    if (!RunATCommand("AT+IFC=0,0",
                        1, out readAnswer, out readedLines))
                    {
                        m_SerialPort.RtsEnable = true;// пробуем (?)
                    }
                }

                // Verbose result codes (ATV1), extended codes (ATX4) and codes turned on (ATQ0)
                // are what the text comparisons in this class rely on. Each refusal counts as an
                // error, and any error ends in NotSupported.
                if (!RunATCommand("ATV1", 1, out readAnswer, out readedLines))
                    errors++;

                if (!RunATCommand("ATX4", 1, out readAnswer, out readedLines))
                    errors++;

                if (!RunATCommand("ATQ0", 1, out readAnswer, out readedLines))
                    errors++;

                // The reply to AT+ICF is not checked.
                RunATCommand("AT+ICF=3", 1,
                    out readAnswer, out readedLines);

                // These property setters each send a bare AT&C or AT&S query and then the real
                // setting. A refusal turns the tracking flag off instead of failing
                // initialization.
                UseDCD_for_CarrierDetect = m_ModemSettings.UseDcdForCarrierDetect;
                UseDSR_for_GetModemMode = m_ModemSettings.UseDsrForGetModemMode;

                GSM07_ReadCallerPhNumber = true;
                V25_SetDtrFunctionMode(m_ModemSettings._DtrMode);

                // With AT+CMEE=1, failures come back as "+CME ERROR: n", which ReadAnswer turns
                // into m_LastErrorCode for GSM07_StatusOfSIMCard.
                if (!GSM07_IsExtendedErrorReport)
                    GSM07_IsExtendedErrorReport = true;

                V25_GetModemInfo();

                // The modem answered but refused part of the setup. NotSupported keeps
                // UpdateAndGetModemState from querying it further.
                if (errors > 0)
                    mv_State = StateEnum.NotSupported;
            }
        }
        /// <summary>
        /// Turns the SIM status into the modem state; a modem marked NotConnected is not queried.
        /// </summary>
        private void UpdateStatusBySimCard()
        {
            if (mv_State != StateEnum.NotConnected)
            {
                switch (this.GSM07_StatusOfSIMCard)
                {
                    case SIMStatus.Ready:
                        mv_State = StateEnum.Ready;
                        break;
                    case SIMStatus.NeedPIN:
                        mv_State = StateEnum.NeedPIN;
                        break;
                    case SIMStatus.NoSIM:
                        mv_State = StateEnum.NoSIM;
                        break;
                    case SIMStatus.Damaged:
                        mv_State = StateEnum.SIMDamaged;
                        break;
                    // Any status without its own case becomes SIMLocked: NeedPUK, NeedPIN2,
                    // NeedPUK2, NeedPH_PIN, NeedPH_NET, Blocked, and OtherError, which the getter
                    // also returns outside command mode.
                    default:
                        mv_State = StateEnum.SIMLocked;
                        break;
                }
            }
        }
        #endregion Инициализация модема V25

        #region Public

        public bool ModemIsReady
        {
            // True in Ready, and also in any state while the command-mode flag is set. Reset
            // leaves that flag set, so a NotConnected modem also reports true here.
            get { return mv_State == StateEnum.Ready || mv_IsCommandMode; }
        }

        public bool ModemIsBusy
        {
            get
            {
                // Busy covers an incoming call that is ringing (Calling) and both kinds of
                // established call.
                return mv_State == StateEnum.Calling ||
                    mv_State == StateEnum.CommCSD ||
                    mv_State == StateEnum.CommVoice;
            }
        }

        public bool Connected
        {
            // Any state except NotConnected counts, including NotSupported and the SIM states.
            get { return mv_State != StateEnum.NotConnected; }
        }

        public StateEnum State
        {
            get { return mv_State; }
        }

        public string Manufacturer
        {
            get { return m_ModemInfo_Manufacturer; }
        }

        public string FWVersion
        {
            get { return m_ModemInfo_FWVersion; }
        }

        public string TAModel
        {
            get { return m_ModemInfo_TAModel; }
        }

        public ulong IMEI
        {
            get { return m_ModemInfo_IMEI; }
        }

        public int CSDBaudrate
        {
            get { return m_CSDBaudrate; }
        }

        /// <summary>
        /// Переход в командный режим при сбросе DTR (AT&D1)
        /// </summary>
        public bool ToATMode_IfDtrToOFF
        {
            // Assigning false sends AT&D0, which also turns off Disconnect_IfDtrToOFF.
            get { return m_DtrMode == 1; }
            set { V25_SetDtrFunctionMode(value ? 1 : 0); }
        }

        /// <summary>
        /// Разрыв соединения при сбросе DTR (AT&D2)
        /// </summary>
        public bool Disconnect_IfDtrToOFF
        {
            get { return m_DtrMode == 2; }
            set { V25_SetDtrFunctionMode(value ? 2 : 0); }
        }

        public bool UseDSR_for_GetModemMode
        {
            get { return mv_UseDsrForGetModemMode; }
            set
            {
                // Outside command mode the assignment is ignored and the flag keeps its old value.
                if (mv_IsCommandMode)
                {
                    string answer;
                    int readedLines;
                    // The bare AT&S is sent first as a check that the command is supported. The
                    // flag becomes the new value only if both commands return OK; otherwise it is
                    // forced to false.
                    if (RunATCommand("AT&S", 1, out answer, out readedLines) &&
                        RunATCommand(value ? "AT&S1" : "AT&S0", 1, out answer, out readedLines))
                        mv_UseDsrForGetModemMode = value;
                    else
                        mv_UseDsrForGetModemMode = false;
                }
            }
        }

        public bool UseDCD_for_CarrierDetect
        {
            get { return mv_UseDcdForCarrierDetect; }
            set
            {
                if (mv_IsCommandMode)
                {
                    string answer;
                    int readedLines;
                    // Same pattern for DCD: the bare AT&C, then AT&C1 or AT&C0. The flag is set
                    // only if both succeed and is false otherwise.
                    if (RunATCommand("AT&C", 1, out answer, out readedLines) &&
                        RunATCommand(value ? "AT&C1" : "AT&C0", 1, out answer, out readedLines))
                        mv_UseDcdForCarrierDetect = value;
                    else
                        mv_UseDcdForCarrierDetect = false;
                }
            }
        }

        public SerialPort ModemSerialPort
        {
            get { return m_SerialPort; }
        }

        #endregion Public

        #region V25

        /// <summary>
        /// Чтение информации о модеме (производитель, версия, модель, IMEI)
        /// </summary>
        public void V25_GetModemInfo()
        {
            int readedLines;
            string answer;
            // With tryCnt 1, the do-while makes a single pass; a value that could not be read
            // stays null, or 0 for the IMEI.
            int tryCnt = 1;
            int errors = 0;
            m_ModemInfo_Manufacturer = null;
            m_ModemInfo_FWVersion = null;
            m_ModemInfo_TAModel = null;
            m_ModemInfo_IMEI = 0;
            m_SerialPort.DiscardInBuffer();
            m_SerialPort.DiscardOutBuffer();
            do
            {
                errors = 0;
                // Each value is requested only while it is still unknown. This matters only if
                // more than one pass is made.
                if (m_ModemInfo_Manufacturer == null)
                {
                    if (RunATCommand("AT+GMI", 3, out answer, out readedLines))
                        m_ModemInfo_Manufacturer = answer;
                    else
                        errors++;
                }
                if (m_ModemInfo_FWVersion == null)
                {
                    if (RunATCommand("AT+GMR", 3, out answer, out readedLines))
                        m_ModemInfo_FWVersion = answer;
                    else
                        errors++;
                }
                if (m_ModemInfo_TAModel == null)
                {
                    if (RunATCommand("AT+GMM", 3, out answer, out readedLines))
                        m_ModemInfo_TAModel = answer;
                    else
                        errors++;
                }
                if (m_ModemInfo_IMEI == 0)
                {
                    if (RunATCommand("AT+GSN", 3, out answer, out readedLines))
                        UInt64.TryParse(answer, out m_ModemInfo_IMEI);
                    else
                        errors++;
                }
            } while (--tryCnt > 0 && errors > 0);
        }

        /// <summary>
        /// Выключение эха (ATE0)
        /// </summary>
        private void V25_OffEchoMode()
        {
            // Writes ATE0 directly rather than through RunATCommand. With echo still on, the first
            // line read is the echoed "ATE0\r", and OK follows on the next line.
            m_SerialPort.NewLine = C_CommandTerminationStr;
            m_SerialPort.WriteLine("ATE0");
            string readAnswer = null;
            int tryCnt = 1;
            int readedLines = 0;
            m_SerialPort.ReadTimeout = m_Recomm_Answer_OK_ReadTimeout;
            try
            {
                m_SerialPort.NewLine = C_AnswerTerminationStr;
                readAnswer = m_SerialPort.ReadLine();
                m_SerialPort.ReadTimeout = C_AnswerDataReadTimeout;
                string lastAnsLine = null;
                // tryCnt 1 means exactly one line is read after the first, with the 100 ms
                // timeout.
                do
                {
                    lastAnsLine = m_SerialPort.ReadLine();
                    readAnswer += lastAnsLine;
                    readedLines++;
                    if (lastAnsLine.IndexOf(C_AnswerOKStr) >= 0)
                        break;
                } while (--tryCnt > 0);
            }
            catch (Exception e)
            {
                readAnswer = null;
                if (e is TimeoutException)
                    m_NoAnswerFromLastCmd = true;
                else
                    m_LastErrorStr = e.Message;
            }
            // An answer with a second line is taken as acceptance and counted for AT&W. A timeout
            // has already set readAnswer to null, so nothing is counted then.
            if (readedLines > 0 && !String.IsNullOrEmpty(readAnswer))
                m_ParamChangedCnt++;
        }

        /// <summary>
        /// Установка режима реакции на DTR (AT&Dn)
        /// </summary>
        public bool V25_SetDtrFunctionMode(int newMode)
        {
            bool success = false;
            // Outside command mode, nothing is sent and m_DtrMode keeps its value.
            if (mv_IsCommandMode)
            {
                int readedLines;
                string answer;
                string cmd = "AT&D";
                // The bare AT&D must first return OK with at least one further line; only then is
                // AT&Dn sent. Any refusal resets m_DtrMode to 0, so later DTR branches are not
                // taken.
                if (RunATCommand(cmd, 4, out answer, out readedLines) && readedLines > 0)
                {
                    cmd += newMode.ToString();
                    if (RunATCommand(cmd, 3, out answer, out readedLines) && readedLines > 0)
                    {
                        m_DtrMode = newMode;
                        success = true;
                    }
                    else
                        m_DtrMode = 0;
                }
                else
                    m_DtrMode = 0;
            }
            return success;
        }

        /// <summary>
        /// Возврат в режим передачи данных (ATO)
        /// </summary>
        public bool V25_SwitchToDataMode()
        {
            bool success = false;
            // Data mode can be resumed only for a call that exists, that is in CommCSD or
            // CommVoice, and only from command mode.
            if (mv_State == StateEnum.CommCSD || mv_State == StateEnum.CommVoice)
            {
                int readedLines;
                string answer;
                // ATO must return a line containing CONNECT; an OK alone does not count, so the
                // command-mode flag stays set.
                if (mv_IsCommandMode &&
                    RunATCommand("ATO", C_ConnectStr, m_Recomm_Answer_OK_ReadTimeout, 2,
                        out answer, out readedLines) &&
                    readedLines > 0 && answer.IndexOf(C_ConnectStr) >= 0)
                {
                    success = true;
                    mv_IsCommandMode = false;
                    // With AT&D1, DTR is raised while online, so that a later drop in
                    // V25_SwitchToCommandMode can return the modem to command mode.
                    if (ToATMode_IfDtrToOFF)
                        m_SerialPort.DtrEnable = true;
                }
            }
            return success;
        }

        /// <summary>
        /// Переход в командный режим (через DTR или "+++")
        /// </summary>
        public bool V25_SwitchToCommandMode()
        {
            int readedLines;
            string answer = null;
            bool hasError = true;
            // Acts only when a call state or NotConnected is combined with data mode. In every
            // case the method returns the current command-mode flag.
            if (mv_State == StateEnum.NotConnected ||
                mv_State == StateEnum.CommCSD ||
                mv_State == StateEnum.CommVoice)
            {
                if (!mv_IsCommandMode)
                {
                    StateEnum oldState = mv_State;
                    bool switched = false;
                    // In DTR mode 1, dropping DTR is the escape. Up to 3 tries are made, each with
                    // a pause, a 50 ms DTR pulse ending low, and an AT check.
                    if (ToATMode_IfDtrToOFF)
                    {
                        int tryCnt = 3;
                        do
                        {
                            Thread.Sleep(1550);
                            // If DSR is already low, no DSR drop can follow, so waiting on DSR is
                            // turned off. The flag stays off after this call.
                            if (!m_SerialPort.DsrHolding)
                                mv_UseDsrForGetModemMode = false;
                            m_SerialPort.DtrEnable = true;
                            Thread.Sleep(50);
                            m_SerialPort.DtrEnable = false;
                            if (mv_UseDsrForGetModemMode)
                            {
                                Thread.Sleep(C_AnswerDataReadTimeout);
                                // Takes the lock before checking DsrHolding, so a pulse from the
                                // PinChanged handler cannot slip in between the check and
                                // Monitor.Wait. The wait ends on the pulse or after 2 s.
                                lock (m_DsrChangedMutex)
                                {
                                    if (m_SerialPort.DsrHolding)
                                        Monitor.Wait(m_DsrChangedMutex, 2000);
                                }
                            }
                            Thread.Sleep(300);
                            // Restores the state that an earlier failed read may have set to
                            // NotConnected.
                            mv_State = oldState;
                            m_SerialPort.NewLine = C_CommandTerminationStr;
                            m_SerialPort.DiscardInBuffer();
                            m_SerialPort.DiscardOutBuffer();
                            m_SerialPort.WriteLine("AT");
                            answer = ReadAnswer(3, out readedLines, out hasError);
                            // Any reply counts, even ERROR, because it shows the modem reads
                            // commands again.
                            switched = answer != null;
                        } while (--tryCnt > 0 && !switched);
                    }
                    else
                    {
                        int tryCnt = 3;
                        do
                        {
                            // Without DTR mode 1, the Hayes escape "+++" is sent up to 3 times,
                            // each after 1.55 s of silence. A reply must contain OK and no ERROR
                            // to count.
                            Thread.Sleep(1550);
                            m_SerialPort.DiscardOutBuffer();
                            m_SerialPort.Write("+++");
                            mv_State = oldState;
                            answer = ReadAnswer(C_AnswerOKStr, 2, 2000, out readedLines, out hasError);
                            if (answer == null)
                                Thread.Sleep(300);
                        } while (--tryCnt > 0 && answer == null);
                        mv_State = oldState;
                        switched = answer != null && !hasError;
                    }
                    mv_IsCommandMode = switched;
                    // Silence on every try means the modem is lost. A reply other than OK keeps
                    // the old call state with the data-mode flag.
                    if (answer == null && !switched)
                        mv_State = StateEnum.NotConnected;
                    else
                        mv_State = mv_IsCommandMode ? StateEnum.Ready : oldState;
                }
            }
            return mv_IsCommandMode;
        }

        /// <summary>
        /// Разрыв соединения
        /// </summary>
        public bool V25_DisconnectCall()
        {
            int readedLines;
            string answer;
            bool success = false;
            bool hasError;
            try
            {
                // Saved because the DTR reads and V25_SwitchToCommandMode may rewrite mv_State
                // before ATH is tried.
                StateEnum oldState = mv_State;
                // In DTR mode 2, dropping DTR is the hang-up. Up to 3 pulses are tried, and only
                // an exact NO CARRIER or NO DIALTONE answer counts as success.
                if (Disconnect_IfDtrToOFF)
                {
                    int tryCnt = 3;
                    do
                    {
                        m_SerialPort.NewLine = C_CommandTerminationStr;
                        m_SerialPort.DiscardInBuffer();
                        m_SerialPort.DiscardOutBuffer();
                        m_SerialPort.DtrEnable = true;
                        Thread.Sleep(50);
                        m_SerialPort.DtrEnable = false;
                        Thread.Sleep(50);
                        mv_State = oldState;
                        // Only an exact NO CARRIER or NO DIALTONE confirms the hang-up.
                        answer = ReadAnswer(C_NoCarrierStr, 3, C_Answer_OK_ReadTimeout,
                            out readedLines, out hasError);
                        if (answer == C_NoCarrierStr || answer == C_NoDialtoneStr)
                        {
                            success = true;
                            break;
                        }
                    } while (--tryCnt > 0 && answer == null);
                    if (success)
                    {
                        mv_IsCommandMode = true;
                        mv_State = StateEnum.Ready;
                        mv_CarrierOK = false;
                    }
                    else
                    {
                        // Fallback: make sure the modem is in command mode, then hang up with ATH.
                        // The carrier flag is cleared only when ATH succeeds.
                        V25_CheckAndSetCmdMode();
                        if (mv_IsCommandMode &&
                            RunATCommand("ATH", 3, out answer, out readedLines) && readedLines > 0)
                        {
                            mv_State = StateEnum.Ready;
                            mv_CarrierOK = false;
                            success = true;
                            if (m_BeforeConnectSpeed > 0)
                                m_BeforeConnectSpeed = 0;
                        }
                    }
                }
                else
                {
                    // Without DTR mode 2, the modem is first brought to command mode if needed,
                    // and then ATH is sent.
                    if (!mv_IsCommandMode)
                        V25_SwitchToCommandMode();
                    // V25_SwitchToCommandMode may have set Ready or NotConnected; the old state is
                    // restored so only the ATH result decides the state.
                    mv_State = oldState;
                    if (mv_IsCommandMode &&
                        RunATCommand("ATH", 3, out answer, out readedLines) && readedLines > 0)
                    {
                        mv_State = StateEnum.Ready;
                        mv_CarrierOK = false;
                        success = true;
                        if (m_BeforeConnectSpeed > 0)
                            m_BeforeConnectSpeed = 0;
                    }
                }
            }
            catch
            {
                // Any exception, for example from a closed port, is reported as a failed hang-up.
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Ответ на входящий вызов (ATA)
        /// </summary>
        public bool V25_AnswerAnIncomingCall(out int speed)
        {
            bool success = false;
            speed = -1;
            // Only a ringing call (Calling), seen while in command mode, is answered; otherwise
            // the method returns false with speed -1.
            if (mv_IsCommandMode && mv_State == StateEnum.Calling)
            {
                m_SerialPort.DiscardInBuffer();
                int readedLines;
                string answer;
                if (RunATCommand("ATA", C_ConnectStr, C_ATA_AnswerTimeOutMS, 3,
                        out answer, out readedLines) && readedLines > 0)
                {
                    // Trace for "CONNECT 9600/RLP": the slash at 12 is past position 7, so the
                    // text is cut to "CONNECT 9600"; the substring from 8 is "9600", so speed is
                    // 9600. A bare "CONNECT" is not accepted, because no speed follows it.
                    int slashPos = answer.IndexOf('/');
                    if (slashPos > C_ConnectStr.Length)
                        answer = answer.Substring(0, slashPos);
                    int connectPos = answer.IndexOf(C_ConnectStr);
                    if (connectPos >= 0 && connectPos + C_ConnectStr.Length < answer.Length &&
                        Int32.TryParse(answer.Substring(connectPos + C_ConnectStr.Length + 1), out speed))
                    {
                        mv_State = StateEnum.CommCSD;
                        mv_IsCommandMode = false;
                        success = true;
                    }
                }
                // A failed answer puts the state back to Ready, not to Calling.
                if (!success)
                    mv_State = StateEnum.Ready;
            }
            return success;
        }

        /// <summary>
        /// Вызов удаленного модема (ATD)
        /// </summary>
        public CallResult V25_CallModemByCSD_2(string phoneNumber, int waitAnswerSec)
        {
            // A leftover cancellation from an earlier call is cleared before dialing.
            DoWorkFlag = true;
            CallResult result = CallResult.OtherError;
            // Initialize runs only when ModemIsReady is false. Pending unsolicited lines are
            // handled first, so they are not taken as the dial result.
            if (!ModemIsReady)
                Initialize();
            if (m_SerialPort.BytesToRead > 0)
                ReceiveNewDataFromModem();
            // Dialing is refused while the modem is in data mode; the method then returns
            // OtherError.
            if (!mv_IsCommandMode)
                return result;

            m_SerialPort.NewLine = C_CommandTerminationStr;
            m_SerialPort.DiscardOutBuffer();
            m_SerialPort.WriteLine("ATD" + phoneNumber);
            int prevBytesToRead = m_SerialPort.BytesToRead;
            int bytesToRead;
            // Polls every 333 ms, three polls per second. With waitAnswerSec 30, it makes up to 90
            // polls, about 30 s. A value of 0 or less still gives one poll.
            waitAnswerSec *= 3;
            do
            {
                Thread.Sleep(333);
                bytesToRead = m_SerialPort.BytesToRead;
                // Stops once bytes have arrived and their count did not change over one 333 ms
                // poll, so the result line is taken as complete.
                if (bytesToRead > 0 && bytesToRead == prevBytesToRead)
                    break;
                prevBytesToRead = bytesToRead;
                if (!DoWorkFlag)
                    break;
            } while (--waitAnswerSec > 0);

            if (bytesToRead > 0)
            {
                bool hasError;
                int readedLines;
                // OK, the answer to a voice call (ATD...;), is kept in the answer.
                string answer = ReadAnswer(C_AnswerOKStr, 3, m_Recomm_Answer_OK_ReadTimeout,
                    out readedLines, out hasError);
                AddLogMessage(answer);
                // CONNECT means a data call: the modem goes online, and the rate after the space
                // is stored. For "CONNECT 9600/RLP", m_CSDBaudrate becomes 9600.
                int connectPos = answer.IndexOf(C_ConnectStr);
                if (connectPos >= 0)
                {
                    result = CallResult.ConnectOK;
                    mv_State = StateEnum.CommCSD;
                    mv_CarrierOK = true;
                    mv_IsCommandMode = false;
                    int slashPos = answer.IndexOf('/');
                    if (slashPos > C_ConnectStr.Length)
                        answer = answer.Substring(0, slashPos);
                    // If TryParse fails, m_CSDBaudrate becomes 0.
                    if (connectPos + C_ConnectStr.Length < answer.Length)
                        Int32.TryParse(answer.Substring(connectPos + C_ConnectStr.Length + 1), out m_CSDBaudrate);
                }
                else if (answer == C_AnswerOKStr)
                {
                    // After OK the modem stays in command mode for the voice call.
                    result = CallResult.ConnectOK;
                    mv_IsCommandMode = true;
                    mv_State = StateEnum.CommVoice;
                    mv_CarrierOK = true;
                }
                else if (answer.Contains(C_NoCarrierStr) || answer.Contains(C_NoDialtoneStr))
                    result = CallResult.NoCarrier;
                else if (answer == "BUSY")
                    result = CallResult.Busy;
                else if (answer == "NO ANSWER")
                    result = CallResult.NoAnswer;
            }
            // A cleared DoWorkFlag overrides whatever result was parsed. If nothing arrived before
            // the loop ended, the result stays OtherError.
            if (!DoWorkFlag)
                result = CallResult.Cancelled;
            return result;
        }

        /// <summary>
        /// Проверка командного режима и переход в него при необходимости
        /// </summary>
        public void V25_CheckAndSetCmdMode()
        {
            // Old unsolicited input is dropped so that the AT reply is read cleanly.
            m_SerialPort.DiscardInBuffer();
            string answer;
            int readedLines;
            // A short 500 ms probe. Without a marker, the OK line is not kept, so a working modem
            // with echo off gives an empty answer; an answer containing OK also counts.
            mv_IsCommandMode = RunATCommand("AT", null, 500, 4, out answer, out readedLines) &&
                (answer.Length == 0 || answer.Contains(C_AnswerOKStr));
            if (!mv_IsCommandMode)
            {
                // If the probe fails, the escape is tried twice. Each try may itself take several
                // seconds.
                mv_IsCommandMode = V25_SwitchToCommandMode();
                if (!mv_IsCommandMode)
                    mv_IsCommandMode = V25_SwitchToCommandMode();
            }
            if (mv_IsCommandMode)
            {
                // The state is forced to Ready only when the probe answer was empty or missing. An
                // answer with other text keeps the current state.
                if (answer == null || answer.Length == 0)
                    mv_State = StateEnum.Ready;
            }
        }

        /// <summary>
        /// Скорость UART модема (AT+IPR)
        /// </summary>
        public int V25_UART_Baudrate
        {
            get
            {
                int baudrate = -1;
                int readedLines;
                string answer;
                // -1 means the modem was not asked or the query failed. 0 means the "+IPR:" reply
                // could not be parsed, because TryParse sets 0.
                if (mv_IsCommandMode && RunATCommand("AT+IPR?", 3, out answer, out readedLines) &&
                    readedLines > 0 && answer.IndexOf("+IPR:") >= 0)
                {
                    baudrate = 0;
                    // Skips the five characters of "+IPR:". This assumes the reply starts with
                    // that prefix: for "+IPR: 115200", Substring(5).Trim() gives 115200.
                    Int32.TryParse(answer.Substring(5).Trim(), out baudrate);
                }
                return baudrate;
            }
            set
            {
                if (mv_IsCommandMode)
                {
                    // A value of 0 or less is sent as AT+IPR=0 and leaves the port rate unchanged.
                    // A positive value changes the port rate only after the modem replied OK. The
                    // change is counted for AT&W.
                    string cmd = String.Format("AT+IPR={0}", value > 0 ? value : 0);
                    int readedLines;
                    string answer;
                    if (RunATCommand(cmd, 1, out answer, out readedLines) && readedLines > 0)
                    {
                        if (value > 0)
                            m_SerialPort.BaudRate = value;
                        m_ParamChangedCnt++;
                    }
                }
            }
        }

        #endregion V25

        #region Входящие данные

        /// <summary>
        /// Обработка незапрошенных сообщений модема (RING, +CMTI)
        /// </summary>
        public void ReceiveNewDataFromModem()
        {
            // Works only in command mode. In data mode, incoming bytes belong to ReadData.
            if (!m_SerialPort.IsOpen || m_SerialPort.BytesToRead <= 0 || !mv_IsCommandMode)
                return;

            bool hasError;
            int readedLines = 0;
            // Reads up to 6 lines after the first, so RING together with a +CLIP line usually
            // arrives in one reply.
            string answer = ReadAnswer(5, out readedLines, out hasError);
            if (answer == null)
            {
                mv_State = StateEnum.NotConnected;
                return;
            }
            if (answer.Length == 0)
                return;

            // An incoming call. The caller number is taken from the +CLIP line, and if that line
            // is missing, up to 5 more lines are read to find it.
            if (answer.Contains("RING"))
            {
                mv_State = StateEnum.Calling;
                mv_CarrierOK = true;
                int clipPos = answer.IndexOf(C_CPlusClipStr);
                if (clipPos < 0)
                {
                    int addLines;
                    string addAnswer = ReadAnswer(4, out addLines, out hasError);
                    if (addAnswer != null && addLines > 0)
                        answer += addAnswer;
                    // Adding 1 maps "not found" (-1) to 0, which fails the clipPos > 0 check
                    // below.
                    clipPos = answer.IndexOf(C_CPlusClipStr) + 1;
                }
                // For an answer "RING+CLIP: \"12345\",129", the number between the first two
                // quotes after +CLIP: is taken, giving "12345". A number of fewer than 2
                // characters gives a null number.
                int numBeginPos = answer.IndexOf('"', clipPos) + 1;
                int numEndPos = answer.IndexOf('"', numBeginPos);
                string phoneNumber = null;
                if (clipPos > 0 && numBeginPos > 0 && numEndPos - numBeginPos > 1)
                    phoneNumber = answer.Substring(numBeginPos, numEndPos - numBeginPos);

                IncomingCallParams callParams = new IncomingCallParams(phoneNumber);
                OnIncomingCall(callParams);
                // The handler decides through ToTakeCall. A refused call is hung up, and the
                // hang-up is tried a second time if the first attempt fails.
                if (callParams.ToTakeCall)
                {
                    int speed;
                    if (V25_AnswerAnIncomingCall(out speed))
                    {
                        OnIncomingConnect(speed, callParams.UserData);
                        V25_CheckAndSetCmdMode();
                    }
                }
                else if (!V25_DisconnectCall())
                    V25_DisconnectCall();
            }
            else if (answer.Contains("+CMTI:"))
            {
                // For "+CMTI: \"SM\",3", mem keeps its quotes as "\"SM\"", and the text after the
                // comma gives index 3. The memory is selected, the message is read, and
                // IncomingMessage receives the full +CMGR reply without OK.
                int memBeginPos = answer.IndexOf('"');
                int memEndPos = answer.IndexOf('"', memBeginPos + 1) + 1;
                if (memBeginPos > 0 && memEndPos - memBeginPos > 2)
                {
                    string mem = answer.Substring(memBeginPos, memEndPos - memBeginPos);
                    int smsIndex;
                    int usedCells;
                    int allCells;
                    string smsText;
                    if (Int32.TryParse(answer.Substring(memEndPos + 1).Trim(), out smsIndex) &&
                        GSM07_SelectMemoryForSMS(mem, out usedCells, out allCells) &&
                        GSM07_ReadSMS(smsIndex, out smsText))
                    {
                        OnIncomingMessage(new IncomingMessageParams(smsText, smsIndex));
                        // Deletes the message just read once fewer than 3 cells are free. For
                        // example, with 48 of 50 used, 2 cells are free and the message is
                        // deleted.
                        if (usedCells > 0 && allCells > 0 && allCells - usedCells < 3)
                            GSM07_DeleteSMS(smsIndex);
                    }
                }
            }
        }

        public bool SendData(byte[] buffer, int offset, int count)
        {
            // Raw bytes are written only in data mode with a carrier; otherwise nothing is sent
            // and false is returned.
            if (mv_CarrierOK && !mv_IsCommandMode)
            {
                m_SerialPort.Write(buffer, offset, count);
                return true;
            }
            return false;
        }

        public int ReadData(byte[] buffer, int offset, int count)
        {
            if (mv_CarrierOK && !mv_IsCommandMode)
            {
                // Returns -1 outside data mode. The read itself follows the port's current
                // ReadTimeout.
                int readedBytes = m_SerialPort.Read(buffer, offset, count);
                // NO CARRIER from the modem ends the call and returns it to command mode.
                if (readedBytes > 0 && AddBytesAndCheck_NOCARRIER(buffer, offset, readedBytes))
                {
                    mv_IsCommandMode = true;
                    mv_CarrierOK = false;
                    mv_State = StateEnum.Ready;
                }
                return readedBytes;
            }
            return -1;
        }

        /// <summary>
        /// Moves each received byte into the window and compares the whole window with
        /// m_NoCarrierETBuf. found is recomputed for every byte, so only a match that ends at the
        /// last byte of this chunk is reported.
        /// </summary>
        private bool AddBytesAndCheck_NOCARRIER(byte[] buffer, int offset, int readedBytes)
        {
            bool found = false;
            for (int i = 0; i < readedBytes; i++)
            {
                for (int j = 0; j < m_NoCarrierCheckBuf.Length - 1; j++)
                    m_NoCarrierCheckBuf[j] = m_NoCarrierCheckBuf[j + 1];
                m_NoCarrierCheckBuf[m_NoCarrierCheckBuf.Length - 1] = buffer[offset + i];
                found = true;
                for (int j = 0; found && j < m_NoCarrierCheckBuf.Length; j++)
                    found = m_NoCarrierCheckBuf[j] == m_NoCarrierETBuf[j];
                if (found)
                    m_NoCarrierCheckBuf.Initialize();
            }
            return found;
        }

        #endregion Входящие данные

        #region GSM07

        /// <summary>
        /// Состояние SIM-карты (AT+CPIN?)
        /// </summary>
        public SIMStatus GSM07_StatusOfSIMCard
        {
            get
            {
                // OtherError is the default, for command mode off, a failed read, or an unlisted
                // reply or error code.
                SIMStatus status = SIMStatus.OtherError;
                if (mv_IsCommandMode)
                {
                    int readedLines;
                    string answer;
                    // The "+CPIN:" marker makes ReadAnswer return the status line itself, for
                    // example "+CPIN: READY". The switch compares whole strings, so any extra text
                    // leaves OtherError.
                    if (RunATCommand("AT+CPIN?", "+CPIN:", m_Recomm_Answer_OK_ReadTimeout, 3,
                            out answer, out readedLines) && readedLines > 0)
                    {
                        switch (answer)
                        {
                            case "+CPIN: READY":
                                status = SIMStatus.Ready;
                                break;
                            case "+CPIN: SIM PIN":
                                status = SIMStatus.NeedPIN;
                                break;
                            case "+CPIN: SIM PUK":
                                status = SIMStatus.NeedPUK;
                                break;
                            case "+CPIN: SIM PIN2":
                                status = SIMStatus.NeedPIN2;
                                break;
                            case "+CPIN: SIM PUK2":
                                status = SIMStatus.NeedPUK2;
                                break;
                            case "+CPIN: PH-SIM PIN":
                                status = SIMStatus.NeedPH_PIN;
                                break;
                            case "+CPIN: PH-NET PIN":
                                status = SIMStatus.NeedPH_NET;
                                break;
                        }
                    }
                    else if (m_LastErrorCode.HasValue)
                    {
                        // When the command failed, the +CME code kept by ReadAnswer is mapped
                        // instead. This relies on AT+CMEE=1 from Initialize.
                        switch (m_LastErrorCode.Value)
                        {
                            case 5:
                                status = SIMStatus.Blocked;
                                break;
                            case 10:
                                status = SIMStatus.NoSIM;
                                break;
                            case 13:
                                status = SIMStatus.Damaged;
                                break;
                        }
                    }
                }
                return status;
            }
        }

        public bool GSM07_SetPIN(uint pinCode)
        {
            if (mv_IsCommandMode)
            {
                string cmd = String.Format("AT+CPIN={0}", pinCode);
                int readedLines;
                string answer;
                // Success needs an OK reply and at least one line after the first.
                return RunATCommand(cmd, 3, out answer, out readedLines) && readedLines > 0;
            }
            return false;
        }

        /// <summary>
        /// Уровень сигнала (AT+CSQ): младшие 16 бит - уровень, старшие - BER
        /// </summary>
        public bool GSM07_GetSignalQuality(ref uint packValue)
        {
            bool success = false;
            int readedLines;
            string answer;
            // For "+CSQ: 20,99", the text between "+CSQ" + 5 and the comma is " 20", giving 20,
            // and the text after the comma is 99. The packed result is 20 | (99 << 16) = 6488084.
            if (mv_IsCommandMode && RunATCommand("AT+CSQ", 3, out answer, out readedLines) && readedLines > 0)
            {
                int csqPos = answer.IndexOf("+CSQ");
                int commaPos = answer.IndexOf(',');
                if (csqPos >= 0 && commaPos > 0)
                {
                    uint value;
                    if (UInt32.TryParse(answer.Substring(csqPos + 5, commaPos - (csqPos + 5)), out value))
                    {
                        packValue = value;
                        success = true;
                    }
                    if (UInt32.TryParse(answer.Substring(commaPos + 1), out value))
                    {
                        // If only the second value parses, it is ORed into whatever value the
                        // caller passed in.
                        packValue = packValue | (value << 16);
                        success = true;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Состояние регистрации в сети (AT+CREG?)
        /// </summary>
        public GsmRegStatus GSM07_RegStatus
        {
            get
            {
                GsmRegStatus status = GsmRegStatus.Undefined;
                int readedLines;
                string answer;
                // For "+CREG: 0,1", the number after the first comma is 1, giving RegInHomeNet. A
                // reply with more fields after the status does not parse, and Undefined is
                // returned.
                if (mv_IsCommandMode && RunATCommand("AT+CREG?", 3, out answer, out readedLines) && readedLines > 0)
                {
                    int cregPos = answer.IndexOf("+CREG");
                    int commaPos = answer.IndexOf(',');
                    uint regValue;
                    if (cregPos >= 0 && commaPos > 0 &&
                        UInt32.TryParse(answer.Substring(commaPos + 1), out regValue))
                    {
                        // Values 0, 1, 2, 3 and 5 have cases; any other value keeps Undefined.
                        switch (regValue)
                        {
                            case 0:
                                status = GsmRegStatus.NoReg_NoSearch;
                                break;
                            case 1:
                                status = GsmRegStatus.RegInHomeNet;
                                break;
                            case 2:
                                status = GsmRegStatus.NoReg_InSearch;
                                break;
                            case 3:
                                status = GsmRegStatus.RegRejected;
                                break;
                            case 5:
                                status = GsmRegStatus.Rouming;
                                break;
                        }
                    }
                }
                return status;
            }
        }

        /// <summary>
        /// Имя оператора по IMSI
        /// </summary>
        public string GSM07_Operator
        {
            get
            {
                int readedLines;
                string answer;
                ulong imsi;
                if (mv_IsCommandMode && RunATCommand("AT+CIMI", 3, out answer, out readedLines) &&
                    readedLines > 0 && UInt64.TryParse(answer, out imsi))
                {
                    // The name is looked up again only when the IMSI differs from the cached one;
                    // otherwise the cached m_Operator is returned unchanged.
                    if (m_IMSI != imsi)
                    {
                        m_IMSI = imsi;
                        if (RunATCommand("AT+WOPN=?", 1, out answer, out readedLines) && readedLines > 0)
                        {
                            // When AT+WOPN=? returns OK, the name is requested for the first five
                            // IMSI digits and taken from between the first pair of quotes. If this
                            // fails, the earlier m_Operator is kept.
                            if (RunATCommand("AT+WOPN=0," + imsi.ToString().Substring(0, 5), 3,
                                    out answer, out readedLines) && readedLines > 0)
                            {
                                int nameBeginPos = answer.IndexOf('"') + 1;
                                int nameEndPos = answer.IndexOf('"', nameBeginPos);
                                if (nameBeginPos < nameEndPos && nameEndPos - nameBeginPos > 1)
                                    m_Operator = answer.Substring(nameBeginPos, nameEndPos - nameBeginPos);
                            }
                        }
                        else
                        {
                            // Without AT+WOPN, the first five IMSI digits are looked up in a
                            // built-in table of four prefixes.
                            switch (imsi.ToString().Substring(0, 5))
                            {
                                case "25001":
                                    m_Operator = "MTS-RUS";
                                    break;
                                case "25002":
                                    m_Operator = "MegaFon";
                                    break;
                                case "25020":
                                    m_Operator = "TELE2";
                                    break;
                                case "25099":
                                    m_Operator = "Beeline";
                                    break;
                                default:
                                    // An unknown prefix gives an empty string rather than null, so
                                    // callers can tell it apart from a failed query, which returns
                                    // null.
                                    m_Operator = String.Empty;
                                    break;
                            }
                        }
                    }
                    return m_Operator;
                }
                return null;
            }
        }

        /// <summary>
        /// Режим сна (AT+CPAS), установка - выключение (AT+CPOF)
        /// </summary>
        public bool? GSM07_SleepMode
        {
            get
            {
                bool? sleepMode = null;
                int readedLines;
                string answer;
                if (mv_IsCommandMode && RunATCommand("AT+CPAS", 3, out answer, out readedLines) && readedLines > 0)
                {
                    // Parses the number after the colon, for example "+CPAS: 5". Only activity 5
                    // gives true; a parse failure gives null.
                    int valuePos = answer.IndexOf(':') + 1;
                    int activity;
                    if (Int32.TryParse(answer.Substring(valuePos), out activity))
                        sleepMode = activity == 5;
                }
                return sleepMode;
            }
            set
            {
                // Any non-null value, true or false, sends AT+CPOF. The reply is not checked, and
                // null does nothing.
                if (mv_IsCommandMode && value.HasValue)
                {
                    int readedLines;
                    string answer;
                    RunATCommand("AT+CPOF", 1, out answer, out readedLines);
                }
            }
        }

        public bool GSM07_Reload()
        {
            int readedLines;
            string answer;
            // Sends AT+CFUN=1 only in command mode. Success needs OK and at least one line after
            // the first.
            return mv_IsCommandMode &&
                RunATCommand("AT+CFUN=1", 3, out answer, out readedLines) && readedLines > 0;
        }

        /// <summary>
        /// Определение номера вызывающего абонента (AT+CLIP)
        /// </summary>
        public bool GSM07_ReadCallerPhNumber
        {
            get
            {
                int readedLines;
                string answer;
                // Reads fixed positions in the reply. In "+CLIP: 1,1", index 7 is the enable digit
                // and index 9 the provisioning digit, and both must be '1'. A short or failed
                // reply returns the cached value.
                if (mv_IsCommandMode && RunATCommand("AT+CLIP?", 3, out answer, out readedLines) &&
                    readedLines > 0 && answer.Length > 9)
                {
                    bool clipEnabled = answer[7] == '1';
                    bool clipProvisioned = answer[9] == '1';
                    m_ReadCallerPhNumber = clipEnabled && clipProvisioned;
                }
                return m_ReadCallerPhNumber;
            }
            set
            {
                int readedLines;
                string answer;
                // AT+CLIP=n is sent only when the network reports CLIP as provisioned. Otherwise
                // the assignment is ignored and the cached value stays.
                if (mv_IsCommandMode && RunATCommand("AT+CLIP?", 4, out answer, out readedLines) &&
                    answer.Length > 9)
                {
                    bool clipProvisioned = answer[9] == '1';
                    if (clipProvisioned)
                    {
                        string cmd = "AT+CLIP=" + (value ? '1' : '0');
                        if (RunATCommand(cmd, 3, out answer, out readedLines) && readedLines > 0)
                            m_ReadCallerPhNumber = value;
                    }
                }
            }
        }

        public bool GSM07_SelectMemoryForSMS(string mem, out int usedCells, out int allCells)
        {
            // The counts stay -1 when the reply is not parsed. For "+CPMS: 48,50,48,50,48,50", the
            // text from the colon to the first comma gives 48 used, and the text up to the second
            // comma gives 50 total.
            usedCells = -1;
            allCells = -1;
            bool success = false;
            if (mv_IsCommandMode)
            {
                int readedLines;
                string answer;
                success = RunATCommand("AT+CPMS=" + mem, 3, out answer, out readedLines) && readedLines > 0;
                // Success reflects only the AT reply. A failed TryParse below sets that count to
                // 0.
                if (success)
                {
                    int valuePos = answer.IndexOf(':') + 1;
                    int comma1Pos = answer.IndexOf(',');
                    int comma2Pos = answer.IndexOf(',', comma1Pos + 1);
                    if (valuePos > 0 && comma1Pos - valuePos > 0 && comma1Pos + 1 < answer.Length)
                    {
                        Int32.TryParse(answer.Substring(valuePos, comma1Pos - valuePos), out usedCells);
                        Int32.TryParse(answer.Substring(comma1Pos + 1, comma2Pos - comma1Pos - 1), out allCells);
                    }
                }
            }
            return success;
        }

        public bool GSM07_ReadSMS(int smsIndex, out string modemAnswer)
        {
            bool success = false;
            modemAnswer = null;
            if (mv_IsCommandMode)
            {
                int readedLines;
                // Allows up to 200 lines so that long message text is read in full. The
                // modemAnswer returned is the whole reply without the OK line.
                success = RunATCommand("AT+CMGR=" + smsIndex.ToString(), 200,
                    out modemAnswer, out readedLines) && readedLines > 0;
            }
            return success;
        }

        public bool GSM07_DeleteSMS(int smsIndex)
        {
            bool success = false;
            if (mv_IsCommandMode)
            {
                string answer;
                int readedLines;
                // Deletes one message by its index in the memory that GSM07_SelectMemoryForSMS
                // selected last.
                success = RunATCommand("AT+CMGD=" + smsIndex.ToString(), 3,
                    out answer, out readedLines) && readedLines > 0;
            }
            return success;
        }

        /// <summary>
        /// Расширенные коды ошибок (AT+CMEE)
        /// </summary>
        private bool GSM07_IsExtendedErrorReport
        {
            get
            {
                // Reads the mode after "+CMEE:"; a missing or unparsable value counts as 0, so the
                // getter returns false.
                int mode = 0;
                int readedLines;
                string answer;
                if (RunATCommand("AT+CMEE?", 3, out answer, out readedLines) && readedLines > 0)
                {
                    int cmeePos = answer.IndexOf("+CMEE:");
                    if (cmeePos >= 0)
                        Int32.TryParse(answer.Substring(cmeePos + 6).Trim(), out mode);
                }
                return mode == 1;
            }
            set
            {
                // The change is counted for AT&W when the modem accepts it.
                string cmd = String.Format("AT+CMEE={0}", value ? 1 : 0);
                int readedLines;
                string answer;
                if (RunATCommand(cmd, 1, out answer, out readedLines) && readedLines > 0)
                    m_ParamChangedCnt++;
            }
        }

        #endregion GSM07

        #region Нижележащие калбеки и свойства

        #region Изменения ModemState

        /// <summary>
        /// Быстрая проверка (сравнение) состояний
        /// </summary>
        /// <param name="modemState"></param>
        public bool UpdateAndGetModemState(ref ATModemState modemState)
        {
            // Refreshes the caller's snapshot and returns true when anything in it changed. A
            // snapshot whose TimeStampMS is 0 always counts as changed.
            if (ModemSettings != null)
                modemState.Priority = ModemSettings.Priority;

            int ci = modemState.TimeStampMS == 0 ? 1 : 0;
            StateEnum oldState = State;
            // A lost modem is reopened and reinitialized on each poll until it answers again.
            if (oldState == StateEnum.NotConnected)
                OpenPortAndInitialize();

            // States in which the modem cannot be queried skip every query; only Status is
            // compared below.
            if (State != StateEnum.NotConnected &&
                State != StateEnum.NotSupported &&
                State != StateEnum.Damage)
            {
                // Right after a reconnection, the modem identity is copied and ci grows by 4,
                // marking a ModemInfo change.
                if (oldState == StateEnum.NotConnected)
                {
                    modemState.m_lastChangesType = ATModemState.ChangesTypeEnum.ModemInfo;
                    modemState.Manufacturer = m_ModemInfo_Manufacturer;
                    modemState.TAModel = m_ModemInfo_TAModel;
                    modemState.FWVersion = m_ModemInfo_FWVersion;
                    modemState.IMEI = m_ModemInfo_IMEI;
                    ci += 4;
                }

                // During a data call the modem takes no AT commands, so the call state is kept.
                if (mv_State != StateEnum.NotConnected && mv_IsCommandMode)
                {
                    GsmRegStatus gsmRegStatus = GSM07_RegStatus;
                    // Not registered and not searching, or no usable reply: the SIM is checked.
                    // The configured PIN is sent once if the SIM asks for it.
                    if (gsmRegStatus == GsmRegStatus.NoReg_NoSearch ||
                        gsmRegStatus == GsmRegStatus.Undefined)
                    {
                        UpdateStatusBySimCard();

                        // A PINCode of 0 means no PIN is configured. After one rejection,
                        // m_EnterPinNoError stays false until Reset, so the same PIN is not sent
                        // on every poll.
                        if (m_ModemSettings.PINCode > 0 &&
                            mv_State == StateEnum.NeedPIN && m_EnterPinNoError)
                        {
                            if (GSM07_SetPIN(m_ModemSettings.PINCode))
                            {
                                mv_State = StateEnum.Ready;
                                uint signalQuality = 0;
                                if (GSM07_GetSignalQuality(ref signalQuality))
                                {
                                    if (modemState.LevelAndBERPackedValue != signalQuality)
                                    {
                                        modemState.LevelAndBERPackedValue = signalQuality;
                                        ci++;
                                    }

                                    // After the PIN is accepted, registration is read again, so
                                    // the GsmStatus compared below is current.
                                    gsmRegStatus = GSM07_RegStatus;
                                }
                            }
                            else
                            {
                                m_EnterPinNoError = false;
                                mv_State = StateEnum.NeedPIN;
                            }
                        }
                    }
                    else
                    {
                        // When registered or searching, only the signal level and BER pair is
                        // refreshed.
                        uint signalQuality = 0;
                        if (GSM07_GetSignalQuality(ref signalQuality))
                        {
                            if (modemState.LevelAndBERPackedValue != signalQuality)
                            {
                                modemState.LevelAndBERPackedValue = signalQuality;
                                ci++;
                            }
                        }
                    }
                    if (modemState.GsmStatus != gsmRegStatus)
                    {
                        modemState.GsmStatus = gsmRegStatus;
                        ci++;
                    }
                }
            }
            // Status is compared in every case, so a change to or from NotConnected is reported
            // too.
            if (modemState.Status != mv_State)
            {
                modemState.Status = mv_State;
                ci++;
            }

            return ci != 0;
        }
        #endregion Изменения ModemState

        public void ClosePort()
        {
            try
            {
                // Errors on close are ignored, so OpenPort can always start from a closed port.
                if (m_SerialPort.IsOpen)
                    m_SerialPort.Close();
            }
            catch { }
        }

        /// <summary>
        /// Конфигурирует m_SerialPort и открывает его
        /// </summary>
        /// <returns></returns>
        public bool OpenPort()
        {
            // Closes first so the new port settings can be applied. A false result leaves the
            // exception message in m_LastErrorStr.
            ClosePort();
            bool success = false;
            try
            {
                if (SetCOMPortSettings(m_SerialPort,
                        m_ModemSettings.InterfaceParams))
                {
                    // Data bits are always 8, because InterfaceParams carries no field for them.
                    m_SerialPort.DataBits = 8;
                    m_SerialPort.Open();
                    success = m_SerialPort.IsOpen;
                }
            }
            catch(Exception ex)
            {
                m_LastErrorStr = ex.Message;
                success = false;
            }
            return success;
        }

        public string LastErrorStr
        {
            get { return m_LastErrorStr; }
        }

        /// <summary>
        /// Проверка входящих событий (вызов, сообщение)
        /// </summary>
        internal bool CheckAndGetIncomingEvent()
        {
            // Returns true whenever bytes were waiting, even if ReceiveNewDataFromModem found no
            // event or skipped them because the modem was in data mode.
            bool hasData = false;
            if (m_SerialPort.IsOpen && m_SerialPort.BytesToRead > 0)
            {
                ReceiveNewDataFromModem();
                hasData = true;
            }
            return hasData;
        }

        static private string GetCOMPortSettings(SerialPort sPort)
        {
            char parity = ParityEvenCh;
            if (sPort.Parity == Parity.None)
                parity = ParityNoneCh;
            else if (sPort.Parity == Parity.Odd)
                parity = ParityOddCh;

            string stopBitStr = StopBitsOneStr;
            if (sPort.StopBits == StopBits.OnePointFive)
                stopBitStr = StopBitsOnePFiveStr;
            else if (sPort.StopBits == StopBits.Two)
                stopBitStr = StopBitsTwoStr;

            return string.Format("{0};{1};{2};{3}",
                sPort.PortName, sPort.BaudRate, parity, stopBitStr);
        }
        /// <summary>
        /// Parses "name;baud;parity;stop", for example "COM3;9600;N;1". At least four fields are
        /// needed, with a non-empty name and an integer baud rate. Any exception from the
        /// SerialPort setters makes the result false.
        /// </summary>
        static private bool SetCOMPortSettings(SerialPort sPort,
            string value)
        {
            bool success = false;
            string portNameStr = null;
            string[] comPortParams = value.Split(';');
            if (comPortParams.Length >= 4)
            {
                portNameStr = comPortParams[0].Length > 0 ? comPortParams[0] : null;
                int baudrate;
                if (!String.IsNullOrEmpty(portNameStr) &&
                    Int32.TryParse(comPortParams[1], out baudrate))
                {
                    try
                    {
                        sPort.PortName = portNameStr;
                        sPort.BaudRate = baudrate;
                        // Parity starts as Even: 'N' and 'O' override it, and any other letter or
                        // a longer field stays Even.
                        sPort.Parity = Parity.Even;
                        if (comPortParams[2].Length == 1)
                        {
                            switch (comPortParams[2][0])
                            {
                                case ParityNoneCh:
                                    sPort.Parity = Parity.None;
                                    break;
                                case ParityOddCh:
                                    sPort.Parity = Parity.Odd;
                                    break;
                            }
                        }
                        // Stop bits start as One: "1.5" and "2" override it, and any other text
                        // stays One.
                        sPort.StopBits = StopBits.One;
                        if (comPortParams[3].Length > 0)
                        {
                            switch (comPortParams[3])
                            {
                                case StopBitsOnePFiveStr:
                                    sPort.StopBits = StopBits.OnePointFive;
                                    break;
                                case StopBitsTwoStr:
                                    sPort.StopBits = StopBits.Two;
                                    break;
                            }
                        }
                        success = true;
                    }
                    catch { success = false; }
                }
            }
            return success;
        }

        #endregion Нижележащие калбеки и свойства

        #region Константы

        /// <summary>
        /// Commands end with CR, while replies are read as CRLF-terminated lines; ReadAnswer and
        /// Initialize switch NewLine between the two.
        /// </summary>
        private static readonly string C_CommandTerminationStr = "\r";
        private static readonly string C_AnswerTerminationStr = "\r\n";
        private static readonly string C_AnswerOKStr = "OK";
        private static readonly string C_AnswerERRORStr = "ERROR";
        private static readonly string C_ConnectStr = "CONNECT";
        private static readonly string C_NoCarrierStr = "NO CARRIER";
        private static readonly string C_NoDialtoneStr = "NO DIALTONE";
        private static readonly string C_CPlusClipStr = "+CLIP:";
        // "\r\nNO CARRIER\r\n"
        private static byte[] m_NoCarrierETBuf = new byte[] { 13, 10, 78, 79, 32, 67, 65, 82, 82, 73, 69, 82, 13, 10 };

        #endregion Константы

        /// <summary>
        /// Values 0, 1, 2, 3 and 5 are what GSM07_RegStatus maps from the status number after the
        /// comma. Undefined is what it returns when the reply is missing or unparsed.
        /// </summary>
        public enum GsmRegStatus
        {
            NoReg_NoSearch = 0,
            RegInHomeNet = 1,
            NoReg_InSearch = 2,
            RegRejected = 3,
            Undefined = 4,
            Rouming = 5,
        }

        /// <summary>
        /// OtherError is the fallback value of GSM07_StatusOfSIMCard. UpdateStatusBySimCard gives
        /// its own state only to Ready, NeedPIN, NoSIM and Damaged.
        /// </summary>
        public enum SIMStatus
        {
            Ready = 0,
            NoSIM = 1,
            NeedPIN = 2,
            NeedPIN2 = 3,
            NeedPUK = 4,
            NeedPUK2 = 5,
            NeedPH_PIN = 6,
            NeedPH_NET = 7,
            Blocked = 8,
            Damaged = 9,
            OtherError = 10,
        }
    }
}
