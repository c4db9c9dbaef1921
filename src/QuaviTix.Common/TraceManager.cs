/*
 * Writes diagnostic messages to System.Diagnostics.Trace. The helpers build fixed Verbose messages
 * and pass them to WriteFormat, which checks the configured level and component flags on every
 * call before writing.
 */
using System;
using System.Diagnostics;

namespace QuaviTix.Common
{
    /// <summary>
    /// Writes trace messages through System.Diagnostics.Trace for the components enabled in the
    /// quaviTix section's traceSettings, up to its level. Method entry, exit and values are Verbose.
    /// </summary>
    internal static class TraceManager
    {
        public static void BeginMethod(TraceComponent component, string methodName)
        {
            WriteFormat(component, TraceLevel.Verbose, "Begin {0}", methodName);
        }

        public static void EndMethod(TraceComponent component, string methodName)
        {
            WriteFormat(component, TraceLevel.Verbose, "End {0}", methodName);
        }

        public static void ExecuteMethod(TraceComponent component, string methodName)
        {
            WriteFormat(component, TraceLevel.Verbose, "Execute {0}", methodName);
        }

        public static void VariableValue(TraceComponent component, string variableName, object value)
        {
            WriteFormat(component, TraceLevel.Verbose, "Variable {0} = {1}", variableName, value);
        }

        public static void ParameterValue(TraceComponent component, string parameterName, object value)
        {
            WriteFormat(component, TraceLevel.Verbose, "Parameter {0} = {1}", parameterName, value);
        }

        public static void WriteFormat(TraceComponent component, TraceLevel level, string format, params object[] args)
        {
            // TraceLevel runs from Off (0) through Verbose (4), so an enabled level of Info (3)
            // drops every Verbose message. The component test passes when the message's component
            // shares at least one bit with the enabled components.
            if (level != TraceLevel.Off &&
                level <= QuaviTixSettings.EnabledLevel &&
                (QuaviTixSettings.EnabledComponents & component) != TraceComponent.None)
            {
                // The message is formatted only after the filter passes, so filtered calls never
                // pay for String.Format. The component's name is used as the trace category.
                Trace.WriteLine(String.Format(format, args), component.ToString());
            }
        }
    }
}
