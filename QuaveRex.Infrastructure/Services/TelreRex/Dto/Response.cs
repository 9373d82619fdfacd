using System.Collections.Generic;

namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public class Response<T>
    {
        public List<T> Results { get; set; }

        public int AllDocumentCount { get; set; }

        public Response()
        {
            Results = new List<T>();
        }
    }
}
