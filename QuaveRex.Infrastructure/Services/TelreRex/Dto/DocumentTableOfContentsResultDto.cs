using System.Collections.Generic;

namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public class DocumentTableOfContentsResultDto
    {
        public List<DocumentTableOfContentsDto> DocumentToc { get; set; }
    }
}
