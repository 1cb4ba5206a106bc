/*
 * Result of a warranty plan query. The constructor presets a plan that does not exist, with a
 * fixed early ExpirationDate, ResultStatus 1 and empty, non-null message strings.
 */
using System;

namespace Velnonor.Licensing.Core.ApiModels
{
    public class WarrantyPlanResult
    {
        public WarrantyPlanResult()
        {
            Exists = false;
            ExpirationDate = new DateTime(1900, 1, 1);
            ResultStatus = 1;
            Message = string.Empty;
            SystemMessage = string.Empty;
        }

        public bool Exists { get; set; }

        public DateTime ExpirationDate { get; set; }

        public int ResultStatus { get; set; }

        public string Message { get; set; }

        public string SystemMessage { get; set; }
    }
}
