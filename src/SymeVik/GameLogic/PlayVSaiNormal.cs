namespace SymeVik.GameLogic
{
    /// <summary>
    /// The computer searches 2 moves deep.
    /// </summary>
    public class PlayVSaiNormal : PlayVSai
    {
        public PlayVSaiNormal() : base(2)
        {
        }
    }
}
