using System.Collections.ObjectModel;

namespace FendeVel.Unity.Common.Services.Job
{
    public interface IRunStatusManagerService
    {
        ObservableCollection<string> RunningJobs { get; }
        bool CanClose();
    }

    /// <summary>
    /// Keeps the names of the jobs still running; the application can't close while there are any.
    /// </summary>
    public class RunStatusManagerService : IRunStatusManagerService
    {
        private readonly ObservableCollection<string> runningJobs = new ObservableCollection<string>();

        public ObservableCollection<string> RunningJobs
        {
            get { return runningJobs; }
        }

        public bool CanClose()
        {
            return runningJobs.Count == 0;
        }
    }
}
