using QuaveRex.Infrastructure.Logic.ViewModels.MainWindow;

namespace QuaveRex.Infrastructure.Logic.ViewModels.Login
{
    public class LoginParams
    {
        public DocumentIdentifier DocumentToOpen { get; set; }
    }
}
