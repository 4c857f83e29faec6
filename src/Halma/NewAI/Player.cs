namespace Halma.NewAI
{
    /// <summary>
    /// Cell values of NewAIBase's field for each side's pieces.
    /// </summary>
    public enum Player
    {
        White = 1,
        Black = 2
    }
}
