/*
 * Plays the difficulty screen and the game against the computer through screen presses and board
 * clicks, reading private state by reflection. Board is the static FormGameNewAI.brd that starting
 * a game sets, and Ai is its private engine. Round clicks a white move, and Settle runs frames
 * until no animation is left and white is to move again, so each Round covers a white move and the
 * computer's reply. Snapshot writes a position in the layout that the board's load reads: an
 * Int32, a bool for the nine-piece game, then the 8 by 8 field as 64 Int32 values, x outer and y
 * inner.
 */
using System.Collections.Generic;
using System.IO;
using Halma.screens.FormGameNewAI;
using halmavs2015;
using halmavs2015.UIControls;
using Microsoft.Xna.Framework;
using PhantomEngine2D.GUI;
using SymeVik.GameLogic;
using SymeVik.UIControls;
using Xunit;
using static Halma.Tests.TestGame;
using SM = PhantomEngine2D.ScreenManager.ScreenManager;

namespace Halma.Tests
{
    /// <summary>
    /// The difficulty screen and the game against the computer, as a user plays them.
    /// </summary>
    public class GameTests
    {
        static NewAIBoard Board => FormGameNewAI.brd;
        static NewAI.NewAI Ai => Get<NewAI.NewAI>(Board, "ai");

        /// <summary>
        /// The centre of a square of the game board, which lies at (0, 110) on the screen.
        /// </summary>
        static Point Cell(Point p) => new Point(p.X * 60 + 30, 110 + p.Y * 60 + 30);

        internal static List<DrawableCounter> Counters() => Get<List<DrawableCounter>>(Board, "dcl");

        /// <summary>
        /// Moves a white piece, then runs frames until the computer's reply has been shown.
        /// </summary>
        internal static void Round(Point from, Point to)
        {
            Click(Cell(from));
            Click(Cell(to));
            // Right after the click, before any reply, the target square holds 1, the white value.
            Assert.Equal(1, Ai.field[to.X, to.Y]);
            Settle();
        }

        static void Settle()
        {
            // Fails if 200 frames pass without reaching that state.
            for (int i = 0; i < 200; i++)
            {
                Update();
                if (!Get<bool>(Board, "IsAnimating") && Get<WhoMove>(Board, "whomove") == WhoMove.White) return;
            }
            Assert.Fail("the round did not end");
        }

        static MemoryStream Snapshot(bool is9x9, int[,] field)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(1);
            w.Write(is9x9);
            // The field must be at least 8 by 8; cells beyond that are not written.
            for (int x = 0; x < 8; x++) for (int y = 0; y < 8; y++) w.Write(field[x, y]);
            w.Flush();
            return ms;
        }

        static void NewGame(int button, bool hints)
        {
            Commons.highlightmoves = hints;
            // Every new game starts at difficulty 1. Button 0 starts the nine-piece game and
            // button 1 the sixteen-piece one.
            ContentData.difficulty = 1;
            SM.ActivateScreenByName("FormDifficultyNewPvE");
            Press(button);
            Assert.Equal("FormGameNewAI", SM.ActiveScreen.Name);
        }

        [Fact]
        public void DifficultyScreenSetsDifficultyHintsAndStartsGames()
        {
            Run(() =>
            {
                // Without the save, the continue button, index 4, stays hidden.
                FileSystemUtils.DeleteFile("newpve.sav");
                ContentData.difficulty = 2;
                SM.ActivateScreenByName("FormDifficultyNewPvE");
                Assert.False(Elements<ContentButton>()[4].IsVisible);
                // Button 2 lowers and button 3 raises the difficulty. From 2, two lowers give 1,
                // and from 1, three raises give 3, so it stays within 1 to 3, and each change is
                // saved to diff.sav.
                Press(2);
                Press(2);
                Assert.Equal(1, Read("diff.sav", r => r.ReadInt32()));
                Press(3);
                Press(3);
                Press(3);
                Assert.Equal(3, ContentData.difficulty);
                Assert.Equal("3", Get<TextBlock>(SM.ActiveScreen, "Text_Block").Text);
                Assert.Equal(3, Read("diff.sav", r => r.ReadInt32()));

                bool hints = Commons.highlightmoves;
                // The checkbox flips the hint setting and saves it. Activating the screen again
                // restores it from hlnmnewai.sav, even after Commons was cleared.
                Press(Elements<CheckBox>()[0]);
                Assert.Equal(!hints, Read("hlnmnewai.sav", r => r.ReadBoolean()));
                Commons.highlightmoves = false;
                SM.ActivateScreenByName("FormDifficultyNewPvE");
                Assert.Equal(!hints, Commons.highlightmoves);

                Commons.highlightmoves = true;
                // The event name carries the board size and the difficulty, and the _hl suffix
                // only when hints are on.
                Assert.Contains("analytics event: NG16_3_hl", Output(() => Press(1)));
                Assert.False(Get<bool>(Board, "is9X9"));
                Assert.True(Board.HighLightPossibleMoves);
                Commons.highlightmoves = false;
                SM.ActivateScreenByName("FormDifficultyNewPvE");
                Assert.Contains("analytics event: NG9_3", Output(() => Press(0)));
                Assert.True(Get<bool>(Board, "is9X9"));

                SM.ActivateScreenByName("FormDifficultyNewPvE");
                // Button 5 returns to the main menu.
                Press(5);
                Assert.Equal("MainScreen", SM.ActiveScreen.Name);
            });
        }

