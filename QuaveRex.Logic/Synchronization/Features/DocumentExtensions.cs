/*
 * Provides the public entry points to the feature and transformation predicates, since the
 * builders' constructors are internal. Each overload wraps either a full Document or its
 * DocumentBasicData in a new builder. Callers can then write document.Supports().Theses()
 * whichever representation they hold.
 */
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logic.Synchronization;

namespace QuaveRex.Logic.Synchronization.Features
{
    public static class DocumentExtensions
    {
        public static DocumentFeatureSupportBuilder Supports(this Document document)
        {
            return new DocumentFeatureSupportBuilder(document);
        }

        public static DocumentFeatureSupportBuilder Supports(this DocumentBasicData document)
        {
            return new DocumentFeatureSupportBuilder(document);
        }

        public static DocumentAdditionalTransformationsBuilder RequiresTransformationFor(this Document document)
        {
            return new DocumentAdditionalTransformationsBuilder(document);
        }

        public static DocumentAdditionalTransformationsBuilder RequiresTransformationFor(this DocumentBasicData document)
        {
            return new DocumentAdditionalTransformationsBuilder(document);
        }
    }
}
