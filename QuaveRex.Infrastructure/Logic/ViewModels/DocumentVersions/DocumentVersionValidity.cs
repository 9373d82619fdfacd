/*
 * Validity states of a document version, including one for versions not yet evaluated.
 */
namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentVersions
{
    public enum DocumentVersionValidity
    {
        Actual, Archive, Waiting, NotEvaluated
    }
}
