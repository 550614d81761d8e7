/*
 * Sets up the application's dependency container and module loading. ConfigureContainer registers
 * the config options and application information services as single shared objects, then lets the
 * base class add its own services. InitializeModules swaps in a module manager that logs a failed
 * module instead of stopping, CreateShell has the container build the main window, and
 * GetModuleCatalog supplies a catalog that joins the configured modules with those found in a
 * Plugins folder. Log4NetFacade routes the framework's own log messages to the application logger.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;

using FendeVel.ProDesigner.ContainerExtensions;
using FendeVel.Unity.Common.Miscellaneous;
using FendeVel.Unity.DotNetBaseCpp;

using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.UnityExtensions;

namespace FendeVel.ProDesigner
{
    class Bootstrapper : UnityBootstrapper
    {
        private ILoggerFacade _loggerFacade;


        protected override void ConfigureContainer()
        {
            // Install Extensions to Container
            Container.InstallCoreExtensions();


            // Register and create a Unity version of ConfigOptionsService since we can't use DependancyInjection in dfUnityBase
            Container.RegisterType<IConfigOptionsService, ConfigOptionsService>();
            // Resolving the type mapping once builds the service with its dependencies.
            // Registering that object as the instance then makes every later Resolve return this
            // same object instead of a new one each time.
            Container.RegisterInstance<IConfigOptionsService>(Container.Resolve<IConfigOptionsService>());

            // Register and create our Unity version of ApplicationInformationService because the base
            // class requires MEF and UnityBoostrapper uses Unity and they are not binary compatible
            Container.RegisterType<IApplicationInformationService, UnityApplicationInformationService>();
            Container.RegisterInstance<IApplicationInformationService>(Container.Resolve<IApplicationInformationService>());


            // The custom registrations come first, so they are in place before the base class adds
            // its default services.
            base.ConfigureContainer();
        }

        protected override void InitializeModules()
        {
            // This mapping must exist before base.InitializeModules resolves the module manager,
            // or the default manager would be used.
            Container.RegisterType<IModuleManager, FaultTolerantModuleManager>();

            base.InitializeModules();
        }

        protected override DependencyObject CreateShell()
        {
            // Building the shell through the container lets its constructor dependencies be
            // injected.
            return Container.Resolve<Shell>();
        }

        protected override IModuleCatalog GetModuleCatalog()
        {
            return new ModulesAndPluginsCatalog();
        }

        /// <summary>
        /// The logger is created on first access and reused after that.
        /// </summary>
        protected override ILoggerFacade LoggerFacade
        {
            get
            {
                if (_loggerFacade == null)
                {
                    _loggerFacade = new Log4NetFacade();
                }

                return _loggerFacade;
            }
        }
    }

    /// <summary>
    /// Presents two catalogs as one: the configured built-in modules plus the Common module,
    /// followed by any plugin modules.
    /// </summary>
    class ModulesAndPluginsCatalog : ModuleCatalog
    { 
        private static readonly FendeVel.Framework.Logging.ILog log = FendeVel.Framework.Logging.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace); 


        private ModuleInfo common;
        private ModuleCatalog modulesCatalog;
        private ModuleCatalog pluginsCatalog;


        public ModulesAndPluginsCatalog()
        {
            System.Type commonType = typeof(FendeVel.Unity.Common.CommonModule);
            // Common is described by its assembly-qualified type name, so it loads even though it
            // is not listed in the configuration.
            common = new ModuleInfo("Common", commonType.AssemblyQualifiedName);

            // Modules catalog for built in modules
            modulesCatalog = new ConfigurationModuleCatalog();

            // Module catalog for addin modules    
            if (System.IO.Directory.Exists(Path.Combine(Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory), "Plugins")) == true)
            {
                // BaseDirectory usually ends with a separator, so GetDirectoryName only drops that
                // separator: "C:\App\" becomes "C:\App", then "C:\App\Plugins".
                pluginsCatalog = new DirectoryModuleCatalog() { ModulePath = Path.Combine(Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory), "Plugins") };
            }
            else
            {
                log.Warn("Plugins directory not found");

                // An empty catalog lets Initialize and Modules run without null checks when there
                // is no plugin folder.
                pluginsCatalog = new ModuleCatalog();
            }
        }


        public override void Initialize()
        {
            // Common is added here rather than in the constructor, so it joins the configured
            // modules when they are initialized.
            modulesCatalog.AddModule(common);

            modulesCatalog.Initialize();
            pluginsCatalog.Initialize();
        }

        public override IEnumerable<ModuleInfo> Modules
        {
            get
            {
                // Built-in modules are yielded before plugins, and they are read lazily from both
                // catalogs each time the property is enumerated.
                foreach (ModuleInfo module in modulesCatalog.Modules)
                {
                    yield return module;
                }
                foreach (ModuleInfo plugin in pluginsCatalog.Modules)
                {
                    yield return plugin;
                }
            }
        }
    }

    class FaultTolerantModuleManager : ModuleManager
    {
        private static readonly FendeVel.Framework.Logging.ILog _log = FendeVel.Framework.Logging.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace); 


        public FaultTolerantModuleManager(IModuleInitializer moduleInitializer, IModuleCatalog moduleCatalog, ILoggerFacade loggerFacade) 
        : base(moduleInitializer, moduleCatalog, loggerFacade)
        {
            
        }


        protected override void HandleModuleTypeLoadingError(ModuleInfo moduleInfo, Exception exception)
        {
            // The error is only logged and not rethrown, so the remaining modules keep loading.
            _log.Error("Error loading \"" + moduleInfo.ModuleName + "\" module.  The application will continue to load, but features may be missing or the application may be unusable.", exception);
        }
    }

    class Log4NetFacade : ILoggerFacade
    {
        private static readonly FendeVel.Framework.Logging.ILog _log = FendeVel.Framework.Logging.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace); 

        public void Log(string message, Category category, Priority priority)
        {
            // Exception messages are logged as errors, and any category not listed falls back to
            // Debug. Priority is ignored.
            switch (category)
            {
                case Category.Debug:
                    _log.Debug(message);
                    break;

                case Category.Exception:
                    _log.Error(message);
                    break;

                case Category.Info:
                    _log.Info(message);
                    break;

                case Category.Warn:
                    _log.Warn(message);
                    break;

                default:
                    _log.Debug(message);
                    break;
            }
        }
    }
}
