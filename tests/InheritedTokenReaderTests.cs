/*
 * Pins down InheritedTokenReader: the exact flag string, and that ReadFrom returns the first line
 * of a reader or null.
 */
namespace CyneRex.AI.McpHosting.Tests;

public class InheritedTokenReaderTests {
    [Fact]
    public void ReadsTheTokenAHostPipesOnStdin() {
        Assert.Equal("--host-provisioned-token", InheritedTokenReader.HostProvisionedTokenFlag);
        Console.SetIn(new StringReader("s3cr3t-token"));
        Assert.Equal("s3cr3t-token", InheritedTokenReader.ReadFrom(Console.In));
    }

    [Fact]
    public void NullInputEofAndAnEmptyFirstLineGiveNull() {
        Assert.Null(InheritedTokenReader.ReadFrom(null));
        Assert.Null(InheritedTokenReader.ReadFrom(new StringReader("")));
        // An empty first line gives null even though a later line holds text, so only the first
        // line is consulted.
        Assert.Null(InheritedTokenReader.ReadFrom(new StringReader("\ntoken")));
    }

    [Fact]
    public void StripsTheTerminatorReadsOnlyTheFirstLineAndDoesNotTrim() {
        Assert.Equal("token", InheritedTokenReader.ReadFrom(new StringReader("token\n")));
        StringReader input = new StringReader(" token\t\r\nrest");
        // Both the carriage return and the line feed are removed, but the leading space and the
        // trailing tab stay, so the token is not trimmed.
        Assert.Equal(" token\t", InheritedTokenReader.ReadFrom(input));
        // Reading stops just after the first line terminator, which leaves the rest of the reader
        // for later reads.
        Assert.Equal("rest", input.ReadToEnd());
    }
}
