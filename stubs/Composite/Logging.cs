// Stand-in for Prism 2's Microsoft.Practices.Composite.Logging, which no registry serves: the logger
// facade that the bootstrapper writes its log lines to.
namespace Microsoft.Practices.Composite.Logging
{
    public enum Category
    {
        Debug,
        Exception,
        Info,
        Warn
    }

    public enum Priority
    {
        None,
        High,
        Medium,
        Low
    }

    public interface ILoggerFacade
    {
        void Log(string message, Category category, Priority priority);
    }
}
