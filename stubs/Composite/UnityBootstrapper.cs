// Stand-in for Prism 2's Microsoft.Practices.Composite.UnityExtensions.UnityBootstrapper, which no
// registry serves: fills a new container, creates the shell and initializes the modules.
using System.Windows;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;

namespace Microsoft.Practices.Composite.UnityExtensions
{
    public abstract class UnityBootstrapper
    {
        public IUnityContainer Container { get; private set; }

        protected abstract ILoggerFacade LoggerFacade { get; }

        /// <summary>
        /// Container setup, shell, then modules.
        /// </summary>
        public void Run()
        {
            LoggerFacade.Log("Creating Unity container", Category.Debug, Priority.Low);
            Container = new UnityContainer();

            LoggerFacade.Log("Configuring container", Category.Debug, Priority.Low);
            ConfigureContainer();

            LoggerFacade.Log("Creating shell", Category.Debug, Priority.Low);
            CreateShell();

            LoggerFacade.Log("Initializing modules", Category.Debug, Priority.Low);
            InitializeModules();

            LoggerFacade.Log("Bootstrapper sequence completed", Category.Debug, Priority.Low);
        }

        /// <summary>
        /// Registers the logger facade, the module catalog, one event aggregator, and the module
        /// initializer and manager.
        /// </summary>
        protected virtual void ConfigureContainer()
        {
            Container.RegisterInstance<ILoggerFacade>(LoggerFacade);
            Container.RegisterInstance<IModuleCatalog>(GetModuleCatalog());
            Container.RegisterInstance<IEventAggregator>(new EventAggregator());
            Container.RegisterType<IModuleInitializer, ModuleInitializer>();
            Container.RegisterType<IModuleManager, ModuleManager>();
        }

        protected virtual void InitializeModules()
        {
            Container.Resolve<IModuleManager>().Run();
        }

        protected abstract DependencyObject CreateShell();

        protected abstract IModuleCatalog GetModuleCatalog();
    }
}
