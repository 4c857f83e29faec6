/*
 * Current game mode: player versus player, player versus AI, or multiplayer.
 */
namespace halmavs2015.UIControls
{
    public enum CurGameMode
    {
        pvp,
        PvsAI,
        Multiplayer
    }
}
