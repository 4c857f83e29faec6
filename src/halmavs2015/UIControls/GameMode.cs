namespace halmavs2015.UIControls
{
    /// <summary>
    /// default(GameMode) is Easy, the zero value.
    /// </summary>
    public enum GameMode
    {
        /// <summary>
        /// Враг - Easy
        /// </summary>
        Easy,
        /// <summary>
        /// Враг - Normal
        /// </summary>
        Normal,
        /// <summary>
        /// Враг - Hard
        /// </summary>
        Hard,
        /// <summary>
        /// Игрок против игрока
        /// </summary>
        PvP9,
        PvP16,
        /// <summary>
        /// Мультиплеер
        /// </summary>
        Multiplayer
    }
}
