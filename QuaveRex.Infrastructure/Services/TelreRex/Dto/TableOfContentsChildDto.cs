using System.Collections.Generic;

namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public class TableOfContentsChildDto
    {
        public long FragmentId { get; set; }

        public string Label { get; set; }

        public List<TableOfContentsChildDto> Children { get; set; }
    }
}
