/*
 * Which side, White or Black, is to move next.
 */
namespace halmavs2015.UIControls
{
    public enum WhoMove
    {
        White,
        Black
    }
}
