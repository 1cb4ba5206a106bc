/*
 * Checks that Mediator routes by request type: a handler registered for NavigationRequest receives
 * the page that was sent. Sending an UpdateRequest with no handler registered throws
 * KeyNotFoundException.
 */
using System.Collections.Generic;
using Velnonor.Licensing.Core.Infrastructure;
using Xunit;

namespace Velnonor.Tests.Core
{
    public class MediatorTests
    {
        [Fact]
        public void Send_reaches_the_handler_registered_for_the_request_type()
        {
            IMediator mediator = new Mediator();
            // Starts as null so the assertion fails if the handler never ran.
            AppPage? received = null;
            mediator.RegisterHandler<NavigationRequest>(r => received = r.Page);

            mediator.Send(new NavigationRequest { Page = AppPage.Licenses });

            Assert.Equal(AppPage.Licenses, received);
        }

        [Fact]
        public void Send_without_a_registered_handler_throws()
        {
            IMediator mediator = new Mediator();

            Assert.Throws<KeyNotFoundException>(() => mediator.Send(new UpdateRequest { LicenseId = "1" }));
        }
    }
}
