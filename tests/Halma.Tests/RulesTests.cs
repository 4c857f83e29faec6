/*
 * Checks the game rules on small 8x8 fields built by hand, where 1 is a white piece, 2 a black one
 * and 0 an empty square. NewAIBase and NewAI give move lists, win checks and the computer's
 * choice. PathFinder turns a chosen target into the squares a piece passes through. PlayVSai wraps
 * the computer for the legacy rules, and SavedMovesList keeps a static undo and redo history.
 */
using System.Collections.Generic;
using System.IO;
using Halma.NewAI;
using Microsoft.Xna.Framework;
using SymeVik.GameLogic;
using SymeVik.UIControls;
using Xunit;

namespace Halma.Tests
{
    /// <summary>
    /// The rules the jobs rest on: moves, wins, the computer's choice, the path of a move, the
    /// undo history and the legacy rules' packing.
    /// </summary>
    public class RulesTests
    {
        [Fact]
        public void PieceStepsToEmptyNeighboursAndJumpsInChains()
        {
            // (0,1) holds a black piece and (0,3) a white one, so the piece at (0,0) can jump over
            // both in one chain.
            var field = new int[8, 8];
            field[0, 0] = 1;
            field[0, 1] = 2;
            field[0, 3] = 1;
            var ai = new NewAIBase(true, 1, field);
            // Only (1,0) is a plain step, and the empty diagonal (1,1) is absent. The jumps give
            // the landing after the first jump and the landing after the second.
            Assert.Equal(new[] { new Point(1, 0), new Point(0, 2), new Point(0, 4) }, ai.GetPossibleMoveList(Vector2.Zero));

            var finder = new PathFinder();
            // The path to (0,4) passes through the landing square (0,2), while the plain step to
            // (1,0) is a path of two points.
            finder.find(ai.GetPossibleMoveList(Vector2.Zero), ai.GetAllCounters(), Vector2.Zero, new Vector2(0, 4));
            Assert.Equal(new[] { Vector2.Zero, new Vector2(0, 2), new Vector2(0, 4) }, finder.counterpath.poslist);
            finder.find(ai.GetPossibleMoveList(Vector2.Zero), ai.GetAllCounters(), Vector2.Zero, new Vector2(1, 0));
            Assert.Equal(new[] { Vector2.Zero, new Vector2(1, 0) }, finder.counterpath.poslist);
        }

        /// <summary>
        /// With is9x9 true the camps are 3x3, otherwise 4x4. White must fill the corner at high x
        /// and low y, and black the corner at low x and high y. A 3x3 block in a 4x4 camp is not
        /// yet a win.
        /// </summary>
        [Theory]
        [InlineData(true, 5, 0, 3, 1, WhoWin.white)]
        [InlineData(true, 0, 5, 3, 2, WhoWin.black)]
        [InlineData(false, 4, 0, 4, 1, WhoWin.white)]
        [InlineData(false, 4, 0, 3, 1, WhoWin.none)]
        [InlineData(false, 0, 4, 4, 2, WhoWin.black)]
        public void ASideWinsByFillingTheOtherCamp(bool is9x9, int x0, int y0, int size, int piece, WhoWin expected)
        {
            var field = new int[8, 8];
            for (int x = x0; x < x0 + size; x++) for (int y = y0; y < y0 + size; y++) field[x, y] = piece;
            Assert.Equal(expected, new NewAIBase(is9x9, 1, field).whowin());
        }

        [Fact]
        public void ComputerTakesTheWinningMove()
        {
            var ai = new NewAI.NewAI(true, 2);
            var field = new int[8, 8];
            // Black holds eight of the nine squares of its 3x3 camp, with (2,5) empty and a black
            // piece beside it at (3,5).
            for (int x = 0; x < 3; x++) for (int y = 5; y < 8; y++) field[x, y] = 2;
            field[2, 5] = 0;
            field[3, 5] = 2;
            field[6, 1] = 1;
            ai.Load(field);
            // Stepping from (3,5) into (2,5) fills the camp, so it has to be chosen over every
            // other move.
            MoveInfo move = ai.GetBestMove();
            Assert.Equal(new Point(3, 5), move.Startpos);
            Assert.Equal(new Point(2, 5), move.Endpos);
        }

