using System.Collections.Generic;
using System.IO;

namespace SymeVik.UIControls
{
    /// <summary>
    /// Shared undo and redo history of board snapshots; undo grows at the end, redo at the front.
    /// </summary>
    static class SavedMovesList
    {
        public static List<MemoryStream> UndoMoveslist = new ();
        public static List<MemoryStream> RedoMoveslist = new();
        private static SkipInfo _skipinfo= SkipInfo.None;
        private static MemoryStream CurCountersPos;
        static private int _maxhistory=5;
        static private bool _canundo;
        static private bool _canredo;
        static private bool _addredofromboard = true;





        public static bool CanUndo
        {
            get
            { 
                // After a new move or a Redo the last undo entry is the board as it stands now, so
                // one more must remain; after an Undo the board is the redo head instead.
                return _skipinfo == SkipInfo.Redo ? UndoMoveslist.Count > 0 : UndoMoveslist.Count > 1; 
            }
        }

        public static bool CanRedo
        {
            get
            {
                // The redo head is the board as it stands only after an Undo.
                return _skipinfo == SkipInfo.Redo ? RedoMoveslist.Count > 1 : RedoMoveslist.Count > 0;
            }
        }

        public static int MaxHistory
        {
            set
            {
                _maxhistory = value;
                // Changing the limit wipes both histories.
                UndoMoveslist.Clear();
                RedoMoveslist.Clear();
                _addredofromboard = true;
                _canredo = false; 
                _canundo = false;
            }
            get
            {
                return _maxhistory;
            }
        }

        public static MemoryStream GetUndo()
        {
            
                // get last element
            MemoryStream ms;

            if (CanUndo)
            {
                _addredofromboard = false;
                // Right after a new move, the top undo entry is the current board, so it is moved
                // to redo first so the caller gets the position before it.
                if (_skipinfo == SkipInfo.Undo)
                {
                    ms = UndoMoveslist[UndoMoveslist.Count - 1];
                    UndoMoveslist.RemoveAt(UndoMoveslist.Count - 1);
                    RedoMoveslist.Insert(0, ms);

                    _skipinfo = SkipInfo.Redo;
                }
                // The popped snapshot is returned and also kept at the front of redo so a redo can
                // give it back.
                ms = UndoMoveslist[UndoMoveslist.Count - 1];
                UndoMoveslist.RemoveAt(UndoMoveslist.Count - 1);

                if (UndoMoveslist.Count == 0) _canundo = false;
                RedoMoveslist.Insert(0, ms);

                _canredo = true;
                return ms;
            }
            else
                return new MemoryStream();

        }
        public static MemoryStream GetRedo()
        {
            MemoryStream ms;
            // This mirrors the skip in GetUndo so that repeated redo and undo steps line up.
            if (_skipinfo == SkipInfo.Redo)
            {
                
                // Throws when the redo list is empty; callers are expected to check CanRedo first.
                ms = RedoMoveslist[0];
                RedoMoveslist.RemoveAt(0);
                UndoMoveslist.Add(ms);

                _skipinfo = SkipInfo.Undo;

            }
            ms = RedoMoveslist[0];
            RedoMoveslist.RemoveAt(0);
            if (RedoMoveslist.Count == 0) _canredo = false;

            UndoMoveslist.Add(ms);
            _canundo = true;
            return ms;

        }

        public static void AddUndo(MemoryStream ms)
        {

            // After an Undo the redo head is the position the new move was made from, so it goes
            // back onto undo before the new move is added; after a Redo it lies ahead and is
            // dropped with the rest.
            if (_skipinfo == SkipInfo.Redo && RedoMoveslist.Count > 0)
            {
                MemoryStream m = RedoMoveslist[0];
                RedoMoveslist.RemoveAt(0);
                UndoMoveslist.Add(m);
            }
            _skipinfo = SkipInfo.Undo;
            UndoMoveslist.Add(ms);


            // A new move drops every remaining redo branch.
            RedoMoveslist.Clear();
            _addredofromboard = true;


            _canundo = true;
            _canredo = false;
        }
        public static void AddUndofromboard(MemoryStream ms)
        {
        }


    }




}
