/*
 * Central store of the textures, fonts, difficulty and text colour that the UI draws from. The
 * skin loaders fill most of its texture fields. SetSkin chooses a skin from the integer saved in
 * skin.sav: 0 selects BWSkinData, 1 selects StoneSkinData and 2 selects WoodSkinData. Any other
 * value, or a missing file, falls back to StoneSkinData. Each choice then calls that skin's
 * LoadAndSet.
 */
using Microsoft.Xna.Framework.Graphics;
using System.IO;
using M = halmavs2015.Commons;

namespace halmavs2015
{
    public static class ContentData
    {
        /// <summary>
        /// Default of 2, replaced by Commons.LoadLang when diff.sav exists.
        /// </summary>
        internal static int difficulty=2;
        public static Texture2D dot, smoke;
        public static SpriteFont font1;
        public static Texture2D[] LoadingData_Tex;
        //стоунблэк белый и черный
        public static Texture2D boardframe, kl, kl2;
        //бэкграунд
        public static Texture2D ga;
        //подсветка возможных ходов
        public static Texture2D redhightlight;
        //сложность
        public static Texture2D up, down;
        public static Texture2D button9x9;
        public static Texture2D button16x16;
        //главное меню
        public static Texture2D ms_bg;
        public static Texture2D ms_button_pvp, ms_button_pvp_down, ms_button_pve, ms_button_pve_down,
            ms_button_settings, ms_button_settings_down, ms_button_about, ms_button_about_down, ms_button_rateme, ms_button_rateme_down,
            ms_button_eng, ms_button_rus;
        //pvp
        public static Texture2D pvp_button_cont, pvp_button_cont_down, pvp_button_return, pvp_button_return_down;
        //настройки
        public static Texture2D stng_button_BlackWhite, stng_button_BlackWhite_down, stng_button_Stone,
            stng_button_Stone_down, stng_button_Wood, stng_button_Wood_down; //разные скины
        public static Texture2D stng_bg;
        //игра
        public static Texture2D game_bg;
        public static Texture2D game_button_menu;
        public static Texture2D game_button_menu_down;
        public static Texture2D game_button_setting;
        public static Texture2D game_button_setting_down;
        public static Texture2D game_button_undo;
        public static Texture2D game_button_undo_down;
        public static Texture2D game_button_redo;
        public static Texture2D game_button_redo_down;
        //выигрыш
        internal static Texture2D whitewon, blackwon, blackwon2;
        internal static SpriteFont font2;
        internal static Texture2D cbhlight, cbhlightchecked;
        internal static Texture2D cbhlightrus, cbhlightcheckedrus;
        public static Texture2D winform_bg;
        /// <summary>
        /// For BWSkinData, the first selection returns before any texture is loaded.
        /// Commons.IsDataLoaded turns true once ContentData has been filled.
        /// </summary>
        public static void SetSkin()
        {
            string fn = "skin.sav";
            if(FileSystemUtils.IsFileExist(fn))
            {
                MemoryStream ms = FileSystemUtils.load(fn);
                // Rewinds the stream because load leaves it positioned at the end.
                ms.Position = 0;
                // Reads a 32-bit integer. For example, a stored value of 7 matches no case and
                // takes the default branch.
                int i = new BinaryReader(ms).ReadInt32();
                switch(i)
                {
                    case 0:
                        BWSkinData.LoadAndSet();
                        break;
                    case 1:
                        StoneSkinData.LoadAndSet();
                        break;
                    case 2:
                        WoodSkinData.LoadAndSet();
                        break;
                    default:
                        StoneSkinData.LoadAndSet();
                        break;
                }
            }
            else
                StoneSkinData.LoadAndSet();
        }
        /// <summary>
        /// Defaults to white. Nothing in this class changes it.
        /// </summary>
        internal static Microsoft.Xna.Framework.Color TextColor = Microsoft.Xna.Framework.Color.White;
    }
}
