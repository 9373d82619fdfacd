/*
 * One condition on Field: an exact match in Eq, range bounds Lt/Lte/Gt/Gte as strings, or
 * membership in In.
 */
using System.Collections.Generic;

namespace QuaveRex.Services.TelreRex.Documents
{
    internal class Filter
    {
        public string Field { get; set; }
        public object Eq { get; set; }
        public string Lt { get; set; }
        public string Lte { get; set; }
        public string Gt { get; set; }
        public string Gte { get; set; }
        public List<string> In { get; set; }
    }
}
