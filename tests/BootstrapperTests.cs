using System;
using System.IO;
using System.Linq;
using FendeVel.ProDesigner;
using FendeVel.ProDesigner.ContainerExtensions;
using log4net.Appender;
using log4net.Core;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using Xunit;

namespace FendeVel.Tests
{
    public class BootstrapperTests
    {
        private static readonly MemoryAppender logged = new MemoryAppender();

        static BootstrapperTests()
        {
            // The library configures log4net once, on first use; the appender is added after that.
            FendeVel.Framework.Logging.LogManager.GetLogger("FendeVel.Tests");
            log4net.Config.BasicConfigurator.Configure(log4net.LogManager.GetRepository(typeof(FendeVel.Framework.Logging.LogManager).Assembly), logged);
        }

        [Fact]
        public void CatalogListsCommonThenConfiguredModulesThenPlugins()
        {
            // The catalog looks for Plugins beside a base directory that ends with a separator, as the
            // program's does; the test host's doesn't, so the catalog runs in a domain whose base does.
            AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string plugins = Path.Combine(setup.ApplicationBase, "Plugins");
            AppDomain domain = AppDomain.CreateDomain("catalog", null, setup);
            string workingDirectory = Directory.GetCurrentDirectory();
            try
            {
                domain.DoCallBack(ListModules);
                Assert.Equal("Common,Configured", domain.GetData("modules"));

                Directory.CreateDirectory(plugins);
                File.Copy(typeof(PluginModule).Assembly.Location, Path.Combine(plugins, "Plugin.dll"), true);
                // Started from another folder, as from a shortcut: Plugins is still the program's.
                Directory.SetCurrentDirectory(Path.GetTempPath());
                domain.DoCallBack(ListModules);
                Assert.Equal("Common,Configured,PluginModule", domain.GetData("modules"));
            }
            finally
            {
                Directory.SetCurrentDirectory(workingDirectory);
                AppDomain.Unload(domain);
                if (Directory.Exists(plugins) == true)
                {
                    Directory.Delete(plugins, true);
                }
            }
        }

        private static void ListModules()
        {
            ModulesAndPluginsCatalog catalog = new ModulesAndPluginsCatalog();
            catalog.Initialize();
            AppDomain.CurrentDomain.SetData("modules", string.Join(",", catalog.Modules.Select(module => module.ModuleName)));
        }

        [Fact]
        public void ModuleThatFailsToLoadIsLoggedAndTheOthersStillStart()
        {
            IUnityContainer container = new UnityContainer();
            container.InstallCoreExtensions();
            ModuleCatalog catalog = new ModuleCatalog();
            catalog.AddModule(new ModuleInfo("Missing", "FendeVel.Tests.MissingModule, FendeVel.Tests"));
            catalog.AddModule(new ModuleInfo("Configured", typeof(ConfiguredModule).AssemblyQualifiedName));
            ConfiguredModule.Initialized = false;

            new FaultTolerantModuleManager(new ModuleInitializer(container), catalog, new Log4NetFacade()).Run();

            Assert.True(ConfiguredModule.Initialized);
            Assert.Contains(logged.GetEvents(), logEvent => logEvent.Level == Level.Error && logEvent.RenderedMessage.StartsWith("Error loading \"Missing\" module.") && logEvent.ExceptionObject is TypeLoadException);
        }

        [Fact]
        public void FacadeLogsExceptionsAsErrorsAndUnlistedCategoriesAsDebug()
        {
            Log4NetFacade facade = new Log4NetFacade();

            facade.Log("facade exception", Category.Exception, Priority.High);
            facade.Log("facade unlisted", (Category)42, Priority.Low);

            Assert.Contains(logged.GetEvents(), logEvent => logEvent.Level == Level.Error && logEvent.RenderedMessage == "facade exception");
            Assert.Contains(logged.GetEvents(), logEvent => logEvent.Level == Level.Debug && logEvent.RenderedMessage == "facade unlisted");
        }
    }

    internal class ConfiguredModule : IModule
    {
        public static bool Initialized;

        public void Initialize()
        {
            Initialized = true;
        }
    }

    public class PluginModule : IModule
    {
        public void Initialize()
        {
        }
    }
}
