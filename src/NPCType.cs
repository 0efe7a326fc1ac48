/// <summary>
/// Kinds of bots: the first five are counted by missions, npc only shows on the radar.
/// </summary>
public enum NPCType
{
    fish,
    shark,
    orca,
    bear,
    whale,
    npc
}
