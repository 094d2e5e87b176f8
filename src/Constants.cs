/// <summary>
/// Holds fixed game-balance values: per-level tables, point costs, XP rewards, lion names and
/// loading tips. The five level tables each have twenty entries. LevelManager reads
/// XpRequiredToCompleteLevel as cumulative totals and works out each level's own span from it. The
/// three cost tables have fifteen entries each and hold the same values. Everything is static
/// readonly or const, so all callers share one copy, although the elements of a readonly array can
/// still be changed.
/// </summary>
public static class Constants
{
    /// <summary>
    /// These are cumulative totals. LevelManager.LevelSpan subtracts the previous entry, so level 0
    /// needs 100 XP and level 1 needs 250 - 100 = 150. The span of the last entry is never used to
    /// level up, because IncreaseInXp stops at index 19.
    /// </summary>
    public static readonly int[] XpRequiredToCompleteLevel =
    {
        100, 250, 450, 700, 1000, 1350, 1750, 2200, 2700, 3250,
        3850, 4500, 5200, 5950, 6750, 7600, 8500, 9450, 10450, 11500
    };

    public static readonly float[] IncresePlayerHealthBy =
    {
        2f, 1.95f, 1.9f, 1.85f, 1.8f, 1.75f, 1.7f, 1.65f, 1.6f, 1.55f,
        1.5f, 1.45f, 1.4f, 1.35f, 1.3f, 1.25f, 1.2f, 1.15f, 1.1f, 1.05f
    };

    public static readonly float[] StaminaDescreaseLevel =
    {
        0.2f, 0.21f, 0.22f, 0.23f, 0.24f, 0.25f, 0.26f, 0.27f, 0.28f, 0.29f,
        0.3f, 0.31f, 0.32f, 0.33f, 0.34f, 0.35f, 0.36f, 0.37f, 0.38f, 0.39f
    };

    public static readonly float[] ThirstDescreaseLevel =
    {
        0.16f, 0.158f, 0.156f, 0.154f, 0.152f, 0.15f, 0.148f, 0.146f, 0.144f, 0.142f,
        0.14f, 0.138f, 0.136f, 0.134f, 0.132f, 0.13f, 0.128f, 0.126f, 0.124f, 0.122f
    };

    public static readonly float[] HungerDescreaseLevel =
    {
        0.2f, 0.1975f, 0.195f, 0.1925f, 0.19f, 0.1875f, 0.185f, 0.1825f, 0.18f, 0.1775f,
        0.175f, 0.1725f, 0.17f, 0.1675f, 0.165f, 0.1625f, 0.16f, 0.1575f, 0.155f, 0.1525f
    };

    public static readonly int[] Agility_Cost = { 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 9 };
    public static readonly int[] Dexterity_Cost = { 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 9 };
    public static readonly int[] Vitality_Cost = { 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 9 };

    public const int PlayerStart_Vitality = 15;
    public const int PlayerMakeDamage = 10;
    public const float PlayerRunSpeed = 6f;
    public const int MaxPartnerCount = 4;
    public const int XpKillAnimal = 20;
    public const int XpMarkArea = 10;
    public const int XpSleep = 15;
    public const float IncreaseEnemyHealthBy = 1f;

    public static readonly string[] Lion_Names =
    {
        "Shadow", "Storm", "Ember", "Frost", "Onyx", "Sable", "Talon", "Willow", "Juniper", "Moss"
    };

    public static readonly string[] Main_Lion_Names = { "Ridge", "Sierra" };

    public static readonly string[] Game_Tips =
    {
        "Drink at the water before your thirst runs out.",
        "Hunt and eat to keep your hunger bar full.",
        "Sprinting uses stamina. Stand still to get it back.",
        "Mark a den to own it, then sleep there to pass the night.",
        "Spend gems in Evolve to raise agility, dexterity and vitality.",
        "Beaten animals can join your clan.",
        "Keep spare meat in the food jars for the clan."
    };
}
