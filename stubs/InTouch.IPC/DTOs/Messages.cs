// Stand-in for the maker's InTouch.IPC library (not served): the broadcast messages the install
// progress subscriber reads. On the wire each is a JSON object whose "Type" names the class,
// e.g. {"Type":"OperationCompleted","App":{"Name":"Setup"}}.
namespace InTouch.IPC.DTOs.ApplicationEvents
{
  public class ApplicationInfo
  {
    public string Name { get; set; }
  }

  public class SystemUpdated
  {
  }
}

namespace InTouch.IPC.DTOs.OperationEvents
{
  using InTouch.IPC.DTOs.ApplicationEvents;

  public class OperationStepProgressStarted
  {
    public ApplicationInfo App { get; set; }

    public int StepId { get; set; }

    public string Step { get; set; }

    public int TotalSteps { get; set; }
  }

  public class OperationStepProgress
  {
    public ApplicationInfo App { get; set; }

    public long ProgressAmount { get; set; }

    public long ProgressTotal { get; set; }
  }

  public class OperationCompleted
  {
    public ApplicationInfo App { get; set; }
  }
}
