/*
 * Sends an argument array to the program's first instance over a named pipe.
 */
namespace QuaveRex.Utils.Windows.Pipes
{
    public interface IPipeClient
    {
        void PassArgumentsToFirstInstance(string pipeName, string[] arguments);
    }
}
