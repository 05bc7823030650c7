/*
 * Enumerates decoding outcomes. Fail comes first, so it is the default value.
 */
using System.Runtime.CompilerServices;


namespace Motion.Encryption
{
    public enum DecodingFlag
    {
        Fail,
        LANDecoding,
        SoftdogDecoding,
        FileDecoding,
        NetworkDecoding,
        TrialVersionDecoding,
        Manual
    }
}
