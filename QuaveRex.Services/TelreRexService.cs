using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Services;
using QuaveRex.Infrastructure.Services.TelreRex;
using QuaveRex.Services.TelreRex;
using QuaveRex.Services.TelreRex.Documents;
using RestSharp;
using RestSharp.Serializers;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Net;
using System.Threading.Tasks;

namespace QuaveRex.Services
{
    public class TelreRexService : ITelreRexService
    {
        private const int TelreRexTimeout = 10000; // 10 seconds

        private readonly ILogger _logger;
        private readonly IGlobalSettingsManager _globalSettingsManager;

        public TelreRexService(
            ILoggerFactory loggerFactory,
            IGlobalSettingsManager globalSettingsManager)
        {
            _globalSettingsManager = globalSettingsManager;
            _logger = loggerFactory.Create(GetType());
        }

        /// <summary>
        /// Gets a list of document versions.
        /// </summary>
        /// <param name="session">The session of active user.</param>
        /// <param name="nro">The document identifier.</param>
        /// <param name="versions">The versions to fetch in a format 'v.1, v.2'.</param>
        /// <param name="date">PI time.</param>
        /// <returns>A collection of documents.</returns>
        public async Task<Response<DocumentDto>> GetDocumentVersions(Session session, long nro, IList<long> versions, DateTime date)
        {
            var pit = date.ConvertFromUtc();
            var restClient = CreateClient(session);
            var search = SearchFactory.CreateForDocument(nro.ToString(), versions.Select(v => v.ToString()).ToList(), pit);

            return await FetchData<DocumentDto>(restClient, CreateDocumentsRequest, search);
        }

        /// <summary>
        /// Gets a document contents.
        /// </summary>
        /// <param name="session">The session of active user.</param>
        /// <param name="nro">The document identifier.</param>
        /// <param name="version">The content version to fetch.</param>
        /// <param name="date">PI time.</param>
        /// <returns>Document contents.</returns>
        public async Task<string> GetDocumentContent(Session session, long nro, long version, DateTime date)
        {
            var pit = date.ConvertFromUtc();
            var restClient = CreateClient(session);
            var search = SearchFactory.CreateForDocumentContent(nro.ToString(), version.ToString(), pit);

            var response = await FetchData<DocumentDto>(restClient, CreateDocumentsRequest, search);
            return response.Results.Select(r => r.Content).SingleOrDefault();
        }

        /// <summary>
        /// Gets a document contents with also abstract text
        /// </summary>
        /// <param name="session">The session of active user.</param>
        /// <param name="nro">The document identifier.</param>
        /// <param name="version">The content version to fetch.</param>
        /// <param name="date">PI time.</param>
        /// <returns>Document contents.</returns>
        public async Task<(string, string)> GetDocumentContentWithAbstractText(Session session, long nro, long version, DateTime date)
        {
            var pit = date.ConvertFromUtc();
            var restClient = CreateClient(session);
            var search = SearchFactory.CreateForDocumentContentWithAbstractText(nro.ToString(), version.ToString(), pit);

            var response = await FetchData<DocumentDto>(restClient, CreateDocumentsRequest, search);
            return response.Results.Select(r => (r.Content, r.AbstractText)).SingleOrDefault();
        }

        /// <summary>
        /// Gets the history of documents
        /// </summary>
        /// <param name="session">The session of active user.</param>
        /// <param name="pit">PI time.</param>
        /// <param name="newerThanDate">Fetch history items newer than date (optional).</param>
        /// <returns>History items.</returns>
        public async Task<Response<HistoryDto>> GetHistory(Session session, DateTime pit, DateTime? newerThanDate = null)
        {
            var pitUtc = pit.ConvertFromUtc();
            var restClient = CreateClient(session);
            var search = SearchFactory.CreateForHistory(pitUtc, newerThanDate);

            return await FetchData<HistoryDto>(restClient, CreateDocumentsRequest, search);
        }

        /// <summary>
        /// Gets user's Briefcase.
        /// </summary>
        /// <param name="session">The session of active user.</param>
        /// <param name="actualizationIdentifier">Identifier of Briefcase's last update.</param>
        /// <returns>User's briefcase.</returns>
        public async Task<UserFolderResponse> GetBriefcase(Session session, string actualizationIdentifier = null)
        {
            var restClient = CreateClient(session);
            var endpointName = "userFolders/synchronize";

            var request = new RestRequest(endpointName)
            {
                JsonSerializer = new RestSharpJsonSerializer(),
                RequestFormat = DataFormat.Json
            };

            request.AddParameter("actualizationIdentifier", actualizationIdentifier);

            var response = await restClient.ExecuteGetTaskAsync<UserFolderResponse>(request);

            HandleResponseStatus(response);

            return response.Data;
        }

