// Stand-in for the encoded string tables that the source reads by number (StringTable,
// ResourceStrings, ProcessLoggerInfo). The tables themselves are not in the source, and they are
// not decoded here: every lookup gives a placeholder made from the id alone, "s" + id.
using System.Linq;
using NLog;

public static class StringTable
{
    public static string LookupString(int id)
    {
        return Placeholder.For(id);
    }

    public static string Get(int id)
    {
        return Placeholder.For(id);
    }
}

public static class ResourceStrings
{
    public static string Get(int id)
    {
        return Placeholder.For(id);
    }

    public static string GetString(int id)
    {
        return Placeholder.For(id);
    }
}

public static class ProcessLoggerInfo
{
    private static readonly Logger Log = LogManager.GetLogger(nameof(ProcessLoggerInfo));

    /// <summary>The id of the message that reports the exit code of a dataset post.</summary>
    public const int PostDataSetAsyncExitCode = 160;

    /// <summary>
    /// The placeholder of the message, which is also written to the log with its arguments.
    /// </summary>
    public static string ProcessLog(int id, params object[] args)
    {
        string text = Placeholder.For(id);
        Log.Debug("{0} {1}", text, string.Join(" ", (args ?? new object[0]).Select(a => a?.ToString() ?? "")));
        return text;
    }
}

internal static class Placeholder
{
    internal static string For(int id)
    {
        return "s" + id;
    }
}
