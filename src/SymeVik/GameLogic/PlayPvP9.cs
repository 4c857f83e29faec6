namespace SymeVik.GameLogic
{
    /// <summary>
    /// Player against player with 9 pieces a side.
    /// </summary>
    public class PlayPvP9 : GameLogicCore
    {
        public PlayPvP9() : base(true, 1)
        {
        }
    }
}
