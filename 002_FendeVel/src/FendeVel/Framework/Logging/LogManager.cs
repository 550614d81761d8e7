using System;

namespace FendeVel.Framework.Logging
{
    /// <summary>
    /// Hands out loggers that write through log4net, configured once from the app config's log4net section.
    /// </summary>
    public static class LogManager
    {
        static LogManager()
        {
            log4net.Config.XmlConfigurator.Configure(log4net.LogManager.GetRepository(typeof(LogManager).Assembly));
        }

        public static ILog GetLogger(string name)
        {
            return new Log4NetLog(log4net.LogManager.GetLogger(typeof(LogManager).Assembly, name));
        }

        private class Log4NetLog : ILog
        {
            private readonly log4net.ILog log;

            public Log4NetLog(log4net.ILog log)
            {
                this.log = log;
            }

            public void Debug(object message) { log.Debug(message); }
            public void Info(object message) { log.Info(message); }
            public void Warn(object message) { log.Warn(message); }
            public void Error(object message) { log.Error(message); }
            public void Error(object message, Exception exception) { log.Error(message, exception); }
        }
    }
}
