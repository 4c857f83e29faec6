/*
 * A BaseObject built from a position, a texture array and a size, adding nothing of its own.
 */
using Microsoft.Xna.Framework.Graphics;
using PhantomEngine2D.BaseObjects;

namespace halmavs2015
{
    class LoadObject : BaseObject
    {
        public LoadObject(int XPos, int YPos, Texture2D[] textures, int width, int height) : base(XPos, YPos, textures, width, height)
        {
        }
    }
}
