using System.Collections.ObjectModel;
using System.Linq;

namespace FendeVel.Unity.Common.Visuals
{
    /// <summary>
    /// A tab of the shell; it removes itself from the visuals manager as it closes.
    /// </summary>
    public interface IVisualFrameView
    {
        void Close();
    }

    public interface IVisualsManager
    {
        ObservableCollection<IVisualFrameView> Visuals { get; }
        bool CloseAllVisuals();
    }

    public class VisualsManager : IVisualsManager
    {
        private readonly ObservableCollection<IVisualFrameView> visuals = new ObservableCollection<IVisualFrameView>();

        public ObservableCollection<IVisualFrameView> Visuals
        {
            get { return visuals; }
        }

        /// <summary>
        /// Closes every frame; true when none is left open.
        /// </summary>
        public bool CloseAllVisuals()
        {
            foreach (IVisualFrameView frame in visuals.ToList())
            {
                frame.Close();
            }
            return visuals.Count == 0;
        }
    }
}
