// Stand-in for the maker's InTouch.IPC library (not served): where InTouch broadcasts go, the MQTT
// broker on this machine (port 1883) and the topic every InTouch message is published on.
namespace InTouch.IPC.Common
{
  public static class Broadcast
  {
    public const string HostName = "localhost";

    public const string DefaultChannel = "intouch/broadcast";
  }
}
