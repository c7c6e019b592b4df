using System;
using System.Linq;
using System.Reflection;
using Assets.Scripts.DiFsm;
using Assets.Scripts.GUI.Tutorials;
using Autofac;

namespace Assets.Scripts.DependencyInjection
{
    public class Di
    {
        private Di()
        {
            var builder = new ContainerBuilder();
            GeneralAutoRegistration(builder);
            PlatformSpecificAutoRegistration(builder);
            CustomRegistration(builder);

            Container = builder.Build();
        }

        private void CustomRegistration(ContainerBuilder builder)
        {
            RegisterFsm<AnimatedTutorialGhostPlayer>(builder);
        }

        private static void RegisterFsm<T>(ContainerBuilder builder)
        {
            builder.RegisterType<DiStateMachine<T>>().As<IDiStateMachine<T>>();

            builder.RegisterType<T>().AsSelf();
            
            builder.RegisterType<DiStateFactory<T>>().As<IDiStateFactory<T>>();
        }

        public IContainer Container { get; private set; }

        private static Di _instance;

        public static Di Instance
        {
            get { return _instance ?? (_instance = new Di()); }
        }

        private void GeneralAutoRegistration(ContainerBuilder builder)
        {
            builder.RegisterAssemblyTypes(typeof(Di).Assembly)
                .Where(t => t.IsInNamespace("Assets.Scripts.DependencyInjection.General.Multi"))
                .AsImplementedInterfaces();

            builder.RegisterAssemblyTypes(typeof(Di).Assembly)
               .Where(t => t.IsInNamespace("Assets.Scripts.DependencyInjection.General.Single"))
               .AsImplementedInterfaces()
               .SingleInstance();

            //Extensions from CustomPlayerPrefs
            builder.RegisterAssemblyTypes(typeof(Di).Assembly)
                .Where(t => t.IsInNamespace("CustomPlayerPrefs.DependencyInjection.General.Multi"))
                .AsImplementedInterfaces();

            builder.RegisterAssemblyTypes(typeof(Di).Assembly)
                .Where(t => t.IsInNamespace("CustomPlayerPrefs.DependencyInjection.General.Single"))
                .AsImplementedInterfaces()
                .SingleInstance();
        }

        private void PlatformSpecificAutoRegistration(ContainerBuilder builder)
        {
            var platform = "General";
#if UNITY_ANDROID || UNITY_EDITOR
            platform = "Android";
#endif

            AutowireDependentClasses(builder, "Assets.Scripts.DependencyInjection.PlatformDependent.Multi", platform);
            AutowireDependentClasses(builder, "Assets.Scripts.DependencyInjection.PlatformDependent.Single", platform);

            AutowireDependentClasses(builder, "Assets.Scripts.DependencyInjection.PlatformDependent.Multi", "Editor");
            AutowireDependentClasses(builder, "Assets.Scripts.DependencyInjection.PlatformDependent.Single", "Editor");
        }

        private static void AutowireDependentClasses(ContainerBuilder builder, string package, string identifier)
        {
                builder.RegisterAssemblyTypes(typeof (Di).Assembly)
                    .Where(t => t.IsInNamespace(package) && t.Name.StartsWith(identifier))
                    .AsImplementedInterfaces()
                    .SingleInstance();
        }
    }
}
