/*
 * Tests the legacy Board by setting the static InputManager mouse state, calling Board.Update, and
 * then reading the board's private rule engine through reflection. Tap turns a 1-based square into
 * the centre pixel of a 60-pixel square and holds the press for exactly one frame. Finish then
 * runs frames so that a started move's animation completes before the position is checked. Each
 * test body runs inside TestGame.Run.
 */
using System.Collections.Generic;
using System.IO;
using halmavs2015;
using halmavs2015.UIControls;
using Microsoft.Xna.Framework;
using PhantomEngine2D.InputManagers;
using SymeVik.GameLogic;
using Xunit;
using static Halma.Tests.TestGame;

namespace Halma.Tests
{
    /// <summary>
    /// The legacy Board, driven through its Update with presses, on the rules of GameLogicCore.
    /// </summary>
    public class BoardTests
    {
        /// <summary>
        /// Reads the board's private field named ai.
        /// </summary>
        static GameLogicCore Logic(Board b) => Get<GameLogicCore>(b, "ai");

        /// <summary>
        /// A press on a square, 1-based as the rules count them, of a board at (0, 0).
        /// </summary>
        static void Tap(Board b, int x, int y)
        {
            // Square (3, 6) becomes pixel (150, 330).
            InputManager.MousePosition = new Point((x - 1) * 60 + 30, (y - 1) * 60 + 30);
            InputManager.IsMouseDown = true;
            b.Update(Frame);
            // Releasing after the frame makes the next Tap a new press.
            InputManager.IsMouseDown = false;
        }

        static void Finish(Board b, int frames = 100)
        {
            for (int i = 0; i < frames; i++) b.Update(Frame);
        }

        [Fact]
        public void PlayersMoveInTurnAndTheBoardSavesAndJudgesThePosition()
        {
            Run(() =>
            {
                var board = new Board(new Rectangle(0, 0, 480, 480), GameMode.PvP9);
                Tap(board, 3, 6);
                Assert.Contains(new Vector2(4, 6), Logic(board).possibleCourses);
                Tap(board, 4, 6);
                board.Draw(Frame, Commons.SpriteBatch);
                Finish(board);
                Assert.Contains(new Counter(new Vector2(4, 6)), Logic(board).LightCounters);
                // Black's piece at (6, 3) moves next, after white's move has finished.
                Tap(board, 6, 3);
                Tap(board, 5, 3);
                Finish(board);
                Assert.Contains(new Counter(new Vector2(5, 3)), Logic(board).DarkCounters);

                var r = new BinaryReader(board.Save());
                r.BaseStream.Position = 0;
                Assert.Equal(9, r.ReadInt32());
                // Skips the Int32 count and nine 8-byte light entries, then the count and nine
                // dark entries: 4 + 72 + 4 + 72 = 152. The mode and the side to move follow.
                r.BaseStream.Position = 4 + 9 * 8 + 4 + 9 * 8;
                Assert.Equal((int)GameMode.PvP9, r.ReadInt32());
                Assert.Equal((int)WhoMove.White, r.ReadInt32());

                bool won = false;
                board.OnWin += () => won = true;
                var light = new List<Counter>();
                var dark = new List<Counter>();
                for (int x = 6; x <= 8; x++) for (int y = 1; y <= 3; y++) light.Add(new Counter(new Vector2(x, y)));
                // Index 2 is (6, 3), since y runs inside x. Moving it to (6, 4) leaves white one
                // step from filling x 6 to 8, y 1 to 3.
                light[2] = new Counter(new Vector2(6, 4));
                for (int x = 1; x <= 3; x++) for (int y = 3; y <= 5; y++) dark.Add(new Counter(new Vector2(x, y)));
                board.load(light, dark, WhoMove.White);
                Tap(board, 6, 4);
                Tap(board, 6, 3);
                Finish(board);
                Assert.True(won);
                Assert.Equal(SymeVik.GameLogic.WhoWin.white, board.whowin);

                // A PvP16 board starts with 16 light pieces.
                Assert.Equal(16, Logic(new Board(new Rectangle(0, 0, 480, 480), GameMode.PvP16)).LightCounters.Count);
            });
        }

        [Theory]
        [InlineData(GameMode.Easy)]
        [InlineData(GameMode.Normal)]
        [InlineData(GameMode.Hard)]
        public void TheComputerRepliesAlongItsPath(GameMode mode)
        {
            Run(() =>
            {
                var board = new Board(new Rectangle(0, 0, 480, 480), mode);
                var dark = Logic(board).DarkCounters;
                Tap(board, 3, 6);
                Tap(board, 4, 6);
                Finish(board);
                // The computer has moved by the time Finish returns.
                Assert.NotEqual(dark, Logic(board).DarkCounters);
                // The animated path starts on a dark piece of the old position and ends on one of
                // the new position.
                var path = Get<PathFinder>(board, "pathforanimate").counterpath.poslist;
                Assert.Contains(new Counter(path[^1]), Logic(board).DarkCounters);
                Assert.Contains(new Counter(path[0]), dark);
            });
        }
    }
}
