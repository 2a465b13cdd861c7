using CyneRex.AI.McpHosting;

// Plays the bridge's part: the host-provisioned token, then a renamed section folded in.
List<string> rest = new List<string>(args);
if (rest.RemoveAll(arg => arg == InheritedTokenReader.HostProvisionedTokenFlag) > 0) {
    string? token = InheritedTokenReader.ReadFrom(Console.In);
    // The token is a secret, so only whether one came and its length are shown.
    Console.WriteLine(token is null ? "token: none" : "token: " + token.Length + " characters");
}
if (rest.Count < 2) {
    Console.Error.WriteLine("usage: [--host-provisioned-token] <legacy section> <new section> [Key=Value ...]");
    return 2;
}
List<KeyValuePair<string, string?>> configuration = new List<KeyValuePair<string, string?>>();
foreach (string entry in rest.Skip(2)) {
    string[] parts = entry.Split('=', 2);
    configuration.Add(new KeyValuePair<string, string?>(parts[0], parts.Length > 1 ? parts[1] : null));
}
if (LegacyConfigSection.HasValues(configuration, rest[0])) {
    Console.WriteLine("deprecated: section '" + rest[0] + "' is renamed '" + rest[1] + "'");
}
foreach (KeyValuePair<string, string?> leaf in LegacyConfigSection.ResolveOverrides(configuration, rest[0], rest[1])) {
    Console.WriteLine(leaf.Key + "=" + leaf.Value);
}
return 0;
