// Stand-in for the maker's VELNONOR.Chassis.Core library (not served): the error body the chassis
// filters write.
using System.Collections.Generic;

namespace VELNONOR.Chassis.Core.Errors.Models
{
    public class ErrorResponse
    {
        public List<ErrorModel> Errors { get; } = new List<ErrorModel>();

        public ErrorResponse()
        {
        }

        public ErrorResponse(ErrorModel error)
        {
            Errors.Add(error);
        }
    }

    public class ErrorModel
    {
        public string FieldName { get; set; }
        public string Message { get; set; }
    }
}
