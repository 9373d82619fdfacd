using System.Windows.Threading;

namespace QuaveRex.UI.Wpf.Common.Utils
{
    public static class DispatcherUtil
    {
        /// <summary>
        /// Processes the dispatcher's pending work items before returning.
        /// </summary>
        public static void DoEvents()
        {
            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrame), frame);
            Dispatcher.PushFrame(frame);
        }

        private static object ExitFrame(object frame)
        {
            ((DispatcherFrame)frame).Continue = false;
            return null;
        }
    }
}
