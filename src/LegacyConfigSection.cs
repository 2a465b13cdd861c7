namespace CyneRex.AI.McpHosting;

/// <summary>
/// Resolves a renamed configuration section to its replacement while deprecated shims
/// are still honored, so a rename has one behavior to maintain and delete.
/// </summary>
public static class LegacyConfigSection {
    /// <summary>
    /// Returns the configuration under <paramref name="legacySection"/>, re-keyed under
    /// <paramref name="section"/>, for every non-empty leaf the new spelling leaves unset.
    ///
    /// Leaves, not sections: the leaf level applies a partially filled new section on
    /// top of a wholly legacy one. The new spelling always wins where both set a leaf.
    /// </summary>
    /// <param name="configuration">
    /// The configuration to read — every JSON layer or environment source the caller built.
    /// </param>
    /// <param name="legacySection">The shimmed spelling being folded in.</param>
    /// <param name="section">The new spelling; winner on collision.</param>
    public static IDictionary<string, string?> ResolveOverrides(
            IEnumerable<KeyValuePair<string, string?>> configuration,
            string legacySection,
            string section) {
        // Later entries overwrite earlier ones with the same key, ignoring case, so the last
        // source to set a leaf is the one compared and forwarded.
        Dictionary<string, string?> flat = Flatten(configuration);
        // The trailing colon stops a section such as "Foo" from matching the keys of a sibling
        // like "FooBar:x".
        string prefix = legacySection + ":";
        Dictionary<string, string?> overrides =
            new Dictionary<string, string?>(StringComparer.OrdinalIgnoreCase);
        foreach (KeyValuePair<string, string?> leaf in flat) {
            // Empty legacy values are skipped so they can never fill in the new section.
            if (string.IsNullOrEmpty(leaf.Value)
                    || !leaf.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) {
                continue;
            }
            // The suffix keeps the legacy key's casing. For example, "Old:Port"="80" with
            // "New:Port" absent yields {"New:Port": "80"}.
            string forwardedKey = section + ":" + leaf.Key.Substring(prefix.Length);
            // A new key present but empty counts as unset, so the legacy value still fills it.
            if (!flat.TryGetValue(forwardedKey, out string? newSetting)
                    || string.IsNullOrEmpty(newSetting)) {
                overrides[forwardedKey] = leaf.Value;
            }
        }
        return overrides;
    }

    /// <summary>
    /// True when <paramref name="section"/> has at least one configured (non-empty) value
    /// below it — how a caller tells a deployment that still uses a shimmed section from
    /// one that never did, so the deprecation notice fires only where it applies.
    /// </summary>
    public static bool HasValues(
            IEnumerable<KeyValuePair<string, string?>> configuration,
            string section) {
        string prefix = section + ":";
        foreach (KeyValuePair<string, string?> leaf in configuration) {
            // Unlike ResolveOverrides this does not flatten, so any non-empty entry counts, even
            // one a later source overrides.
            if (leaf.Key is not null
                    && !string.IsNullOrEmpty(leaf.Value)
                    && leaf.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) {
                return true;
            }
        }
        return false;
    }

    private static Dictionary<string, string?> Flatten(
            IEnumerable<KeyValuePair<string, string?>> configuration) {
        Dictionary<string, string?> flat =
            new Dictionary<string, string?>(StringComparer.OrdinalIgnoreCase);
        foreach (KeyValuePair<string, string?> entry in configuration) {
            if (entry.Key is not null) {
                // Entries with null keys are dropped.
                flat[entry.Key] = entry.Value;
            }
        }
        return flat;
    }
}
