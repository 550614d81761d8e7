// Stand-ins for the product's native engine (UnityBlueFusionSingleton) and connection cache
// (DFConnCacheSingleton), which are not in the source: each starts once and stops once.
namespace FendeVel.Unity.DotNetBlueFusion
{
    public static class UnityBlueFusionSingleton
    {
        private static bool started;

        public static void Startup(out bool success)
        {
            started = true;
            success = true;
        }

        /// <summary>
        /// True when it stopped a started engine.
        /// </summary>
        public static bool Shutdown()
        {
            bool wasStarted = started;
            started = false;
            return wasStarted;
        }
    }
}

namespace FendeVel.Unity.DataAccess
{
    public static class DFConnCacheSingleton
    {
        private static bool started;

        public static bool Startup()
        {
            started = true;
            return true;
        }

        /// <summary>
        /// True when it stopped a started cache.
        /// </summary>
        public static bool Shutdown()
        {
            bool wasStarted = started;
            started = false;
            return wasStarted;
        }
    }
}

namespace FendeVel.Unity.DotNetBaseCpp
{
    /// <summary>
    /// The native configuration options; Bootstrapper registers one instance and nothing calls a member.
    /// </summary>
    public interface IConfigOptionsService
    {
    }

    public class ConfigOptionsService : IConfigOptionsService
    {
    }
}
