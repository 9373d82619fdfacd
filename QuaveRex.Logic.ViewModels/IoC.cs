/*
 * Registers with Autofac this assembly's view models as themselves and as their interfaces, its
 * classes whose names end in "Transformer" as their interfaces, and DocumentsSorter as its
 * interfaces.
 */
using System;
using System.Linq;
using Autofac;
using QuaveRex.Logic.ViewModels.Documents;

namespace QuaveRex.Logic.ViewModels
{
    public static class IoC
    {
        public static void Configure(ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterAssemblyTypes(System.Reflection.Assembly.GetExecutingAssembly())
                .Where(x => x.IsAssignableTo<ViewModelBase>())
                .AsSelf()
                .AsImplementedInterfaces();

            // Transformers resolve only through their interfaces, never by concrete type.
            containerBuilder.RegisterAssemblyTypes(System.Reflection.Assembly.GetExecutingAssembly())
                .Where(x => x.Name.EndsWith("Transformer"))
                .AsImplementedInterfaces();

            containerBuilder
                .RegisterType<DocumentsSorter>()
                .AsImplementedInterfaces();
        }
    }
}
