/*
 * Mediator message asking to open or close the settings panel.
 */
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Core.Infrastructure
{
    public class SettingsPanelRequest : IRequest
    {
        public bool Open { get; set; }
    }
}
