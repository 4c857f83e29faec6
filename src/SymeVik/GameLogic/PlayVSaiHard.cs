namespace SymeVik.GameLogic
{
    /// <summary>
    /// The computer searches 3 moves deep.
    /// </summary>
    public class PlayVSaiHard : PlayVSai
    {
        public PlayVSaiHard() : base(3)
        {
        }
    }
}
