using System;

namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public class ApiException : Exception
    {
        public ApiErrorCode ErrorCode { get; }

        public ApiException(ApiErrorCode errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }
    }
}
