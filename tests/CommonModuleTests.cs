using System.Collections.Specialized;
using System.IO;
using FendeVel.Unity.Common;
using FendeVel.Unity.Common.Events;
using FendeVel.Unity.Common.Miscellaneous.ApplicationClosingVoter;
using FendeVel.Unity.Common.Objects;
using FendeVel.Unity.Common.Properties;
using FendeVel.Unity.Common.Services;
using FendeVel.Unity.Common.Services.Job;
using FendeVel.Unity.Common.Visuals;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Xunit;

namespace FendeVel.Tests
{
    public class CommonModuleTests
    {
        private readonly IUnityContainer container = new UnityContainer();
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public CommonModuleTests()
        {
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            new CommonModule(container).Initialize();
        }

        [Fact]
        public void OnlyExistingFilesInsideLoadedRepositoriesResolve()
        {
            string repository = Directory.CreateDirectory(Path.Combine(folder, "repository")).FullName;
            string inside = Path.Combine(repository, "job.dfj");
            string outside = Path.Combine(folder, "job.dfj");
            File.WriteAllText(inside, "");
            File.WriteAllText(outside, "");
            Settings.Default.Repositories = new StringCollection { repository, Path.Combine(folder, "gone") };
            container.Resolve<IRepositoryService>().LoadRepositories();

            IFoldersService folders = container.Resolve<IFoldersService>();

            Assert.Equal(new[] { repository }, container.Resolve<IRepositoryService>().Repositories);
            Assert.Equal(inside, folders.GetEntityByFilePath(inside).FilePath);
            Assert.Null(folders.GetEntityByFilePath(outside));
            Assert.Null(folders.GetEntityByFilePath(Path.Combine(repository, "missing.dfj")));
            Assert.Null(folders.GetEntityByFilePath("-culture"));
        }

        [Fact]
        public void OpenedEntityComesFirstAndDeletedFilesAreDropped()
        {
            string older = Path.Combine(folder, "older.dfj");
            string opened = Path.Combine(folder, "opened.dfj");
            File.WriteAllText(older, "");
            File.WriteAllText(opened, "");
            Settings.Default.RecentItems = new StringCollection { older };
            IRecentItemsService recentItems = container.Resolve<IRecentItemsService>();

            container.Resolve<IEventAggregator>().GetEvent<OpenEntityEvent>().Publish(new RepositoryEntity(opened));
            Assert.Equal(new[] { opened, older }, recentItems.Items);

            File.Delete(older);
            recentItems.RefreshItems();
            Assert.Equal(new[] { opened }, recentItems.Items);
        }

        [Fact]
        public void OneVoterSayingNoStopsClosing()
        {
            IApplicationClosingVoterManager manager = container.Resolve<IApplicationClosingVoterManager>();
            manager.Voters.Add(new Voter { Agrees = true });
            manager.Voters.Add(new Voter { Agrees = false });

            Assert.False(manager.CanApplicationClose());
        }

        [Fact]
        public void CloseAllVisualsFailsWhileAFrameStaysOpen()
        {
            IVisualsManager manager = container.Resolve<IVisualsManager>();
            manager.Visuals.Add(new Frame { Manager = manager, Closes = true });
            manager.Visuals.Add(new Frame { Manager = manager, Closes = false });

            Assert.False(manager.CloseAllVisuals());
            Assert.Single(manager.Visuals);
        }

        [Fact]
        public void CannotCloseWhileAJobRuns()
        {
            IRunStatusManagerService runStatus = container.Resolve<IRunStatusManagerService>();
            runStatus.RunningJobs.Add("nightly load");

            Assert.False(runStatus.CanClose());
        }

        private class Voter : IApplicationClosingVoter
        {
            public bool Agrees;

            public bool CanApplicationClose()
            {
                return Agrees;
            }
        }

        private class Frame : IVisualFrameView
        {
            public IVisualsManager Manager;
            public bool Closes;

            public void Close()
            {
                if (Closes == true)
                {
                    Manager.Visuals.Remove(this);
                }
            }
        }
    }
}
