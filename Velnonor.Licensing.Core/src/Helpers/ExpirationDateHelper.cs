/*
 * Classifies an optional expiration date against local time. No date counts as Ok, a past date as
 * Expired, a date under 30 days ahead as AboutToExpire, and a later one as Ok. For example, ten
 * days ahead gives AboutToExpire.
 */
using System;
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Core.Helpers
{
    public static class ExpirationDateHelper
    {
        public static ExpirationDateStatus GetExpirationStatus(DateTime? expirationDate)
        {
            if (expirationDate == null)
            {
                return ExpirationDateStatus.Ok;
            }

            if (expirationDate.Value < DateTime.Now)
            {
                return ExpirationDateStatus.Expired;
            }

            if (expirationDate.Value < DateTime.Now.AddDays(30))
            {
                return ExpirationDateStatus.AboutToExpire;
            }

            return ExpirationDateStatus.Ok;
        }
    }
}