        /// <summary>
        /// Gets the new documents of user's Briefcase. Method is limited to fetch up to 100 documents.
        /// </summary>
        /// <param name="session">The session of active user.</param>
        /// <param name="actualizationIdentifier">Identifier of Briefcase's last update.</param>
        /// <returns>Briefcase documents.</returns>
        public async Task<UserFolderResponse> GetNewBriefcaseDocuments(Session session, string actualizationIdentifier)
        {
            var restClient = CreateClient(session);
            var endpointName = $"userFolders/documents/{actualizationIdentifier}";

            var request = new RestRequest(endpointName)
            {
                JsonSerializer = new RestSharpJsonSerializer(),
                RequestFormat = DataFormat.Json
            };

            var response = await restClient.ExecuteGetTaskAsync<UserFolderResponse>(request);

            HandleResponseStatus(response);

            return response.Data;
        }

        /// <summary>
        /// Gets the theses for a document.
        /// </summary>
        /// <param name="session">The session of active user.</param>
        /// <param name="nro">The document identifier.</param>
        /// <param name="date">PI time.</param>
        /// <returns>Theses created for a document.</returns>
        public async Task<Response<ThesisDto>> GetTheses(Session session, long nro, DateTime date)
        {
            var pit = date.ConvertFromUtc();
            var restClient = CreateClient(session);
            var search = SearchFactory.CreateForTheses(nro.ToString(), pit);

            return await FetchData<ThesisDto>(restClient, CreateDocumentsRequest, search);
        }

        /// <summary>
        /// Gets the fragmented document's fragments.
        /// </summary>
        /// <param name="session">The session of active user.</param>
        /// <param name="nro">The document identifier.</param>
        /// <param name="version">Version number of the fragmented document (usually 2, since the 1st is the Keywords set).</param>
        /// <param name="date">Document date.</param>
        /// <returns>An object which represents a fragmented document.</returns>
        public async Task<Response<FragmentedDocumentDto>> GetFragmentedDocumentContent(Session session, long nro, long version, DateTime date)
        {
            var pit = date.ConvertFromUtc();
            var restClient = CreateClient(session);
            var search = SearchFactory.CreateForFragmentedDocumentContent(nro.ToString(), version.ToString(), pit);

            return await FetchData<FragmentedDocumentDto>(restClient, CreateDocumentsRequest, search);
        }

        /// <summary>
        /// Gets the default document's fragment.
        /// </summary>
        /// <param name="session">The session of active user.</param>
        /// <param name="nro">The document identifier.</param>
        /// <param name="version">Version number of the fragmented document (usually 2, since the 1st is the Keywords set).</param>
        /// <param name="date">Document date.</param>
        /// <returns>An object which represents a fragmented document.</returns>
        public async Task<FragmentedDocumentDto> GetDefaultDocumentFragment(Session session, long nro, long version, DateTime date)
        {
            var pit = date.ConvertFromUtc();
            var restClient = CreateClient(session);
            var search = SearchFactory.CreateForDefaultDocumentFragment(nro.ToString(), version.ToString(), pit);
            var request = CreateDocumentsRequest();

            request.AddJsonBody(search);
            var response = await restClient.ExecutePostTaskAsync<Response<FragmentedDocumentDto>>(request);

            HandleResponseStatus(response);

            return response.Data.Results.SingleOrDefault();
        }

        /// <summary>
        /// For this methode it not necessary to have a session. It checks, if blue ocean is available or not.
        /// </summary>
        public async Task<bool> CheckConnectionToTelreRex()
        {
            var client = new RestClient(GetTelreRexUrl());
            client.Timeout = 5000;
            var request = new RestRequest();
            var search = new Search();
            request.AddJsonBody(search);
            var response = await client.ExecuteTaskAsync(request);

            return response.StatusCode == HttpStatusCode.Unauthorized;
        }

        /// <summary>
        /// Get the legal table of contents for a monograph
        /// </summary>
        /// <param name="session">The session of active user.</param>
        /// <param name="nro">The monograph identifier.</param>
        public async Task<string> GetTableOfContentsForMonograph(Session session, long nro)
        {
            var restClient = CreateClient(session);
            var search = SearchFactory.CreateForTableOfContentsMonograph(nro.ToString());
            var request = CreateDocumentsRequest();

            request.AddJsonBody(search);
            var response = await restClient.ExecutePostTaskAsync<Response<TitleMonographDto>>(request);

            HandleResponseStatus(response);

            return response.Data.Results.Single().TitleMonograph?.Tree;
        }

