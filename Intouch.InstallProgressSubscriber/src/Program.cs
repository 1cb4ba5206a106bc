/*
 * Runs a console process that subscribes to broadcast install events and prints the recognised
 * ones through ConsoleLogger. Main attaches the handler before StartAsync so that early messages
 * reach it, then idles forever. The handler matches each message by type and silently ignores any
 * type it does not list.
 */
using System;
using System.Threading.Tasks;
using Velnonor.Logging;
using InTouch.IPC.Common;
using InTouch.IPC.Common.Factory;
using InTouch.IPC.DTOs.ApplicationEvents;
using InTouch.IPC.DTOs.OperationEvents;
using InTouch.IPC.Subscriber.Messaging.Messages;
using InTouch.IPC.Subscriber.Messaging.Receiver;

namespace Intouch.InstallProgressSubscriber
{
  internal class Program
  {
    private static async Task Main()
    {
      var logger = new ConsoleLogger();
      var mqttClientFactory = new MqttClientFactory();

      // create subscriber
      var subscriber = new MessageSubscriber(
        Broadcast.HostName,
        Broadcast.DefaultChannel,
        logger, mqttClientFactory,
        null,
        true);

      subscriber.MessageReceived += SubscriberOnMessageReceived(logger);

      try
      {
        await subscriber.StartAsync();

        // The loop only keeps the process alive, since messages arrive through the event handler.
        while (true)
        {
          await Task.Delay(5000);
        }
      }
      catch (Exception e)
      {
        Console.WriteLine(e);
        // Rethrowing after printing ends the process with the original failure.
        throw;
      }
    }

    private static EventHandler<MessageReceivedEventArgs> SubscriberOnMessageReceived(ConsoleLogger logger)
    {
      return (sender, eventArgs) =>
      {
        // Cases are tried in order, so the first matching type wins.
        switch (eventArgs.Message)
        {
          case OperationStepProgressStarted stepProgressStarted:
            logger.Info($"[{stepProgressStarted.App.Name}] Step {stepProgressStarted.StepId} - {stepProgressStarted.Step} / {stepProgressStarted.TotalSteps}");
            break;
          case OperationStepProgress operationsStepProgress:
            // The double cast makes the division floating point: 30 of 120 gives 25, and the "0"
            // format rounds 1 of 3 to 33.
            var percent = (double)operationsStepProgress.ProgressAmount / operationsStepProgress.ProgressTotal * 100;
            logger.Info($"[{operationsStepProgress.App.Name}] Progress {percent:0}");
            break;
          case OperationCompleted operationCompleted:
            logger.Info($"[{operationCompleted.App.Name}] Completed");
            break;
          case SystemUpdated _:
            logger.Info("[InTouch] Completed");
            break;
        }
      };
    }
  }
}
