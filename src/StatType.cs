/// <summary>
/// The stats that can be upgraded, in the order of the upgrade buttons' numbers.
/// </summary>
public enum StatType
{
    health,
    energy,
    hunger,
    o2
}
