using System.Collections.Generic;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser
{
    public class ContentsElements
    {
        public List<ContentsElement> Elements { get; set; }

        public ContentsElement DefaultElement { get; set; }
    }
}
