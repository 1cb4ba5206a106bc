/*
 * Starts the install progress subscriber as a child process through the dotnet host and captures
 * both its stdout and stderr as lines. It waits for the line saying the subscription is in place
 * before publishing six broadcast messages over MQTT, because messages published before that would
 * be missed. It then expects one printed line per message, in order, except for LicenseChanged.
 * The child is killed with its whole process tree whether the test passes or fails.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using MQTTnet;
using Xunit;

namespace Velnonor.Tests.InstallProgressSubscriber
{
  // Needs an MQTT broker on localhost:1883 (.ci/run starts mosquitto).
  public class ProgressPrintTests
  {
    [Fact]
    public async Task Prints_the_progress_published_on_the_broadcast_channel()
    {
      var lines = new BlockingCollection<string>();
      // DOTNET_HOST_PATH names the host running the tests. If it is not set, "dotnet" is found
      // through PATH.
      var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
      {
        RedirectStandardOutput = true,
        RedirectStandardError = true
      };
      start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Intouch.InstallProgressSubscriber.dll"));
      using var program = Process.Start(start);
      // The handlers are attached before the asynchronous reads start. Null data marks the end of
      // a stream and is skipped.
      program.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
      program.ErrorDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
      program.BeginOutputReadLine();
      program.BeginErrorReadLine();
      try
      {
        Assert.Equal("# Subscribed to intouch/broadcast on localhost", Next(lines));

        using var client = new MqttClientFactory().CreateMqttClient();
        await client.ConnectAsync(new MqttClientOptionsBuilder().WithTcpServer("localhost").Build());
        foreach (var json in new[]
        {
          "{\"Type\":\"OperationStepProgressStarted\",\"App\":{\"Name\":\"Setup\"},\"StepId\":2,\"Step\":\"Copy\",\"TotalSteps\":5}",
          "{\"Type\":\"OperationStepProgress\",\"App\":{\"Name\":\"Setup\"},\"ProgressAmount\":30,\"ProgressTotal\":120}",
          "{\"Type\":\"OperationStepProgress\",\"App\":{\"Name\":\"Setup\"},\"ProgressAmount\":0,\"ProgressTotal\":120}",
          "{\"Type\":\"LicenseChanged\",\"App\":{\"Name\":\"Setup\"}}",
          "{\"Type\":\"OperationCompleted\",\"App\":{\"Name\":\"Setup\"}}",
          "{\"Type\":\"SystemUpdated\"}"
        })
          await client.PublishStringAsync("intouch/broadcast", json, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtLeastOnce);

        Assert.Equal("! [Setup] Step 2 - Copy / 5", Next(lines));
        // Progress is the amount as a percentage of the total: 30 of 120 gives 25.
        Assert.Equal("! [Setup] Progress 25", Next(lines));
        Assert.Equal("! [Setup] Progress 0", Next(lines));
        // Nothing for LicenseChanged: the next line is the completion.
        Assert.Equal("! [Setup] Completed", Next(lines));
        // SystemUpdated has no App, so the completion line is printed under InTouch.
        Assert.Equal("! [InTouch] Completed", Next(lines));
      }
      finally
      {
        program.Kill(true);
      }
    }

    private static string Next(BlockingCollection<string> lines)
    {
      // Each line has 20 seconds to appear. On timeout the test fails with "no line printed".
      Assert.True(lines.TryTake(out var line, TimeSpan.FromSeconds(20)), "no line printed");
      return line;
    }
  }
}
