using System.Collections.Generic;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser
{
    public class ContentsElement
    {
        public string Label { get; set; }

        public string Title { get; set; }

        public string HtmlId { get; set; }

        public long Nro { get; set; }

        public long Version { get; set; }

        public bool IsAvailable { get; set; }

        public bool IsDefault { get; set; }

        public ContentsElement Parent { get; set; }

        public List<ContentsElement> Children { get; set; }
    }
}
