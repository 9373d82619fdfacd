// Stand-in for the Borg log-on SOAP service (sign-in and licence): LogOn always answers HasLicence=false,
// GetLicenceInfo always an expired licence, Refresh true for a non-empty session, GetUsedSession a fixed name;
// and its seamless sign-in redirect, a plain redirect to returnUrl for a non-empty session.
// It never hands out a valid licence.
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace TelreRexServer
{
    public static class BorgSoap
    {
        private const string Nil = " i:nil=\"true\"/>";

        private const string LogOnResult = "<ExceededMaximumFailedLogOnTrials>false</ExceededMaximumFailedLogOnTrials>"
            + "<HasAccess>false</HasAccess><HasLicence>false</HasLicence><IncorrectPassword>false</IncorrectPassword>";

        private const string UsedSessionResult = "<Access><Id>1</Id><IsGroupAccess>false</IsGroupAccess><ExpirationDate" + Nil
            + "<CreationDate" + Nil + "<IsOffline>false</IsOffline><User><Id>1</Id><FirstName>Test</FirstName>"
            + "<LastName>User</LastName><LogOnFailedCount>0</LogOnFailedCount><WantToRetrievePassword>false</WantToRetrievePassword>"
            + "<Enabled>true</Enabled><RegistrationRequired>false</RegistrationRequired><Deleted>false</Deleted>"
            + "<DeletePending>false</DeletePending><DeleteDeadline" + Nil + "<PartiallyRegisteredDate" + Nil
            + "<IsAnonymous>false</IsAnonymous><CanChangePassword>false</CanChangePassword></User></Access>";

        private const string LicenceResult = "<Id>1</Id><Origin>Borg</Origin><MaxAccessesCount>1</MaxAccessesCount>"
            + "<ExpirationGraceDate" + Nil + "<ExpirationDate>2020-01-31T23:59:59</ExpirationDate>"
            + "<StartDate>2019-01-01T00:00:00</StartDate><Locked>false</Locked><LockedLastModyfication" + Nil
            + "<HasFreeAccesses>false</HasFreeAccesses><AllowedSessionKillNumber>0</AllowedSessionKillNumber>";

        public static void MapBorg(this WebApplication app)
        {
            app.MapPost("/borg/LogOnWebService.asmx", Answer);
            app.MapPost("/borg/AuthorizationWebService.asmx", Answer);
            app.MapGet("/borg/SeamlessAuth", (string sessionId, string returnUrl) =>
                string.IsNullOrEmpty(sessionId) ? Results.Unauthorized() : Results.Redirect(returnUrl));
        }

        private static async Task Answer(HttpContext context)
        {
            var envelope = await XDocument.LoadAsync(context.Request.Body, LoadOptions.None, context.RequestAborted);
            var call = envelope.Root.Elements().First(e => e.Name.LocalName == "Body").Elements().First();
            var sessionId = call.Elements().FirstOrDefault(e => e.Name.LocalName == "sessionId")?.Value;
            var operation = call.Name.LocalName;
            var result = operation switch
            {
                "LogOn" => LogOnResult,
                "Refresh" => string.IsNullOrEmpty(sessionId) ? "false" : "true",
                "GetUsedSession" => UsedSessionResult,
                "GetLicenceInfo" => LicenceResult,
                _ => null
            };
            if (result == null)
            {
                context.Response.StatusCode = StatusCodes.Status400BadRequest;
                return;
            }

            context.Response.ContentType = "text/xml; charset=utf-8";
            await context.Response.WriteAsync("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>"
                + $"<{operation}Response xmlns=\"http://telrovo.pl/wk.borg/\" xmlns:i=\"http://www.w3.org/2001/XMLSchema-instance\">"
                + $"<{operation}Result>{result}</{operation}Result></{operation}Response></s:Body></s:Envelope>");
        }
    }
}
