namespace SymeVik.GameLogic
{
    /// <summary>
    /// The computer searches 2 moves deep.
    /// </summary>
    public class PlayVSaiNprmal : PlayVSai
    {
        public PlayVSaiNprmal() : base(2)
        {
        }
    }
}
