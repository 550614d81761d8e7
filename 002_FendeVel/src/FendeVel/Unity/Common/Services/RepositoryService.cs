using System.Collections.ObjectModel;
using System.IO;
using FendeVel.Unity.Common.Properties;

namespace FendeVel.Unity.Common.Services
{
    public interface IRepositoryService
    {
        ObservableCollection<string> Repositories { get; }
        void LoadRepositories();
    }

    /// <summary>
    /// Holds the repository folders of the Common settings that exist.
    /// </summary>
    public class RepositoryService : IRepositoryService
    {
        private readonly ObservableCollection<string> repositories = new ObservableCollection<string>();

        public ObservableCollection<string> Repositories
        {
            get { return repositories; }
        }

        public void LoadRepositories()
        {
            repositories.Clear();
            if (Settings.Default.Repositories != null)
            {
                foreach (string folder in Settings.Default.Repositories)
                {
                    if (Directory.Exists(folder) == true)
                    {
                        repositories.Add(Path.GetFullPath(folder));
                    }
                }
            }
        }
    }
}
