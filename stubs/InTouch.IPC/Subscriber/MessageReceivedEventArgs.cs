// Stand-in for the maker's InTouch.IPC library (not served): one received broadcast, as its DTO,
// or as the raw JSON element when its type is none the library knows.
using System;

namespace InTouch.IPC.Subscriber.Messaging.Messages
{
  public class MessageReceivedEventArgs : EventArgs
  {
    public MessageReceivedEventArgs(object message)
    {
      Message = message;
    }

    public object Message { get; }
  }
}
