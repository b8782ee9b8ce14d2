namespace GALDELIX
{
    /// <summary>
    /// Passed to the IncomingMessage handlers for a message the modem announced. No handler in
    /// the program reads the answer to AT+CMGR or the index in the SMS memory, so they are not
    /// kept.
    /// </summary>
    internal class IncomingMessageParams
    {
        public IncomingMessageParams(string text, int smsIndex)
        {
        }
    }
}
