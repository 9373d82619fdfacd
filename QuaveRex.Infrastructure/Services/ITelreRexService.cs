/*
 * Declares the asynchronous contract for getting documents from the TelreRex backend: versions,
 * content, abstracts, history, briefcase folders, theses, fragments, tables of contents,
 * commentary references and links. It also defines the SessionError values that, per their
 * summary, are converted from HTTP response codes. Every method except CheckConnectionToTelreRex
 * takes a Session as its first argument. Most lookups are keyed by nro, and many also take a
 * version and a date.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Services.TelreRex;
using QuaveRex.Infrastructure.Utils;
using GalaSoft.MvvmLight;

namespace QuaveRex.Infrastructure.Services
{
    public interface ITelreRexService
    {
        /// <summary>
        /// Unlike GetDocumentContent, this takes several versions at once and wraps its result in a
        /// Response.
        /// </summary>
        Task<Response<DocumentDto>> GetDocumentVersions(Session session, long nro, IList<long> versions,
            DateTime date);
        Task<string> GetDocumentContent(Session session, long nro, long version, DateTime date);
        /// <summary>
        /// Returns a named tuple, so one call gives both the title and the abstract text.
        /// </summary>
        Task<(string Title, string AbstractText)> GetDocumentContentWithAbstractText(Session session, long nro, long version, DateTime date);

        /// <summary>
        /// newerThanDate defaults to null, so callers may leave it out.
        /// </summary>
        Task<Response<HistoryDto>> GetHistory(Session session, DateTime date,
            DateTime? newerThanDate = null);

        /// <summary>
        /// actualizationIdentifier is optional here, but GetNewBriefcaseDocuments requires it.
        /// </summary>
        Task<UserFolderResponse> GetBriefcase(Session session, string actualizationIdentifier = null);
        Task<UserFolderResponse> GetNewBriefcaseDocuments(Session session, string actualizationIdentifier);
        Task<Response<ThesisDto>> GetTheses(Session session, long nro, DateTime date);
        /// <summary>
        /// The result is wrapped in a Response, while GetDefaultDocumentFragment returns a bare
        /// FragmentedDocumentDto.
        /// </summary>
        Task<Response<FragmentedDocumentDto>> GetFragmentedDocumentContent(Session session, long nro, long version, DateTime date);
        Task<FragmentedDocumentDto> GetDefaultDocumentFragment(Session session, long nro, long version, DateTime date);
        /// <summary>
        /// This is the only member that needs no Session.
        /// </summary>
        Task<bool> CheckConnectionToTelreRex();
        Task<string> GetTableOfContentsForMonograph(Session session, long nro);
        Task<string> GetDocumentHistory(Session session, long nro);
        Task<string> GetCommentaryHistory(Session session, long nro);
        Task<LocalCommentaryRefsResultDto> GetLocalCommentaryRefs(Session session, long nro, long version);
        Task<IList<DocumentDto>> GetDocumentsLinks(Session session, IList<long> nros);
        /// <summary>
        /// This and the next two methods take the same nro and date, and return a link, a version
        /// number or a whole DocumentDto.
        /// </summary>
        Task<string> GetDocumentLinkBasedOnPit(Session session, long nro, DateTime date);
        Task<long> GetDocumentVersionBasedOnPit(Session session, long nro, DateTime date);
        Task<DocumentDto> GetDocumentBasedOnPit(Session session, long nro, DateTime date);
        Task<DocumentTableOfContentsResultDto> GetDocumentTableOfContents(Session session, long nro, long version, DateTime date);
    }

    /// <summary>
    /// Errors convertaber from HTTP Response code.
    /// </summary>
    public enum SessionError
    {
        /// <summary>
        /// Incorrect token, session id
        /// </summary>
        InvalidSession,

        /// <summary>
        /// Incorrect login or password. AD Server not available.
        /// </summary>
        InvalidCredentials,

        /// <summary>
        /// User don't have appropriate license.
        /// </summary>
        NoLicence,

        /// <summary>
        /// User cannot log in. Next attempt not less than 3 hours from last attempt.
        /// </summary>
        ExceededMaximumFailedLogInAttempts,

        /// <summary>
        /// LDAP attribute VIPRestricted == true
        /// </summary>
        NoAccess,

        Unknown
    }

}
