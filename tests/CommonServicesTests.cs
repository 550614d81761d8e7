/*
 * Exercises the Common services directly, with no module or container setup, against real files in
 * a fresh temporary folder. Repository and recent-item settings go through the shared static
 * Settings.Default, so each test sets the values it needs before building a service. The closing
 * and visuals tests use small private fakes that decide how each call answers. Together the tests
 * check that closing the application needs every voter, frame and job to allow it.
 */
using System.Collections.Specialized;
using System.IO;
using FendeVel.Unity.Common.Events;
using FendeVel.Unity.Common.Miscellaneous.ApplicationClosingVoter;
using FendeVel.Unity.Common.Objects;
using FendeVel.Unity.Common.Properties;
using FendeVel.Unity.Common.Services;
using FendeVel.Unity.Common.Services.Job;
using FendeVel.Unity.Common.Visuals;
using Microsoft.Practices.Composite.Events;
using Xunit;

namespace FendeVel.Tests
{
    /// <summary>
    /// The Common services themselves: CommonModule also registers WPF views, which Mono can't load.
    /// </summary>
    public class CommonServicesTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own random folder
        /// under the temp path.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        [Fact]
        public void OnlyExistingFilesInsideLoadedRepositoriesResolve()
        {
            string repository = Directory.CreateDirectory(Path.Combine(folder, "repository")).FullName;
            string inside = Path.Combine(repository, "job.dfj");
            string outside = Path.Combine(folder, "job.dfj");
            File.WriteAllText(inside, "");
            File.WriteAllText(outside, "");
            // The second entry names a folder that is never created, so the assertion below shows
            // LoadRepositories keeping only repositories that exist.
            Settings.Default.Repositories = new StringCollection { repository, Path.Combine(folder, "gone") };
            IRepositoryService repositories = new RepositoryService();
            repositories.LoadRepositories();

            // FoldersService reads the repository list from the service passed in, so
            // LoadRepositories has to run first.
            IFoldersService folders = new FoldersService(repositories);

            Assert.Equal(new[] { repository }, repositories.Repositories);
            Assert.Equal(inside, folders.GetEntityByFilePath(inside).FilePath);
            Assert.Null(folders.GetEntityByFilePath(outside));
            Assert.Null(folders.GetEntityByFilePath(Path.Combine(repository, "missing.dfj")));
            // A plain argument string that is not a file path must also resolve to null.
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
            IEventAggregator aggregator = new EventAggregator();
            // The service must exist before the event is published, or it would not see the opened
            // entity.
            IRecentItemsService recentItems = new RecentItemsService(aggregator);

            aggregator.GetEvent<OpenEntityEvent>().Publish(new RepositoryEntity(opened));
            // The newly opened path goes in front of the stored entry.
            Assert.Equal(new[] { opened, older }, recentItems.Items);

            File.Delete(older);
            // Deleted files are only dropped when RefreshItems runs.
            recentItems.RefreshItems();
            Assert.Equal(new[] { opened }, recentItems.Items);
        }

        [Fact]
        public void OneVoterSayingNoStopsClosing()
        {
            IApplicationClosingVoterManager manager = new ApplicationClosingVoterManager();
            manager.Voters.Add(new Voter { Agrees = true });
            manager.Voters.Add(new Voter { Agrees = false });

            // One false vote is enough, even with another voter agreeing.
            Assert.False(manager.CanApplicationClose());
        }

        [Fact]
        public void CloseAllVisualsFailsWhileAFrameStaysOpen()
        {
            IVisualsManager manager = new VisualsManager();
            manager.Visuals.Add(new Frame { Manager = manager, Closes = true });
            manager.Visuals.Add(new Frame { Manager = manager, Closes = false });

            // The frame that closes removes itself, so one frame is left and the call returns
            // false.
            Assert.False(manager.CloseAllVisuals());
            Assert.Single(manager.Visuals);
        }

        [Fact]
        public void CannotCloseWhileAJobRuns()
        {
            IRunStatusManagerService runStatus = new RunStatusManagerService();
            runStatus.RunningJobs.Add("nightly load");

            // Any name in RunningJobs blocks closing.
            Assert.False(runStatus.CanClose());
        }

        /// <summary>
        /// Fake voter that returns its Agrees field.
        /// </summary>
        private class Voter : IApplicationClosingVoter
        {
            public bool Agrees;

            public bool CanApplicationClose()
            {
                return Agrees;
            }
        }

        /// <summary>
        /// Fake frame that takes itself out of its manager's list only when Closes is true,
        /// standing in for a view that refuses to close.
        /// </summary>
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
