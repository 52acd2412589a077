// Stand-in for the game engine: checks a context's setup (the editor's validation): each failed
// condition is kept with its severity, message and source, and logged.
using System.Collections.Generic;
using NLog;

namespace Paris.Engine.Context
{
    public enum ContextValidateLogSeverity
    {
        Error,
        Critical
    }

    public class ContextValidator
    {
        private static Logger _log = LogManager.GetCurrentClassLogger();

        public class Failure
        {
            public ContextValidateLogSeverity Severity { get; set; }
            public string Message { get; set; }
            public object Source { get; set; }
        }

        public List<Failure> Failures { get; } = new List<Failure>();

        /// <summary>Records a failure when the condition is false; answers the condition.</summary>
        public bool CheckCondition(bool condition, ContextValidateLogSeverity severity, string message, object source = null)
        {
            if (!condition)
            {
                Failures.Add(new Failure { Severity = severity, Message = message, Source = source });
                _log.Warn("{0}: {1} ({2})", severity, message, source);
            }
            return condition;
        }
    }
}
