/*
 * Names one field in a search's facet list.
 */
namespace QuaveRex.Services.TelreRex.Documents
{
    internal class FacetField
    {
        public string Field { get; set; }
    }
}
