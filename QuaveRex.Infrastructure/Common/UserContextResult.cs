namespace QuaveRex.Infrastructure.Common
{
    public enum UserContextResult
    {
        Success,
        CanNotGetAccessToken,
        GetSocialCredentialsErrorFromSytatia,
        InvalidCredentials,
        NoLicence,
        ExceededMaximumFailedLogInAttempts,
        NoAccess,
        ConnectionWithSytatiaOnlineFailed
    }
}
