// Stands in for the trace types of the commercial ComponentPro Ultimate libraries (namespace ComponentPro.Diagnostics;
// no package is served): the trace event kinds 003's ConfigValueMapper.TraceEventName names, with the library's values.
namespace ComponentPro.Diagnostics
{
    public enum TraceEventType
    {
        Critical = 1,
        Error = 2,
        Warning = 4,
        Information = 8,
        Verbose = 16,
        Transfer = 4096
    }
}
