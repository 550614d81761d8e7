using System;
using System.Reflection;

namespace FendeVel.Unity.Common.Miscellaneous
{
    public interface IApplicationInformationService
    {
        string CompanyName { get; }
        string ApplicationName { get; }
        string ShortVersion { get; }
        string LongApplicationName { get; }
    }

    /// <summary>
    /// Reads the company, product, version and title of the entry assembly.
    /// </summary>
    public class UnityApplicationInformationService : IApplicationInformationService
    {
        private readonly Assembly assembly = Assembly.GetEntryAssembly();

        public string CompanyName
        {
            get { return GetAttribute<AssemblyCompanyAttribute>().Company; }
        }

        public string ApplicationName
        {
            get { return GetAttribute<AssemblyProductAttribute>().Product; }
        }

        /// <summary>
        /// Major.minor of the assembly version.
        /// </summary>
        public string ShortVersion
        {
            get { return assembly.GetName().Version.ToString(2); }
        }

        public string LongApplicationName
        {
            get { return GetAttribute<AssemblyTitleAttribute>().Title; }
        }

        private T GetAttribute<T>() where T : Attribute
        {
            return (T)Attribute.GetCustomAttribute(assembly, typeof(T));
        }
    }
}
