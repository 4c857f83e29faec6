using System.Collections.Generic;
using System.IO;
using halmavs2015.UIControls;

namespace SymeVik.GameLogic
{
    /// <summary>
    /// Writes a Board's position: the count and squares of the light pieces, then of the dark
    /// ones, then the game mode and whose turn it is, all as Int32.
    /// </summary>
    public class SaverLoader
    {
        public MemoryStream _save(List<Counter> light, List<Counter> dark, GameMode mode, WhoMove whomove)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            foreach (List<Counter> side in new[] { light, dark })
            {
                writer.Write(side.Count);
                foreach (Counter c in side)
                {
                    writer.Write((int)c.PositionOnBoard.X);
                    writer.Write((int)c.PositionOnBoard.Y);
                }
            }
            writer.Write((int)mode);
            writer.Write((int)whomove);
            writer.Flush();
            return stream;
        }
    }
}
