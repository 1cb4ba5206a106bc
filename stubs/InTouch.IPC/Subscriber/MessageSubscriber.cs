// Stand-in for the maker's InTouch.IPC library (not served): subscribes to a channel (MQTT topic)
// on a broker through MQTTnet 5 and raises MessageReceived with each message turned into its DTO.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using MqttClientFactory = InTouch.IPC.Common.Factory.MqttClientFactory;
using InTouch.IPC.DTOs.ApplicationEvents;
using InTouch.IPC.DTOs.OperationEvents;
using InTouch.IPC.Subscriber.Messaging.Messages;
using MQTTnet;
using Velnonor.Logging;

namespace InTouch.IPC.Subscriber.Messaging.Receiver
{
  public class MessageSubscriber
  {
    private static readonly Dictionary<string, Type> MessageTypes = new[]
    {
      typeof(OperationStepProgressStarted), typeof(OperationStepProgress), typeof(OperationCompleted), typeof(SystemUpdated)
    }.ToDictionary(t => t.Name);

    private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

    private readonly string _hostName;
    private readonly string _channel;
    private readonly ILogger _logger;
    private readonly MqttClientFactory _clientFactory;
    private readonly string _clientId;
    private readonly bool _cleanSession;
    private IMqttClient _client;

    /// <param name="clientId">MQTT client id; null lets the client make one.</param>
    /// <param name="cleanSession">Start a new session on the broker rather than resume one.</param>
    public MessageSubscriber(string hostName, string channel, ILogger logger, MqttClientFactory clientFactory,
                             string clientId, bool cleanSession)
    {
      _hostName = hostName;
      _channel = channel;
      _logger = logger;
      _clientFactory = clientFactory;
      _clientId = clientId;
      _cleanSession = cleanSession;
    }

    public event EventHandler<MessageReceivedEventArgs> MessageReceived;

    public async Task StartAsync()
    {
      _client = _clientFactory.CreateMqttClient();
      _client.ApplicationMessageReceivedAsync += e =>
      {
        OnMessage(e.ApplicationMessage.ConvertPayloadToString());
        return Task.CompletedTask;
      };

      var options = new MqttClientOptionsBuilder().WithTcpServer(_hostName).WithCleanSession(_cleanSession);
      if (_clientId != null)
        options = options.WithClientId(_clientId);

      await _client.ConnectAsync(options.Build());
      await _client.SubscribeAsync(_channel);
      _logger.Write(new LogMessage(LogLevel.Debug, $"Subscribed to {_channel} on {_hostName}"));
    }

    private void OnMessage(string payload)
    {
      object message;
      try
      {
        var json = JsonSerializer.Deserialize<JsonElement>(payload);
        message = json.TryGetProperty("Type", out var type) && MessageTypes.TryGetValue(type.GetString() ?? "", out var dtoType)
          ? json.Deserialize(dtoType, JsonOptions)
          : json;
      }
      catch (JsonException e)
      {
        _logger.Write(new LogMessage(LogLevel.Warn, $"Unreadable message on {_channel}: {e.Message}"));
        return;
      }

      MessageReceived?.Invoke(this, new MessageReceivedEventArgs(message));
    }
  }
}
