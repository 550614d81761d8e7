// Stand-in for Prism 2's Microsoft.Practices.Composite.Modularity, which no registry serves: module
// catalogs (in code, from the app config, from a folder), and the manager and initializer that load them.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Reflection;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Unity;

namespace Microsoft.Practices.Composite.Modularity
{
    public interface IModule
    {
        void Initialize();
    }

    public class ModuleInfo
    {
        public ModuleInfo(string name, string type)
        {
            ModuleName = name;
            ModuleType = type;
        }

        public string ModuleName { get; set; }

        /// <summary>
        /// The module class's assembly-qualified name.
        /// </summary>
        public string ModuleType { get; set; }
    }

    public interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }
        void Initialize();
    }

    /// <summary>
    /// Holds the modules added in code.
    /// </summary>
    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<ModuleInfo> items = new List<ModuleInfo>();

        public void AddModule(ModuleInfo moduleInfo)
        {
            items.Add(moduleInfo);
        }

        public virtual void Initialize()
        {
        }

        public virtual IEnumerable<ModuleInfo> Modules
        {
            get { return items; }
        }
    }

    /// <summary>
    /// Adds the modules of the app config's "modules" section (key the module name, value its
    /// assembly-qualified type); no section, no modules.
    /// </summary>
    public class ConfigurationModuleCatalog : ModuleCatalog
    {
        public override void Initialize()
        {
            NameValueCollection section = ConfigurationManager.GetSection("modules") as NameValueCollection;
            if (section != null)
            {
                foreach (string name in section.AllKeys)
                {
                    AddModule(new ModuleInfo(name, section[name]));
                }
            }
        }
    }

    /// <summary>
    /// Adds every IModule class of the assemblies in ModulePath (a relative path is taken from the
    /// working directory).
    /// </summary>
    public class DirectoryModuleCatalog : ModuleCatalog
    {
        public string ModulePath { get; set; }

        public override void Initialize()
        {
            foreach (string file in Directory.GetFiles(ModulePath, "*.dll"))
            {
                foreach (Type type in Assembly.LoadFrom(file).GetExportedTypes())
                {
                    if (type.IsClass == true && type.IsAbstract == false && typeof(IModule).IsAssignableFrom(type) == true)
                    {
                        AddModule(new ModuleInfo(type.Name, type.AssemblyQualifiedName));
                    }
                }
            }
        }
    }

    public interface IModuleInitializer
    {
        void Initialize(ModuleInfo moduleInfo);
    }

    /// <summary>
    /// Creates the module through the container, so that its constructor gets its dependencies, and
    /// initializes it.
    /// </summary>
    public class ModuleInitializer : IModuleInitializer
    {
        private readonly IUnityContainer container;

        public ModuleInitializer(IUnityContainer container)
        {
            this.container = container;
        }

        public void Initialize(ModuleInfo moduleInfo)
        {
            IModule module = (IModule)container.Resolve(Type.GetType(moduleInfo.ModuleType, true));
            module.Initialize();
        }
    }

    public interface IModuleManager
    {
        void Run();
    }

    public class ModuleManager : IModuleManager
    {
        private readonly IModuleInitializer moduleInitializer;
        private readonly IModuleCatalog moduleCatalog;
        private readonly ILoggerFacade loggerFacade;

        public ModuleManager(IModuleInitializer moduleInitializer, IModuleCatalog moduleCatalog, ILoggerFacade loggerFacade)
        {
            this.moduleInitializer = moduleInitializer;
            this.moduleCatalog = moduleCatalog;
            this.loggerFacade = loggerFacade;
        }

        /// <summary>
        /// Initializes the catalog, then each module whose type loads, in catalog order.
        /// </summary>
        public void Run()
        {
            moduleCatalog.Initialize();
            foreach (ModuleInfo moduleInfo in moduleCatalog.Modules)
            {
                try
                {
                    Type.GetType(moduleInfo.ModuleType, true);
                }
                catch (Exception ex)
                {
                    HandleModuleTypeLoadingError(moduleInfo, ex);
                    continue;
                }
                loggerFacade.Log("Initializing module " + moduleInfo.ModuleName, Category.Debug, Priority.Low);
                moduleInitializer.Initialize(moduleInfo);
            }
        }

        protected virtual void HandleModuleTypeLoadingError(ModuleInfo moduleInfo, Exception exception)
        {
            loggerFacade.Log("Failed to load type of module " + moduleInfo.ModuleName, Category.Exception, Priority.High);
            throw exception;
        }
    }
}
