/*
 * Turns exceptions thrown by controller actions into error responses. After each action,
 * OnActionExecuted skips contexts that have no exception or one already handled. Otherwise it
 * takes the innermost exception when there is an inner one, logs it, and maps it by type to an
 * ErrorResponse with status 400, 409, 404 or 500. Marking the context handled keeps MVC from
 * rethrowing the exception.
 */
namespace VELNONOR.Chassis.Host.Exceptions.Filters;

using Core.Errors.Models;
using Core.Exceptions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Logging;
using System;

public class HttpResponseExceptionFilter : IActionFilter, IOrderedFilter
{
    private readonly ILogger<HttpResponseExceptionFilter> _logger;

    /// <summary>
    /// A high Order puts this filter close to the action, so its OnActionExecuted sees the
    /// exception before filters with a lower Order.
    /// </summary>
    public int Order { get; set; } = int.MaxValue - 10;

    public HttpResponseExceptionFilter(ILogger<HttpResponseExceptionFilter> logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// There is nothing to do before the action; the interface requires this method.
    /// </summary>
    public void OnActionExecuting(ActionExecutingContext context)
    {
    }

    public void OnActionExecuted(ActionExecutedContext context)
    {
        if (IsToSkipHandleException(context)) return;

        // E.g. an InvalidOperationException wrapping a NotFoundException yields the
        // NotFoundException, so the client gets 404 rather than 500.
        var exception = GetException(context);
        _logger.LogError(exception,"Something went wrong. ");
        // Any exception type not listed here falls through to a generic 500.
        var objectResult = exception switch
        {
            ValidationException validationException => HandleValidationException(validationException),
            AlreadyExistsException alreadyExistsException => HandleAlreadyExistsException(alreadyExistsException),
            NotFoundException notFoundException => HandleNotFoundException(notFoundException),
            _ => HandleUnhandledException(exception)
        };
        context.Result = objectResult;
        context.ExceptionHandled = true;
    }
    /// <summary>
    /// The message is fixed, so exception details reach only the log and never the response body.
    /// </summary>
    private ObjectResult HandleUnhandledException(Exception? exception)
    {
        var errorResponse = new ErrorResponse();
        errorResponse.Errors.Add(new ErrorModel
        {
            Message = "An unexpected error occurred."
        });

        var objectResult = new ObjectResult(errorResponse)
        {
            StatusCode = StatusCodes.Status500InternalServerError
        };

        return objectResult;
    }
    private ObjectResult HandleValidationException(ValidationException validationException)
    {
        var errorResponse = new ErrorResponse();
        // Each field can carry several messages, and each one becomes its own ErrorModel; e.g.
        // Email with two errors gives two entries, both named Email.
        foreach (var (field, errors) in validationException.Errors)
        {
            foreach (string error in errors)
            {
                var errorModel = new ErrorModel
                {
                    FieldName = field,
                    Message = error
                };
                errorResponse.Errors.Add(errorModel);
            }
        }

        var objectResult = new ObjectResult(errorResponse)
        {
            StatusCode = StatusCodes.Status400BadRequest
        };

        return objectResult;
    }

    private ObjectResult HandleNotFoundException(NotFoundException notFoundException)
    {
        if (notFoundException == null) throw new ArgumentNullException(nameof(notFoundException));

        // FieldName is always the literal Entity, and the text comes from the exception.
        var errorModel = new ErrorModel
        {
            FieldName = "Entity",
            Message = notFoundException.Message
        };
        var errorResponse = new ErrorResponse(errorModel);

        var objectResult = new ObjectResult(errorResponse)
        {
            StatusCode = StatusCodes.Status404NotFound
        };

        return objectResult;
    }

    private ObjectResult HandleAlreadyExistsException(AlreadyExistsException alreadyExistsException)
    {
        if (alreadyExistsException == null) throw new ArgumentNullException(nameof(alreadyExistsException));

        // Unlike the not-found case, no FieldName is set.
        var errorModel = new ErrorModel
        {
            Message = alreadyExistsException.Message
        };
        var errorResponse = new ErrorResponse(errorModel);

        var objectResult = new ObjectResult(errorResponse)
        {
            StatusCode = StatusCodes.Status409Conflict
        };

        return objectResult;
    }

    private static bool IsToSkipHandleException(ActionExecutedContext context)
    {
        // An exception that an inner filter has already marked as handled keeps that filter's
        // result.
        return context.Exception == null || context.ExceptionHandled;
    }

    private static Exception? GetException(ActionExecutedContext context)
    {
        return context.Exception?.InnerException != null
                        ? context.Exception.GetBaseException()
                        : context.Exception;
    }
}
