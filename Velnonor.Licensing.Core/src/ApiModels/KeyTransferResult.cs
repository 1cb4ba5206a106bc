/*
 * Carries the outcome of a key transfer: a message, a success flag, update acknowledgement text
 * and an integer status code. The constructor sets four of these; V2CRecoverFile stays null until
 * assigned.
 */
namespace Velnonor.Licensing.Core.ApiModels
{
    public class KeyTransferResult
    {
        public KeyTransferResult(string message, bool success, string updateAck, int haspStatus)
        {
            Message = message;
            Success = success;
            UpdateAcknowledge = updateAck;
            HaspStatusAsInt = haspStatus;
        }

        public string Message { get; set; }
        public bool Success { get; set; }
        public string UpdateAcknowledge { get; set; }
        public int HaspStatusAsInt { get; set; }
        public string V2CRecoverFile { get; set; }
    }
}
