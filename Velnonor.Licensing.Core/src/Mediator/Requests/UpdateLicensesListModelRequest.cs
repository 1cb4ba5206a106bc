/*
 * Request carrying a list of LicenseModel values and a Remove flag. What the flag changes is up to
 * the handler.
 */
using Velnonor.Licensing.Core.Infrastructure;
using System.Collections.Generic;

namespace Velnonor.Licensing.Core.Mediator.Requests
{
    public class UpdateLicensesListModelRequest : IRequest
    {
        public List<LicenseModel> Licenses { get; set; }

        public bool Remove { get; set; }
    }
}
