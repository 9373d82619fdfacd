/*
 * Logs users in, refreshes sessions, reads licence expiry and builds seamless-sign-in redirect
 * URLs through the SOAP log-on and authorization web services. Every public method first checks a
 * global setting, and when it is on, returns fixed results without calling any service. Otherwise
 * each call builds a fresh SOAP client from settings that choose production or preproduction
 * endpoints and product codes. The blocking SOAP call runs on a background task. Log-on responses
 * become valid or invalid Session objects in CreateSession.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Services;
using QuaveRex.Services.Borg.AuthorizationWebService;
using QuaveRex.Services.Borg.LogOnWebService;
using JetBrains.Annotations;

namespace QuaveRex.Services
{
    public class SessionService : ISessionService
    {
        private readonly IGlobalSettingsManager _globalSettingsManager;

        /// <summary>
        /// Read from settings on every access, so a change takes effect on the next call. When
        /// true, log-in returns a valid "testSession" session, Refresh returns true, expiry is
        /// DateTime.MaxValue and the redirect is the target URL unchanged.
        /// </summary>
        private bool IsDisabled => _globalSettingsManager.Get<bool>(SettingKey.Global.PriorityETermsDisabeld);

        public SessionService(IGlobalSettingsManager globalSettingsManager)
        {
            _globalSettingsManager = globalSettingsManager;
        }

        public async Task<Session> LogInWithCredentials(string login, string password)
        {
            if (IsDisabled)
            {
                return Session.CreateValid("testSession", "username");
            }

            var client = CreateLogOnClient();
            
            // AutoLogOn is always requested. ApplicationId carries the production or preproduction
            // product code, chosen by the PreproductionEnabled setting.
            var credentials = new LogOnCredentials
            {
                Login = login,
                Password = password,
                AutoLogOn = true,
                ApplicationId = GetProductCode()
            };

            // LogOn blocks, so StartNew runs it on a thread-pool task. The response comes back as
            // the same LogOnCredentials type, and CreateSession reads its status flags.
            var response = await Task.Factory.StartNew(() => client.LogOn(credentials));

            return await CreateSession(client, response);
        }

        public async Task<bool> Refresh(string sessionId)
        {
            if (IsDisabled)
            {
                return true;
            }

            var client = CreateLogOnClient();
            return await Task.Factory.StartNew(() => client.Refresh(sessionId));
        }

        public async Task<DateTime?> GetLicenceExpirationDate(string sessionId)
        {
            if (IsDisabled)
            {
                return DateTime.MaxValue;
            }

            var client = CreateAuthorizationClient();
            var request = new GetLicenceInfoRequest(new GetLicenceInfoRequestBody() {sessionId = sessionId});

            var response = await Task.Factory.StartNew(() => client.GetLicenceInfo(request));

            // A missing body or result gives null, meaning unknown expiry. This differs from
            // DateTime.MaxValue, which is returned when a result exists but holds neither date.
            if(response.Body?.GetLicenceInfoResult == null)
            {
                return null;
            }
            
            // The grace date takes precedence over the plain expiration date when both are
            // present.
            var licenceEndDate = response.Body.GetLicenceInfoResult.ExpirationGraceDate ?? 
                                 response.Body.GetLicenceInfoResult.ExpirationDate;
            if (licenceEndDate != null)
            {
                var expirationDateUtc = ConvertDateToUtc(licenceEndDate.Value);
                return expirationDateUtc;
            }

            return DateTime.MaxValue;
        }

        public string GetSeamlessAuthRedirectUrl(string targetUrl, string sessionId)
        {
            // These checks run before the IsDisabled test, so empty arguments throw even when the
            // services are switched off.
            if (string.IsNullOrEmpty(targetUrl))
            {
                throw new ArgumentException("Value cannot be null or empty", nameof(targetUrl));
            }

            if (string.IsNullOrEmpty(sessionId))
            {
                throw new ArgumentException("Value cannot be null or empty", nameof(sessionId));
            }

            if (IsDisabled)
            {
                return targetUrl;
            }

            // string.Format fills the configured template's {0} with the product code from
            // GetSipSytatiaProductCode, {1} with the session id and {2} with the target URL as
            // given.
            return string.Format(GetBorgApiSeamlessAuthRedirectUrl(), GetSipSytatiaProductCode(), sessionId, targetUrl);
        }

        private LogOnWebServiceSoap CreateLogOnClient()
        {
            var basicHttpsBinding = new BasicHttpBinding()
            {
                Name = "LogOnWebServiceSoap"
            };
            
            // Transport security is used only for an https URL, and any other scheme gets none.
            // new Uri throws if the setting is not an absolute URI.
            basicHttpsBinding.Security = new BasicHttpSecurity() {Mode = new Uri(GetBorgLogOnApiUrl()).Scheme == Uri.UriSchemeHttps ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None};
            
            var endpointAddress = new EndpointAddress(GetBorgLogOnApiUrl());
            var client = new LogOnWebServiceSoapClient(basicHttpsBinding, endpointAddress);
            return client;
        }

        private AuthorizationWebServiceSoap CreateAuthorizationClient()
        {
            var basicHttpsBinding = new BasicHttpBinding()
            {
                Name = "AuthorizationWebServiceSoap"
            };
            
            basicHttpsBinding.Security = new BasicHttpSecurity() {Mode = new Uri(GetBorgAuthorizationApiUrl()).Scheme == Uri.UriSchemeHttps ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None};
            
            var endpointAddress = new EndpointAddress(GetBorgAuthorizationApiUrl());
            var client = new AuthorizationWebServiceSoapClient(basicHttpsBinding, endpointAddress);
            return client;
        }

        
        /// <summary>
        /// Failure flags are checked in a fixed priority: too many failed attempts, wrong password,
        /// no licence, no access, then a missing session id. For example, IncorrectPassword true
        /// with HasLicence false gives InvalidCredentials, because the earlier branch wins.
        /// </summary>
        private async Task<Session> CreateSession(LogOnWebServiceSoap client, LogOnCredentials logOnCredentials)
        {
            SessionError? sessionError = null;

            if (logOnCredentials.ExceededMaximumFailedLogOnTrials)
            {
                sessionError = SessionError.ExceededMaximumFailedLogInAttempts;
            }
            else if (logOnCredentials.IncorrectPassword)
            {
                sessionError = SessionError.InvalidCredentials;
            }
            else if (!logOnCredentials.HasLicence)
            {
                sessionError = SessionError.NoLicence;
            }
            else if (!logOnCredentials.HasAccess)
            {
                sessionError = SessionError.NoAccess;
            }
            else if (logOnCredentials.SessionId == null)
            {
                sessionError = SessionError.Unknown;
            }

            if (sessionError != null)
            {
                return Session.CreateInvalid(sessionError.Value);
            }

            // Falls back to the Login value carried in the response when the full-name lookup
            // returns null.
            var username = await GetUsername(client, logOnCredentials.SessionId) ?? logOnCredentials.Login;
            return Session.CreateValid(logOnCredentials.SessionId, username);
        }

        /// <summary>
        /// Returns null instead of throwing: any failure, including a missing Access or User
        /// object, is caught. First and last names are joined and trimmed, so a missing last name
        /// leaves just the first name, and two empty names give null.
        /// </summary>
        [CanBeNull]
        private async Task<string> GetUsername(LogOnWebServiceSoap client, string sessionId)
        {
            try
            {
                var usedSession = await Task.Factory.StartNew(() => client.GetUsedSession(sessionId));
                var fullName = $"{usedSession.Access.User.FirstName} {usedSession.Access.User.LastName}".Trim();
                return !string.IsNullOrWhiteSpace(fullName) ? fullName : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// This and the getters below read PreproductionEnabled on every call and return the
        /// matching production or preproduction setting.
        /// </summary>
        private string GetBorgLogOnApiUrl()
        {
            if (!IsPreproductionApiVersionSelected())
            {
                return _globalSettingsManager.Get<string>(SettingKey.Global.BorgApiLogOnUrl);
            }

            return _globalSettingsManager.Get<string>(SettingKey.Global.BorgApiLogOnUrlPreprod);
        }

        private string GetBorgAuthorizationApiUrl()
        {
            if (!IsPreproductionApiVersionSelected())
            {
                return _globalSettingsManager.Get<string>(SettingKey.Global.BorgApiAuthorizationUrl);
            }

            return _globalSettingsManager.Get<string>(SettingKey.Global.BorgApiAuthorizationUrlPreprod);
        }

        private string GetBorgApiSeamlessAuthRedirectUrl()
        {
            if (!IsPreproductionApiVersionSelected())
            {
                return _globalSettingsManager.Get<string>(SettingKey.Global.BorgApiSeamlessAuthRedirectUrl);
            }

            return _globalSettingsManager.Get<string>(SettingKey.Global.BorgApiSeamlessAuthRedirectUrlPreprod);
        }

        private string GetProductCode()
        {
            if (!IsPreproductionApiVersionSelected())
            {
                return _globalSettingsManager.Get<string>(SettingKey.Global.ProductCode);
            }

            return _globalSettingsManager.Get<string>(SettingKey.Global.ProductCodePreprod);
        }

        private string GetSipSytatiaProductCode()
        {
            if (!IsPreproductionApiVersionSelected())
            {
                return _globalSettingsManager.Get<string>(SettingKey.Global.SipSytatiaProductCode);
            }

            return _globalSettingsManager.Get<string>(SettingKey.Global.SipSytatiaProductCodePreprod);
        }

        private bool IsPreproductionApiVersionSelected()
        {
            return _globalSettingsManager.Get<bool>(SettingKey.Global.PreproductionEnabled);
        }

        /// <summary>
        /// Treats the value as wall-clock time in the Windows zone "Central European Standard Time"
        /// and converts it to UTC. For example, 12:00 in winter (UTC+1) becomes 11:00 UTC, and
        /// 12:00 in summer (UTC+2) becomes 10:00 UTC. FindSystemTimeZoneById throws if the zone id
        /// is unknown to the system.
        /// </summary>
        private DateTime ConvertDateToUtc(DateTime date)
        {
            var timeZoneId = TimeZoneInfo.FindSystemTimeZoneById("Central European Standard Time");

            return TimeZoneInfo.ConvertTimeToUtc(date, timeZoneId);
        }
        
    }
}
