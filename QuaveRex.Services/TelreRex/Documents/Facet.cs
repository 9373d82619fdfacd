/*
 * Holds the list of fields that a search asks to facet on.
 */
using System.Collections.Generic;

namespace QuaveRex.Services.TelreRex.Documents
{
    internal class Facet
    {
        public List<FacetField> Fields { get; set; }
    }
}
