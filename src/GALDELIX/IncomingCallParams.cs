namespace GALDELIX
{
    /// <summary>
    /// Passed to the IncomingCall handlers. A handler sets ToTakeCall to answer the call
    /// (ATA), otherwise the modem hangs up.
    /// </summary>
    internal class IncomingCallParams
    {
        /// <summary>
        /// Set to true by a handler to answer the call.
        /// </summary>
        public bool ToTakeCall;

        /// <summary>
        /// Any object of the handler. It is handed on to the IncomingConnect handlers.
        /// </summary>
        public object UserData;

        /// <summary>
        /// phoneNumber is the caller's number from +CLIP, or null when it was not given; no
        /// handler in the program reads it, so it is not kept.
        /// </summary>
        public IncomingCallParams(string phoneNumber)
        {
        }
    }
}