        /// <summary>
        /// Get the document history
        /// </summary>
        /// <param name="session">The session of active user.</param>
        /// <param name="nro">The document identifier.</param>
        public async Task<string> GetDocumentHistory(Session session, long nro)
        {
            var restClient = CreateClient(session);
            var search = SearchFactory.CreateForDocumentHistory(nro.ToString());
            var request = CreateDocumentsRequest();

            request.AddJsonBody(search);
            var response = await restClient.ExecutePostTaskAsync<Response<ActHistoryDto>>(request);

            HandleResponseStatus(response);

            return string.Join(",", response.Data.Results.Single().ActHistory);
        }


        /// <summary>
        /// Get the commentary history reference dates
        /// </summary>
        /// <param name="session">The session of active user.</param>
        /// <param name="nro">The document identifier.</param>
        public async Task<string> GetCommentaryHistory(Session session, long nro)
        {
            var restClient = CreateClient(session);
            var search = SearchFactory.CreateForCommentaryHistory(nro.ToString());
            var request = CreateDocumentsRequest();

            request.AddJsonBody(search);
            var response = await FetchData<string>(restClient, CreateDocumentsRequest, search);

            return string.Join(",", response.Results);
        }


        /// <summary>
        /// Get the local commentary ref
        /// </summary>
        /// <param name="session">The session of active user.</param>
        /// <param name="nro">The document identifier.</param>
        /// <param name="version">Version number of the fragmented document (usually 2, since the 1st is the Keywords set).</param>
        public async Task<LocalCommentaryRefsResultDto> GetLocalCommentaryRefs(Session session, long nro, long version)
        {
            var restClient = CreateClient(session);
            var search = SearchFactory.CreateForLocalCommentaryRefs(nro.ToString(), version.ToString());
            var request = CreateDocumentsRequest();

            request.AddJsonBody(search);
            var response = await restClient.ExecutePostTaskAsync<Response<LocalCommentaryRefsResultDto>>(request);

            HandleResponseStatus(response);

            return  response.Data.Results.Single();
        }
               
        /// <summary>
        /// Gets SIP urls for multiple documents. Each url is based on document's current version.
        /// </summary>
        /// <param name="session">The session of active user.</param>
        /// <param name="nros">The documents identifiers.</param>
        /// <returns>An array of WK-Links in Json format</returns>
        public async Task<IList<DocumentDto>> GetDocumentsLinks(Session session, IList<long> nros)
        {
            var restClient = CreateClient(session);
            var search = SearchFactory.CreateForDocumentsLinks(nros.Select(n => n.ToString()).ToList());
            var request = CreateDocumentsRequest();

            request.AddJsonBody(search);
            var response = await restClient.ExecutePostTaskAsync<Response<DocumentDto>>(request);

            HandleResponseStatus(response);

            return response.Data.Results;
        }

        /// <summary>
        /// Gets the document link for a document with a PIT
        /// </summary>
        /// <param name="session">The session of active user.</param>
        /// <param name="nro">The document identifier.</param>
        /// <param name="date">PIT snapshot.</param>
        /// <returns>A WK-Link in Json format</returns>
        public async Task<string> GetDocumentLinkBasedOnPit(Session session, long nro, DateTime date)
        {
            var pit = date.ConvertFromUtc();
            var restClient = CreateClient(session);
            var search = SearchFactory.CreateForDocumentLinkBasedOnPit(nro.ToString(), pit);
            var request = CreateDocumentsRequest();

            request.AddJsonBody(search);
            var response = await restClient.ExecutePostTaskAsync<Response<DocumentDto>>(request);

            HandleResponseStatus(response);

            return response.Data.Results.Single().SipUrl;
        }

