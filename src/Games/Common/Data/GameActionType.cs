namespace Games.Common.Data
{
    /// <summary>
    /// Kinds of board action, such as swaps, matches, shifts and fills; Unknown is 0.
    /// </summary>
    public enum GameActionType : byte
    {
        Unknown = 0,
        Swap,
        Match,
        Shift,
        Fill,
        ApplySkill,
        AfterMatchFill
    }
}
