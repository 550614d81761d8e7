using FendeVel.Framework.Views.Help;
using FendeVel.Unity.Common.Commands;
using FendeVel.Unity.Common.Miscellaneous;
using FendeVel.Unity.Common.Miscellaneous.ApplicationClosingVoter;
using FendeVel.Unity.Common.Services;
using FendeVel.Unity.Common.Services.Job;
using FendeVel.Unity.Common.Views.AboutDialog;
using FendeVel.Unity.Common.Views.Message;
using FendeVel.Unity.Common.Views.ViewValue;
using FendeVel.Unity.Common.Visuals;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;

namespace FendeVel.Unity.Common
{
    /// <summary>
    /// The built-in module: registers the Common services and views.
    /// </summary>
    public class CommonModule : IModule
    {
        private readonly IUnityContainer container;

        public CommonModule(IUnityContainer container)
        {
            this.container = container;
        }

        public void Initialize()
        {
            // Services that hold state are single instances; the rest are created per use.
            container.RegisterType<IRepositoryService, RepositoryService>();
            container.RegisterInstance<IRepositoryService>(container.Resolve<IRepositoryService>());

            container.RegisterType<IRecentItemsService, RecentItemsService>();
            container.RegisterInstance<IRecentItemsService>(container.Resolve<IRecentItemsService>());

            container.RegisterType<IRunStatusManagerService, RunStatusManagerService>();
            container.RegisterInstance<IRunStatusManagerService>(container.Resolve<IRunStatusManagerService>());

            container.RegisterType<IApplicationClosingVoterManager, ApplicationClosingVoterManager>();
            container.RegisterInstance<IApplicationClosingVoterManager>(container.Resolve<IApplicationClosingVoterManager>());

            container.RegisterType<IVisualsManager, VisualsManager>();
            container.RegisterInstance<IVisualsManager>(container.Resolve<IVisualsManager>());

            container.RegisterType<ICommands, FendeVel.Unity.Common.Commands.Commands>();
            container.RegisterInstance<ICommands>(container.Resolve<ICommands>());

            container.RegisterType<IFoldersService, FoldersService>();
            container.RegisterType<IDebugData, DebugData>();
            container.RegisterType<IHelpPresenter, HelpPresenter>();
            container.RegisterType<IMessagePresenter, MessagePresenter>();
            container.RegisterType<IViewValueDialogPresenter, ViewValueDialogPresenter>();
            container.RegisterType<IAboutDialogPresenter, AboutDialogPresenter>();
        }
    }
}
