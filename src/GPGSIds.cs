/// <summary>
/// Collects constant identifiers for the game-services plugin, here a single achievement ID.
/// </summary>
public static class GPGSIds {
    public const string achievement_dummy_01 = "ACHIEVEMENT_ID_PLACEHOLDER";
}
