/*
 * Query part of a search: returned fields, filters, sort orders, and the paging offset From with
 * page Size.
 */
using System.Collections.Generic;

namespace QuaveRex.Services.TelreRex.Documents
{
    internal class Query
    {
        public List<string> Fields { get; set; }
        public List<Filter> Filters { get; set; }
        public List<Sorter> Sorts { get; set; }
        public int? From { get; set; }
        public int? Size { get; set; }
    }
}
