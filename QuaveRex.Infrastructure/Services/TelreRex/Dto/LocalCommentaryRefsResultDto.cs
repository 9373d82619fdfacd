using System.Collections.Generic;

namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public class LocalCommentaryRefsResultDto
    {
        public List<CommentaryRefDto> LocalCommentaryRefs { get; set; }
    }
}
