using System;

namespace FendeVel.Framework.Logging
{
    /// <summary>
    /// A named logger; LogManager hands out ones that write through log4net.
    /// </summary>
    public interface ILog
    {
        void Debug(object message);
        void Info(object message);
        void Warn(object message);
        void Error(object message);
        void Error(object message, Exception exception);
    }
}
