namespace Games.Common.Data
{
    /// <summary>
    /// Command kinds: surrender, skip turn, swap or apply skill; Unknown is 0.
    /// </summary>
    public enum GameCommandType : byte
    {
        Unknown = 0,
        Surrender,
        SkipTurn,
        Swap,
        ApplySkill
    }
}
