/*
 * Classifies TelreRex API failures as generic, connection, invalid-response or parsing errors.
 */
namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public enum ApiErrorCode
    {
        Generic,
        ConnectionError,
        InvalidResponse,
        ParsingError
    }
}