        /// <summary>
        /// Gets the document version based on a PIT
        /// </summary>
        /// <param name="session">The session of active user.</param>
        /// <param name="nro">The document identifier.</param>
        /// <param name="date"> PIT (End of Document) as DateTime. PIT date as string type is deprecated.</param>
        public async Task<long> GetDocumentVersionBasedOnPit(Session session, long nro, DateTime date)
        {
            var pit = date.ConvertFromUtc();
            var restClient = CreateClient(session);
            var search = SearchFactory.CreateForDocumentVersionBasedOnPit(nro.ToString(), pit);
            var request = CreateDocumentsRequest();

            request.AddJsonBody(search);
            var response = await restClient.ExecutePostTaskAsync<Response<DocumentDto>>(request);

            HandleResponseStatus(response);

            return response.Data.Results.Single().Version;
        }
        /// <summary>
        /// Gets the document based on a PIT
        /// </summary>
        /// <param name="session">The session of active user.</param>
        /// <param name="nro">The document identifier.</param>
        /// <param name="date"> PIT (End of Document) as DateTime. PIT date as string type is deprecated.</param>
        public async Task<DocumentDto> GetDocumentBasedOnPit(Session session, long nro, DateTime date)
        {
            var pit = date.ConvertFromUtc();
            var restClient = CreateClient(session);
            var search = SearchFactory.CreateForDocumentBasedOnPit(nro.ToString(), pit);
            var request = CreateDocumentsRequest();

            request.AddJsonBody(search);
            var response = await restClient.ExecutePostTaskAsync<Response<DocumentDto>>(request);

            HandleResponseStatus(response);

            return response.Data.Results.FirstOrDefault();
        }
        /// <summary>
        /// Gets the document TOC
        /// </summary>
        /// <param name="session">The session of active user.</param>
        /// <param name="nro">The document identifier.</param>
        /// <param name="version">Version number of the fragmented document (usually 2, since the 1st is the Keywords set).</param>
        /// <param name="date">The date to get document's content version that was actual at that date.</param>
        public async Task<DocumentTableOfContentsResultDto> GetDocumentTableOfContents(Session session, long nro, long version, DateTime date)
        {
            var pit = date.ConvertFromUtc();
            var restClient = CreateClient(session);
            var search = SearchFactory.CreateForDocumentTableOfContents(nro.ToString(), version.ToString(), pit);
            var result = await FetchData<DocumentTableOfContentsResultDto>(restClient, CreateDocumentsRequest, search);


            return result.Results.FirstOrDefault();

        }
        private IRestClient CreateClient(Session session)
        {
            var client = new RestClient(GetTelreRexUrl());
            client.AddDefaultHeader("Authorization", session.SessionId);
            client.Timeout = TelreRexTimeout;

            return client;
        }

        private IRestRequest CreateDocumentsRequest()
        {
            var endpointName = "documents";

            var request = new RestRequest(endpointName)
            {
                JsonSerializer = new RestSharpJsonSerializer(),
                RequestFormat = DataFormat.Json
            };

            return request;
        }

        private async Task<Response<T>> FetchData<T>(IRestClient client, Func<IRestRequest> requestCreator, Search search)
        {
            var responseData = new Response<T>();

            do
            {
                search.From(responseData.Results.Count);
                var request = requestCreator();
                request.AddJsonBody(search);
                var response = await client.ExecutePostTaskAsync<Response<T>>(request);

                HandleResponseStatus(response);

                responseData.AllDocumentCount = response.Data.AllDocumentCount;
                responseData.Results.AddRange(response.Data.Results);
            }
            while (responseData.Results.Count < responseData.AllDocumentCount);

            return responseData;
        }

        private void HandleResponseStatus(IRestResponse response)
        {
            if (response.ResponseStatus != ResponseStatus.Completed)
            {
                throw new ApiException(ApiErrorCode.ConnectionError, $"Response with status {response.ResponseStatus}");
            }

            switch (response.StatusCode)
            {
                case HttpStatusCode.Unauthorized:
                    _logger.Info("Not authorized to access API.");
                    throw new UnauthorizedAccessException();
                case HttpStatusCode.InternalServerError when response.Content.Contains("Authorization"):
                    _logger.Info("Requesting API without session token.");
                    _logger.Info("Not authorized to access API.");
                    throw new UnauthorizedAccessException();
                case HttpStatusCode.OK:
                    return;
                default:
                    throw new ApiException(ApiErrorCode.InvalidResponse, $"Unexpected response with code {response.StatusCode}: {response.Content}. Skipping.");
            }
        }

        private string GetTelreRexUrl()
        {
            if (IsBorgDisabled())
            {
                return _globalSettingsManager.Get<string>(SettingKey.SecondaryTelreRexPath);
            }
            else
            {
                if (IsPreproductionApiVersionSelected())
                {
                    return _globalSettingsManager.Get<string>(SettingKey.PreproductionTelreRexPath);
                }
                else
                {
                    return _globalSettingsManager.Get<string>(SettingKey.TelreRexPath);
                }

            }
         
        }
        private bool IsBorgDisabled()
        {
            return _globalSettingsManager.Get<bool>(SettingKey.Global.ShouldDisableBorg);
        }
        private bool IsPreproductionApiVersionSelected()
        {
            return _globalSettingsManager.Get<bool>(SettingKey.Global.PreproductionEnabled);
        }
    }
}
