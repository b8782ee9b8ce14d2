namespace GALDELIX
{
    /// <summary>
    /// Passed to the IncomingMessage handlers: the modem's answer to AT+CMGR and the index of
    /// the message in the SMS memory.
    /// </summary>
    internal class IncomingMessageParams
    {
        private string m_Text;
        private int m_SmsIndex;

        public IncomingMessageParams(string text, int smsIndex)
        {
            m_Text = text;
            m_SmsIndex = smsIndex;
        }

        public string Text
        {
            get { return m_Text; }
        }

        public int SmsIndex
        {
            get { return m_SmsIndex; }
        }
    }
}
