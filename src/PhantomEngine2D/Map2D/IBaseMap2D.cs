using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhantomEngine2D.Map2D
{
    /// <summary>
    /// Contract for a tile map drawn inside the rectangle given to SetRect.
    /// </summary>
    public interface IBaseMap2D
    {

        /// <summary>
        /// Прямоугольник в пределах которого будет отрисовываться карта.
        /// </summary>
        Rectangle SetRect { set; }
        /// <summary>
        /// Устанавливает текстуру фона
        /// </summary>
        /// <param name="t">Текстура</param>
        void SetBgTexture(Texture2D t);
        /// <summary>
        /// Устанавливает текстуру с тайлами из которых будет матроиться поле боя.
        /// </summary>
        /// <param name="t">Текстура</param>
        void SetBgTileTexture(Texture2D t);
       
        /// <summary>
        /// Получает позицию на карте в ее размерности.
        /// </summary>
        /// <returns>Позиция в размерности карта</returns>
        Vector2 GetMapPos();
        /// <summary>
        /// Генерирует поле боя. 
        /// </summary>
        /// <param name="XCount">Количество тайлов по горизонтали</param>
        /// <param name="YCount">Количество тайлов по вертикали</param>
        void GenerateNewMap(int XCount, int YCount);
        /// <summary>
        /// X_Pos_On_Map and Y_Pos_On_Map are tile indices on the map, matching the counts passed to
        /// GenerateNewMap, not pixels.
        /// </summary>
        void AddObject(int id, int X_Pos_On_Map, int Y_Pos_On_Map);
        bool IsBusyByObject(int X_Pos_On_Map, int Y_Pos_On_Map);
        /// <summary>
        /// Converts a screen position into tile indices, returned as a Vector2 rather than a Point.
        /// </summary>
        Vector2 GetTileNumberUnderMouse(Vector2 pos);
        void Update(GameTime gameTime);
        void Draw(GameTime gameTime, SpriteBatch sb);
    }
}
