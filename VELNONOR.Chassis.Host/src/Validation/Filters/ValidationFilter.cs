using System.Linq;
using System.Threading.Tasks;
using VELNONOR.Chassis.Core.Errors.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace VELNONOR.Chassis.Host.Validation.Filters
{
    /// <summary>
    /// Per documentation:
    /// For Controllers configured with the [ApiController] attribute, an invalid model bounces the offending request back with Bad Request (400) status code as the response
    /// If validation fails on other endpoints then we should manually return the BadRequestObjectResult 
    /// https://docs.microsoft.com/en-us/aspnet/core/mvc/controllers/testing?view=aspnetcore-3.1#overpost-attack-scenario
    /// </summary>
    internal class ValidationFilter : IAsyncActionFilter
    {
        public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
        {
            // When binding or validation left errors, the action is never run and a 400 with an
            // ErrorResponse is returned instead.
            if (!context.ModelState.IsValid)
            {
                // Only entries that have at least one error are kept; each key becomes a FieldName
                // and each message becomes its own ErrorModel.
                var errorsInModelState = context.ModelState
                    .Where(x => x.Value != null && x.Value.Errors.Count > 0)
                    .ToDictionary(kvp => kvp.Key, kvp => kvp.Value?.Errors.Select(x => x.ErrorMessage))
                    .ToArray();

                var errorResponse = new ErrorResponse();

                foreach (var (key, value) in errorsInModelState)
                {
                    // An entry with no message list adds nothing to the response.
                    if (value == null) continue;
                    foreach (var subError in value)
                    {
                        var errorModel = new ErrorModel()
                        {
                            FieldName = key,
                            Message = subError
                        };
                        errorResponse.Errors.Add(errorModel);
                    }
                }

                context.Result = new BadRequestObjectResult(errorResponse);
                return;
            }

            await next();
        }
    }
}
