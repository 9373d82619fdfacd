using System.Collections.Generic;

namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public class DocumentTableOfContentsDto
    {
        public string Id { get; set; }

        public string Label { get; set; }

        public List<DocumentTableOfContentsDto> Children { get; set; } = new List<DocumentTableOfContentsDto>();
    }
}
