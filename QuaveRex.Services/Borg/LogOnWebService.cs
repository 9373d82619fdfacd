using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using QuaveRex.Services.Borg.AuthorizationWebService;

namespace QuaveRex.Services.Borg.LogOnWebService
{
    [ServiceContract(Namespace = "http://telrovo.pl/wk.borg/", ConfigurationName = "LogOnWebServiceSoap")]
    public interface LogOnWebServiceSoap
    {
        [OperationContract(Action = "http://telrovo.pl/wk.borg/LogOn", ReplyAction = "*")]
        LogOnCredentials LogOn(LogOnCredentials credentials);

        [OperationContract(Action = "http://telrovo.pl/wk.borg/Refresh", ReplyAction = "*")]
        bool Refresh(string sessionId);

        [OperationContract(Action = "http://telrovo.pl/wk.borg/GetUsedSession", ReplyAction = "*")]
        UsedSessionProxy GetUsedSession(string sessionId);
    }

    [DataContract(Namespace = "http://telrovo.pl/wk.borg/")]
    public class LogOnCredentials
    {
        [DataMember]
        public string Login { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public string ApplicationId { get; set; }

        [DataMember]
        public bool AutoLogOn { get; set; }

        [DataMember]
        public bool ExceededMaximumFailedLogOnTrials { get; set; }

        [DataMember]
        public bool IncorrectPassword { get; set; }

        [DataMember]
        public bool HasLicence { get; set; }

        [DataMember]
        public bool HasAccess { get; set; }

        [DataMember]
        public string SessionId { get; set; }
    }

    [DataContract(Namespace = "http://telrovo.pl/wk.borg/")]
    public class UsedSessionProxy
    {
        [DataMember]
        public AccessProxy Access { get; set; }
    }

    public class LogOnWebServiceSoapClient : ClientBase<LogOnWebServiceSoap>, LogOnWebServiceSoap
    {
        public LogOnWebServiceSoapClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public LogOnCredentials LogOn(LogOnCredentials credentials)
        {
            return Channel.LogOn(credentials);
        }

        public bool Refresh(string sessionId)
        {
            return Channel.Refresh(sessionId);
        }

        public UsedSessionProxy GetUsedSession(string sessionId)
        {
            return Channel.GetUsedSession(sessionId);
        }
    }
}
