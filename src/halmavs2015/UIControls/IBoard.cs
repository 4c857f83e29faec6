using SymeVik.GameLogic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.IO;

namespace halmavs2015.UIControls
{
    /// <summary>
    /// Board contract for the game screen. The events are raised around moves, animation and a win.
    /// </summary>
    public interface IBoard
    {
        /// <summary>
        /// запуск, останов части: логики, анимации
        /// </summary>
        bool IsActive { get; set; }
        /// <summary>
        /// showLightHint отображает подсказки о возможных ходах для шашек текущего игрока на этом поле
        /// </summary>        
        bool HighLightPossibleMoves { get; set; }

        /// <summary>
        /// здесь будет происходить проверка на возможность хода и посылка сообщения в сеть
        /// </summary>
        event Board.SampleEventHandler OnPreMove;

        /// <summary>
        /// человек сделал ход
        /// </summary>
        event Board.SampleEventHandler OnMove;

        /// <summary>
        /// закончилась анимация
        /// </summary>
        event Board.SampleEventHandler OnEndAnimating;

        /// <summary>
        /// человек выиграл
        /// </summary>
        event Board.SampleEventHandler OnWin;

        void Draw(GameTime gameTime, SpriteBatch sb);
        /// <summary>
        /// Rebuilds the board from the two counter lists and sets whose turn it is.
        /// </summary>
        void load(List<Counter> lightCounters, List<Counter> darkCounters, WhoMove wm);
        MemoryStream Save();
        void Update(GameTime gameTime);

    }
}
