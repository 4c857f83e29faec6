/*
 * Holds program-wide static state: the game and graphics objects, the content manager, the
 * language, the game mode and loading flags. LoadLang restores the saved language and difficulty
 * from isolated storage through FileSystemUtils. Each of those settings files is optional.
 */
using SymeVik.GameLogic;
using System;
using System.IO;
using M = halmavs2015.Commons;
using CD = halmavs2015.ContentData;
using Microsoft.Xna.Framework;
using halmavs2015.UIControls;

namespace halmavs2015
{
    static class Commons
    {
        public static string difficultytext = "difficulty";
        public static bool highlightmoves = false;
        public static bool ShowFSAd = false;
        public static short lang = 0;//0-en 1-ru
        /// <summary>
        /// Written by the skin loaders: false while a background texture load runs, and true once
        /// its textures are in ContentData.
        /// </summary>
        public static bool IsDataLoaded = false;
        internal static Microsoft.Xna.Framework.Game Game;
        internal static Microsoft.Xna.Framework.Content.ContentManager Content;
        public static Microsoft.Xna.Framework.Graphics.GraphicsDevice GraphicsDevice;
        internal static Microsoft.Xna.Framework.Graphics.SpriteBatch SpriteBatch;
        public static Microsoft.Xna.Framework.GraphicsDeviceManager GraphicsDeviceManager;
        public static Rectangle ScreenSize;
        internal static Random r = new Random();
        internal static GameMode gamemode;
        internal static WhoWin whowin;
        internal static bool IsMoveFirst = false;
        internal static string prevguid = Guid.Empty.ToString();
        internal static bool IsAdsLoading=false;
        /// <summary>
        /// difficultytext is reset first, so a missing lang.sav or any stored value other than 1
        /// leaves the English label.
        /// </summary>
        internal static void LoadLang()
        {
            difficultytext = "difficulty";
            string fn = "lang.sav";
            if (FileSystemUtils.IsFileExist(fn))
            {
                using (MemoryStream ms = FileSystemUtils.load(fn))
                {
                    // FileSystemUtils.load returns the stream positioned at its end after copying,
                    // so it must be rewound before reading.
                    ms.Position = 0;
                    // Reads a 16-bit little-endian integer. A file shorter than two bytes makes
                    // ReadInt16 throw EndOfStreamException.
                    lang = new BinaryReader(ms).ReadInt16();
                    if(lang==1)
                    {
                        difficultytext = "сложность";
                    }
                }
            }
            fn = "diff.sav";
            if (FileSystemUtils.IsFileExist(fn))
            {
                using (MemoryStream ms = FileSystemUtils.load(fn))
                {
                    ms.Position = 0;
                    // Reads a 32-bit integer. If diff.sav is absent, difficulty keeps its current
                    // value, which starts at 2.
                    CD.difficulty = new BinaryReader(ms).ReadInt32();
                }
            }
        }
    }
}
