using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using FendeVel.Unity.Common.Events;
using FendeVel.Unity.Common.Objects;
using FendeVel.Unity.Common.Properties;
using Microsoft.Practices.Composite.Events;

namespace FendeVel.Unity.Common.Services
{
    public interface IRecentItemsService
    {
        ObservableCollection<string> Items { get; }
        void RefreshItems();
    }

    /// <summary>
    /// The recently opened entities of the Common settings; an opened entity goes first.
    /// </summary>
    public class RecentItemsService : IRecentItemsService
    {
        private readonly ObservableCollection<string> items = new ObservableCollection<string>();

        public RecentItemsService(IEventAggregator eventAggregator)
        {
            eventAggregator.GetEvent<OpenEntityEvent>().Subscribe(HandleOpenEntity);
        }

        public ObservableCollection<string> Items
        {
            get { return items; }
        }

        /// <summary>
        /// Reloads the items, leaving out files that no longer exist.
        /// </summary>
        public void RefreshItems()
        {
            items.Clear();
            if (Settings.Default.RecentItems != null)
            {
                foreach (string path in Settings.Default.RecentItems)
                {
                    if (File.Exists(path) == true)
                    {
                        items.Add(path);
                    }
                }
            }
        }

        private void HandleOpenEntity(IRepositoryEntity entity)
        {
            StringCollection recentItems = Settings.Default.RecentItems ?? new StringCollection();
            recentItems.Remove(entity.FilePath);
            recentItems.Insert(0, entity.FilePath);
            Settings.Default.RecentItems = recentItems;
            Settings.Default.Save();

            RefreshItems();
        }
    }
}
