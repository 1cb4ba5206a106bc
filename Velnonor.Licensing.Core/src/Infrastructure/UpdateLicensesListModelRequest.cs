/*
 * Mediator message carrying a list of license models and a Remove flag.
 */
using System.Collections.Generic;
using Velnonor.Licensing.Core.Model;

namespace Velnonor.Licensing.Core.Infrastructure
{
    public class UpdateLicensesListModelRequest : IRequest
    {
        public List<LicenseModel> Licenses { get; set; }
        public bool Remove { get; set; }
    }
}
