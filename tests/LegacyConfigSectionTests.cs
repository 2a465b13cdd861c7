/*
 * Checks how LegacyConfigSection handles a renamed section. ResolveOverrides returns the
 * new-section keys that must take their values from legacy keys, and HasValues reports whether the
 * legacy section holds any non-empty value. The Resolve helper fixes the section names to Old and
 * New.
 */
namespace CyneRex.AI.McpHosting.Tests;

public class LegacyConfigSectionTests {
    private static KeyValuePair<string, string?> Entry(string key, string? value) {
        return new KeyValuePair<string, string?>(key, value);
    }

    private static IDictionary<string, string?> Resolve(params KeyValuePair<string, string?>[] configuration) {
        return LegacyConfigSection.ResolveOverrides(configuration, "Old", "New");
    }

    [Fact]
    public void ResolveOverridesForwardsALegacyLeafUnderTheNewSection() {
        Assert.Equal(Entry("New:Port", "80"), Assert.Single(Resolve(Entry("Old:Port", "80"))));
    }

    [Fact]
    public void NewSpellingWinsAndAPresentButEmptyNewValueCountsAsUnset() {
        IDictionary<string, string?> overrides = Resolve(
            Entry("Old:Port", "80"), Entry("New:Port", "81"),
            Entry("Old:Host", "old-host"), Entry("New:Host", ""));
        // Port is dropped because New:Port already holds 81. Host is forwarded because its empty
        // new value counts as unset.
        Assert.Equal(Entry("New:Host", "old-host"), Assert.Single(overrides));
    }

    [Fact]
    public void EmptyLegacyValuesSiblingSectionsAndNullKeysAreSkipped() {
        // OldBar:Port only shares a prefix with Old, so it is not treated as part of that section.
        Assert.Empty(Resolve(
            Entry("Old:Port", ""), Entry("Old:Host", null),
            Entry("OldBar:Port", "80"), Entry(null!, "80")));
    }

    [Fact]
    public void OfKeysDifferingOnlyInCaseTheLaterIsComparedAndForwarded() {
        // With two case variants of one key, the later value, 81, is the one forwarded.
        Assert.Equal(Entry("New:Port", "81"),
            Assert.Single(Resolve(Entry("Old:Port", "80"), Entry("OLD:PORT", "81"))));
        // The empty NEW:PORT replaces New:Port's 81, so Port counts as unset and Old:Port's 80 is
        // forwarded.
        Assert.Single(Resolve(Entry("Old:Port", "80"), Entry("New:Port", "81"), Entry("NEW:PORT", "")));
    }

    [Fact]
    public void HasValuesFindsAConfiguredLegacySection() {
        Assert.True(LegacyConfigSection.HasValues(new[] { Entry("Old:Port", "80") }, "Old"));
    }

    [Fact]
    public void HasValuesIgnoresSiblingsEmptyValuesAndNullKeysButDoesNotFlatten() {
        Assert.False(LegacyConfigSection.HasValues(new[] {
            Entry("OldBar:Port", "80"), Entry("Old:Port", ""), Entry("Old:Host", null), Entry(null!, "80")
        }, "Old"));
        // HasValues checks each entry on its own, so the later empty OLD:PORT does not hide the
        // earlier 80.
        Assert.True(LegacyConfigSection.HasValues(new[] { Entry("Old:Port", "80"), Entry("OLD:PORT", "") }, "Old"));
    }
}
