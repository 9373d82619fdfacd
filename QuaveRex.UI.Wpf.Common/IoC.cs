using Autofac;

namespace QuaveRex.UI.Wpf.Common
{
    public static class IoC
    {
        public static IContainer Container { get; set; }
    }
}
