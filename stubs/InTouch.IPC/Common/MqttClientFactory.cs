// Stand-in for the maker's InTouch.IPC library (not served): makes the MQTT clients a subscriber
// connects with (MQTTnet 5).
using MQTTnet;

namespace InTouch.IPC.Common.Factory
{
  public class MqttClientFactory
  {
    private readonly MQTTnet.MqttClientFactory _factory = new MQTTnet.MqttClientFactory();

    public IMqttClient CreateMqttClient()
    {
      return _factory.CreateMqttClient();
    }
  }
}
