namespace CyneRex.AI.McpHosting;

/// <summary>
/// Reads the inherited bridge bearer token from the single-field, one-line stdin
/// transport (<c>echo -n '&lt;token&gt;' | &lt;bridge&gt; --host-provisioned-token</c>).
/// Single-line-of-bytes keeps it shell-pipable with <c>printf</c> or <c>echo -n</c>.
/// </summary>
public static class InheritedTokenReader {
    /// <summary>
    /// The CLI flag whose presence activates the host-provisioned-token branch.
    /// </summary>
    public const string HostProvisionedTokenFlag = "--host-provisioned-token";

    /// <summary>
    /// Returns the first line of a single-field stdin payload, exactly as written,
    /// or <c>null</c> when <paramref name="input"/> is <c>null</c>, at EOF, or its
    /// first line is empty.
    ///
    /// Reads via <see cref="TextReader.ReadLine"/> rather than <see cref="TextReader.ReadToEnd"/>,
    /// so a <c>\n</c> or <c>\r\n</c> terminator from any line-oriented producer is tolerated.
    /// The line is not trimmed.
    /// </summary>
    public static string? ReadFrom(TextReader? input)
    {
        if (input is null)
        {
            return null;
        }

        // ReadLine strips the terminator and reads only the first line, leaving anything after it
        // unread. At EOF it returns null and the pattern fails, so EOF and an empty first line
        // both give null.
        if (input.ReadLine() is { Length: > 0 } line)
        {
            return line;
        }

        return null;
    }
}
