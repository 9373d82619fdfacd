using System;
using System.Collections.Generic;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;

namespace QuaveRex.Infrastructure.DataAccess.Repositories
{
    public interface IDocumentRepository : IRepository<Document>
    {
        Document GetByNroAndVersion(long nro, long version);
        long GetIdByNroAndVersion(long nro, long version);
        IList<Document> GetNroAndVersionsByNro(IList<long> nros);
        IList<Document> GetNroVersionsAndSignaturesByNro(IList<long> nros);
        IList<Document> GetNewestByNro(IList<long> nros);
        IList<Document> GetWithoutHistoryByNro(long nro);
        IList<Document> GetNroVersionAndEffectiveDateByNro(long nro);
        IList<Document> GetAllByDocumentType(DocumentType documentType);
        IList<Document> GetNroAndTableOfContentsByDocumentType(DocumentType documentType);
        IList<Document> GetNroAndTableOfContentsByNros(IList<long> nros);
        IList<Document> GetNroAndDocumentHistoryByDocumentType(DocumentType documentType);
        IList<Document> GetNrosByTableOfContentsId(long tableOfContentsId);
        string GetContentById(long id);
        string GetAbstractTextById(long id);
        bool HasContent(long nro, long version);
        bool HasHistory(long id);
        bool DoesDocumentExist(long nro, long version);
        IList<Document> GetOrphansNro(DateTime maxDate);
        void SaveContent(Document entity);
        void SaveContent(long id, string content);
        void SaveAbstractText(Document entity);
        void SaveTableOfContents(Document entity);
        void SaveTableOfContents(long documentId, TableOfContents tableOfContents);
        void SaveTableOfContentsByNroAndVersion(Document entity);
        void SaveDocumentHistory(Document entity);
        void SaveViewDate(Document entity);
        void SaveSynchronizationFlag(long nro, long version, bool isSynchronized);
        void DeleteByNro(long nro);
    }
}
