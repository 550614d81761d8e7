using Microsoft.Practices.Unity;

namespace FendeVel.ProDesigner.ContainerExtensions
{
    public static class UnityContainerCoreExtensions
    {
        /// <summary>
        /// Adds the Unity package's Legacy extension, which keeps the constructor-selection rules of the
        /// Unity version this program was written for.
        /// </summary>
        public static void InstallCoreExtensions(this IUnityContainer container)
        {
            container.AddNewExtension<global::Unity.Extension.Legacy>();
        }
    }
}
