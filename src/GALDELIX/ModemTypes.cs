/*
 * Declares modem-related values: call outcomes, modem and SIM states, and delegate signatures for
 * incoming call, connection and message notifications. Every enum member has an explicit int
 * value, so the numbers stay fixed.
 */
namespace GALDELIX
{
    internal enum CallResult : int
    {
        Cancelled = 0,
        ConnectOK = 1,
        Busy = 2,
        NoAnswer = 3,
        NoCarrier = 4,
        OtherError = 5,
    }

    internal delegate void IncomingCallDlg(object sender, IncomingCallParams callParams);

    internal delegate void IncomingConnectDlg(object sender, int speed, object incommingCallUserData);

    internal delegate void IncomingMessageDlg(object sender, IncomingMessageParams msgParams);

    internal enum StateEnum : int
    {
        NotConnected = 0,
        NotSupported = 1,
        NoSIM = 2,
        NeedPIN = 3,
        SIMLocked = 4,
        SIMDamaged = 5,
        Calling = 6,
        CommCSD = 7,
        CommVoice = 8,
        Ready = 9,
        GSMOff = 10,
        Damage = 11,
    }
}
