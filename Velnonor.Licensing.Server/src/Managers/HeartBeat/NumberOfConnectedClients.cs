/*
 * Pairs a current and a previous count of connected clients as two settable integers.
 */
namespace Velnonor.Licensing.Server.Managers.HeartBeat
{
    public struct NumberOfConnectedClients
    {
        public int Current { get; set; }
        public int Previous { get; set; }
    }
}
