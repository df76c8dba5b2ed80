namespace Games.M3W.Sim.Effects
{
    /// <summary>
    /// Носитель эффектов: башня или юнит
    /// </summary>
    public interface IEffectOwner
    {
    }
}