        [Fact]
        public void WhiteMovesWithHintsTheComputerRepliesAndAWinEndsTheGame()
        {
            Run(() =>
            {
                NewGame(0, true);
                Click(Cell(new Point(1, 5)));
                // With hints on, selecting (1, 5) lists both a one-square move and a two-square
                // move.
                var targets = Get<List<Point>>(Board, "PossibleMoveList");
                Assert.Contains(new Point(3, 5), targets);
                Assert.Contains(new Point(1, 4), targets);
                Draw();
                Click(Cell(new Point(3, 5)));
                var path = Get<PathFinder>(Board, "pathforanimate").counterpath.poslist;
                Assert.Equal(new[] { new Vector2(1, 5), new Vector2(3, 5) }, path);
                Update(3);
                // Three frames in, the move is still being animated.
                Assert.True(Get<bool>(Board, "IsAnimating"));
                Draw();
                Settle();
                Assert.Equal(9, Ai.DarkCounters.Count);
                // Black has replied: it has the same count of pieces, in different places from a
                // fresh engine.
                Assert.NotEqual(new NewAI.NewAI(true, 1).DarkCounters, Ai.DarkCounters);

                // One step from filling black's camp: white wins once the move has been shown.
                var field = new int[8, 8];
                // White fills x 5 to 7, y 0 to 2 except (5, 2), with its ninth piece at (5, 3).
                // Black's nine sit on rows 3 and 4 at x 0 to 3 and on (4, 4).
                for (int x = 5; x < 8; x++) for (int y = 0; y < 3; y++) field[x, y] = 1;
                field[5, 2] = 0;
                field[5, 3] = 1;
                for (int x = 0; x < 4; x++) { field[x, 3] = 2; field[x, 4] = 2; }
                field[4, 4] = 2;
                Board.load(Snapshot(true, field));
                // A save is written so that the win can be seen to delete it.
                FileSystemUtils.Save(Board._save(), "newpve.sav");
                Click(Cell(new Point(5, 3)));
                Click(Cell(new Point(5, 2)));
                for (int i = 0; i < 50 && SM.ActiveScreen.Name == "FormGameNewAI"; i++) Update();
                Assert.Equal("FormWin", SM.ActiveScreen.Name);
                Assert.Equal(WhoWin.white, Commons.whowin);
                Assert.False(Exists("newpve.sav"));
            });
        }

        [Fact]
        public void UndoAndRedoGoThroughWholeRounds()
        {
            Run(() =>
            {
                NewGame(0, false);
                var start = Board._save().ToArray();
                Round(new Point(2, 5), new Point(3, 5));
                Round(new Point(2, 6), new Point(3, 6));
                var latest = Board._save().ToArray();
                // Button 3 undoes and button 2 redoes a whole round. Two undos reach the start, a
                // third changes nothing, and two redos come back to the latest position.
                Press(3);
                Press(3);
                Assert.Equal(start, Board._save().ToArray());
                Press(3);
                Assert.Equal(start, Board._save().ToArray());
                Press(2);
                Press(2);
                Assert.Equal(latest, Board._save().ToArray());
            });
        }

        [Fact]
        public void LeavingSavesTheGameAndContinueRestoresIt()
        {
            Run(() =>
            {
                NewGame(1, false);
                Round(new Point(3, 4), new Point(4, 4));
                var position = Board._save().ToArray();
                Press(0);
                Assert.Equal("MainScreen", SM.ActiveScreen.Name);
                // ReadBytes returns fewer than 1000 bytes when the file is shorter, so this
                // compares the whole file with the position.
                Assert.Equal(position, Read("newpve.sav", r => r.ReadBytes(1000)));

                SM.ActivateScreenByName("FormDifficultyNewPvE");
                Assert.True(Elements<ContentButton>()[4].IsVisible);
                // Continue loads the save and deletes the file.
                Assert.Contains("analytics event: cont", Output(() => Press(4)));
                Assert.Equal("FormGameNewAI", SM.ActiveScreen.Name);
                Assert.False(Exists("newpve.sav"));
                Assert.Equal(position, Board._save().ToArray());
                // Finds the first white piece with at least one legal move.
                Point from = Ai.LightCounters.Find(p => Ai.GetPossibleMoveList(p.ToVector2()).Count > 0);
                Round(from, Ai.GetPossibleMoveList(from.ToVector2())[0]);
                Press(3);
                Assert.Equal(position, Board._save().ToArray());
                // Undo stops at the continued position; the history from before leaving is not
                // kept.
                Assert.False(SavedMovesList.CanUndo);

                // The continued 16-piece game is judged on 16-piece camps.
                var field = new int[8, 8];
                for (int x = 5; x < 8; x++) for (int y = 0; y < 3; y++) field[x, y] = 1;
                Board.load(Snapshot(false, field));
                // A filled 3 by 3 camp wins only in the nine-piece game.
                Assert.Equal(WhoWin.none, Ai.whowin());
                Board.load(Snapshot(true, field));
                Assert.Equal(WhoWin.white, Ai.whowin());
            });
        }
    }
}
