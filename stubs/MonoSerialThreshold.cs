// Stand-in for what Mono's SerialPort lacks: its ReceivedBytesThreshold setter only throws
// NotImplementedException, so serialModule.OpenPort would stop before Open. Apply() makes that
// setter do nothing (the threshold only paces DataReceived, which Mono never raises). The tests
// and the example compile this file in; the library does not.
using System.IO.Ports;
using HarmonyLib;

static class MonoSerialThreshold
{
    public static void Apply()
    {
        new Harmony("ZaltaDor.MonoSerialThreshold").Patch(AccessTools.PropertySetter(typeof(SerialPort), nameof(SerialPort.ReceivedBytesThreshold)),
            prefix: new HarmonyMethod(typeof(MonoSerialThreshold), nameof(Skip)));
    }

    static bool Skip()
    {
        return false;
    }
}
