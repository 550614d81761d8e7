using System.Collections.ObjectModel;
using System.Linq;

namespace FendeVel.Unity.Common.Miscellaneous.ApplicationClosingVoter
{
    /// <summary>
    /// A part of the application that may keep it from closing.
    /// </summary>
    public interface IApplicationClosingVoter
    {
        bool CanApplicationClose();
    }

    public interface IApplicationClosingVoterManager
    {
        ObservableCollection<IApplicationClosingVoter> Voters { get; }
        bool CanApplicationClose();
    }

    public class ApplicationClosingVoterManager : IApplicationClosingVoterManager
    {
        private readonly ObservableCollection<IApplicationClosingVoter> voters = new ObservableCollection<IApplicationClosingVoter>();

        public ObservableCollection<IApplicationClosingVoter> Voters
        {
            get { return voters; }
        }

        /// <summary>
        /// True only when every voter agrees.
        /// </summary>
        public bool CanApplicationClose()
        {
            return voters.All(voter => voter.CanApplicationClose());
        }
    }
}
