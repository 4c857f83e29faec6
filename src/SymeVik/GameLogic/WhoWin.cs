/*
 * Game outcome; NewAIBase.whowin returns none while neither side has won.
 */
namespace SymeVik.GameLogic
{
    public enum WhoWin
    {
        white,
        black,
        none
    }
}
