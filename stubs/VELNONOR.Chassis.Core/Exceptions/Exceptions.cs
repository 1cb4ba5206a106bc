// Stand-in for the maker's VELNONOR.Chassis.Core library (not served): the exceptions the chassis
// exception filter maps to 400, 409 and 404.
using System;
using System.Collections.Generic;

namespace VELNONOR.Chassis.Core.Exceptions
{
    public class ValidationException : Exception
    {
        /// <summary>
        /// Messages per field name.
        /// </summary>
        public IDictionary<string, string[]> Errors { get; }

        public ValidationException(IDictionary<string, string[]> errors) : base("One or more validation errors occurred.")
        {
            Errors = errors;
        }
    }

    public class AlreadyExistsException : Exception
    {
        public AlreadyExistsException(string message) : base(message)
        {
        }
    }

    public class NotFoundException : Exception
    {
        public NotFoundException(string message) : base(message)
        {
        }
    }
}
