namespace PhantomEngine2D.GUI
{
    /// <summary>
    /// Перечисление возможных вариантов ориентации дочерних элементов. Используется при размещении элементов в контейнерах-панелях GuiPanel.
    /// </summary>
    public enum GuiOrientation
    {
        /// <summary>
        /// Дочернии элементы размещаются столбиком.
        /// </summary>
        Vertical,
        /// <summary>
        /// Дочернии элементы размещаются строкой.
        /// </summary>
        Horizontal
    }
}
