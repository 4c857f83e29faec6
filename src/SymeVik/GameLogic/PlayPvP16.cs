namespace SymeVik.GameLogic
{
    /// <summary>
    /// Player against player with 16 pieces a side.
    /// </summary>
    public class PlayPvP16 : GameLogicCore
    {
        public PlayPvP16() : base(false, 1)
        {
        }
    }
}
