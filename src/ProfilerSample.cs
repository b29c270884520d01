/*
 * Because of the Conditional attribute, calls to these methods are removed at compile time unless
 * ENABLE_PROFILER_SAMPLE is defined, and the bodies are empty either way.
 */
using System.Diagnostics;

public class ProfilerSample
{
    public static bool EnableProfilerSample = true;
    public static bool EnableFormatStringOutput = true;

    [Conditional("ENABLE_PROFILER_SAMPLE")]
    public static void BeginSample(string name)
    {
    }

    [Conditional("ENABLE_PROFILER_SAMPLE")]
    public static void BeginSample(string formatName, params object[] args)
    {
    }

    [Conditional("ENABLE_PROFILER_SAMPLE")]
    public static void EndSample()
    {
    }
}