        [Fact]
        public void SearchScoresAMoveAsItsGainPlusTheReplyWithAndWithoutThreads()
        {
            // Built without a field, so the starting position is searched, once on one thread and
            // once with threads.
            var ai = new NewAIBase(true, 2);
            foreach (bool noMT in new[] { true, false })
            {
                MoveInfo move = ai.GetBestMove(noMT);
                var field = (int[,])ai.field.Clone();
                field[move.Startpos.X, move.Startpos.Y] = 0;
                field[move.Endpos.X, move.Endpos.Y] = 2;
                // The gain is how far the black weight table rises from the start square to the
                // end square.
                int gain = ai.weight4Black[move.Endpos.X, move.Endpos.Y] - ai.weight4Black[move.Startpos.X, move.Startpos.Y];
                // White's reply is searched at depth 1 with the full int range as bounds, and the
                // move's weight must equal the gain plus that reply.
                Assert.Equal(gain + ai.GetBestMoveRecursive(field, false, 1, int.MinValue, int.MaxValue), move.Weight);
            }
        }

        [Fact]
        public void ComputerRulesPackTheReplyAndAnswerZeroWithoutAMove()
        {
            var rules = new PlayVSai();
            rules.reset();
            int[] reply = rules.GoBlack(Vector2.Zero, Vector2.Zero);
            // Each square comes packed as x plus ten times y, so 23 unpacks to (3,2).
            Vector2 from = new Vector2(reply[0] % 10, reply[0] / 10);
            Vector2 to = new Vector2(reply[1] % 10, reply[1] / 10);
            Assert.Contains(new Counter(to), rules.DarkCounters);
            Assert.DoesNotContain(new Counter(from), rules.DarkCounters);
            Assert.Contains(to, rules.possibleCourses);

            // With no black pieces left, black has no move and the reply is the pair of zeros.
            rules.load(rules.LightCounters, new List<Counter>());
            Assert.Equal(new[] { 0, 0 }, rules.GoBlack(Vector2.Zero, Vector2.Zero));
        }

        /// <summary>
        /// Each saved position is a one-byte stream holding its round, so Undo and Redo can tell
        /// which round came back.
        /// </summary>
        static MemoryStream Position(int n) => new MemoryStream(new[] { (byte)n });

        static void Play(int round) => SavedMovesList.AddUndo(Position(round));

        static int Undo() => SavedMovesList.GetUndo().ToArray()[0];

        static int Redo() => SavedMovesList.GetRedo().ToArray()[0];

        [Fact]
        public void UndoReachesEveryEarlierRoundAndRedoEveryUndoneOne()
        {
            // The limit is set before playing because the history is static, and ten is more than
            // these rounds need.
            SavedMovesList.MaxHistory = 10;
            Play(0);
            Play(1);
            Play(2);
            Play(3);
            // Undo gives the position before the latest one, so after rounds 0 to 3 it returns 2
            // and then 1.
            Assert.Equal(2, Undo());
            Assert.Equal(1, Undo());
            Assert.Equal(2, Redo());
            Assert.Equal(3, Redo());
            Assert.False(SavedMovesList.CanRedo);

            // A move after a Redo with more to redo: Undo goes back to where it was made from.
            Assert.Equal(2, Undo());
            Assert.Equal(1, Undo());
            Assert.Equal(2, Redo());
            // Playing from the redone round 2 drops round 3 and every redo entry.
            Play(4);
            Assert.False(SavedMovesList.CanRedo);
            Assert.Equal(2, Undo());
            Assert.Equal(1, Undo());
            Assert.Equal(0, Undo());
            Assert.False(SavedMovesList.CanUndo);

            // A move after an Undo keeps the position it was made from.
            Play(5);
            // Round 5 takes the place of the rounds after 0, so 0 is again the only position left
            // to undo to.
            Assert.Equal(0, Undo());
            Assert.False(SavedMovesList.CanUndo);
        }
    }
}
