/*
 * Kinds of change a document version can record, from publication and entry into force through to
 * repeal.
 */
namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentVersions
{
    public enum DocumentVersionChangeType
    {
        ActPublication, ActUnifyingPublication, EntryIntoForce, EntryIntoForcePartial, Usage, Retroactive, Repeal, RepealPartial, Expiration, Mortification
    }
}
