/*
 * Loads the wood-style textures once through Commons.Content and installs them as the active skin
 * by copying them into the shared ContentData fields. LoadAndSet starts the work. On the first
 * call it marks Commons.IsDataLoaded false and starts a thread that runs Load and then sets the
 * flag back to true. Load reads every asset and then calls SetSkin, and only afterwards sets
 * isloaded. After that, LoadAndSet only calls SetSkin, which reassigns the same ContentData fields
 * that StoneSkinData writes, so the last skin to run SetSkin wins.
 */
using System.Threading;
using halmavs2015;
using Microsoft.Xna.Framework.Graphics;
using Color = Microsoft.Xna.Framework.Color;

namespace halmavs2015
{
    /// <summary>
    /// Caches every wood texture in its own static fields, so reactivating this skin after another
    /// one is a cheap reassignment with no new loading.
    /// </summary>
    public static class WoodSkinData
    {
        /// <summary>
        /// Becomes true only as the last step of Load, after SetSkin has run, and no code in the
        /// class sets it back to false. LoadAndSet uses it to decide whether a background load is
        /// needed.
        /// </summary>
        static bool isloaded = false;

        /// <summary>
        /// Board textures come from brd\woodskin; every other texture comes from woodskin\form or
        /// one of its subfolders.
        /// </summary>
        public static Texture2D boardframe;
        public static Texture2D kl, kl2;

        /// <summary>
        /// Loaded from the FormDifficultyNewPvE folder: up and down are its buttonUp and buttonDown
        /// assets, plus the 9x9 and 16x16 buttons.
        /// </summary>
        public static Texture2D up;
        public static Texture2D down;
        public static Texture2D button9x9;
        public static Texture2D button16x16;

        /// <summary>
        /// Main screen textures. Each *_down field is the asset named like its partner with Down
        /// appended; ms_button_eng stands alone.
        /// </summary>
        public static Texture2D ms_bg;
        public static Texture2D ms_button_pvp, ms_button_pvp_down;
        public static Texture2D ms_button_pve, ms_button_pve_down;
        public static Texture2D ms_button_settings, ms_button_settings_down;
        public static Texture2D ms_button_about, ms_button_about_down;
        public static Texture2D ms_button_rateme, ms_button_rateme_down;
        public static Texture2D ms_button_eng;

        /// <summary>
        /// The continue pair comes from the Difficulty folder, the return pair from the form folder
        /// itself.
        /// </summary>
        public static Texture2D pvp_button_cont, pvp_button_cont_down;
        public static Texture2D pvp_button_return, pvp_button_return_down;

        /// <summary>
        /// This skin has its own art for all three style buttons; stng_button_BlackWhite is loaded
        /// from buttonDefStyle.
        /// </summary>
        public static Texture2D stng_button_BlackWhite, stng_button_BlackWhite_down;
        public static Texture2D stng_button_Stone, stng_button_Stone_down;
        public static Texture2D stng_button_Wood, stng_button_Wood_down;
        public static Texture2D stng_bg;

        public static Texture2D game_bg;
        public static Texture2D game_button_menu, game_button_menu_down;
        public static Texture2D game_button_setting, game_button_setting_down;
        public static Texture2D game_button_undo, game_button_undo_down;
        public static Texture2D game_button_redo, game_button_redo_down;

        public static Texture2D winform_bg;
        /// <summary>
        /// Keeps the last thread started by LoadAndSet; nothing else in the class uses it.
        /// </summary>
        static Thread LoadDataThread;

        /// <summary>
        /// Executes on the thread started by LoadAndSet. Asset paths are relative to the content
        /// root, with separators written as escaped backslashes. An exception from any Content.Load
        /// stops the method before SetSkin and before isloaded is set. ContentData then keeps its
        /// earlier textures, and the next LoadAndSet call tries the full load again.
        /// </summary>
        static void Load()
        {
            // Guards direct calls: once a load has finished, running Load again changes nothing.
            if (!isloaded)
            {
                boardframe = Commons.Content.Load<Texture2D>("brd\\woodskin\\brd");
                kl = Commons.Content.Load<Texture2D>("brd\\woodskin\\cw");
                kl2 = Commons.Content.Load<Texture2D>("brd\\woodskin\\cb");

                up = Commons.Content.Load<Texture2D>("woodskin\\form\\FormDifficultyNewPvE\\buttonUp");
                down = Commons.Content.Load<Texture2D>("woodskin\\form\\FormDifficultyNewPvE\\buttonDown");
                button9x9 = Commons.Content.Load<Texture2D>("woodskin\\form\\FormDifficultyNewPvE\\button9x9");
                button16x16 = Commons.Content.Load<Texture2D>("woodskin\\form\\FormDifficultyNewPvE\\button16x16");

                ms_bg = Commons.Content.Load<Texture2D>("woodskin\\form\\main\\Form");
                ms_button_pvp = Commons.Content.Load<Texture2D>("woodskin\\form\\main\\buttonPlayerVsPlayer");
                ms_button_pvp_down = Commons.Content.Load<Texture2D>("woodskin\\form\\main\\buttonPlayerVsPlayerDown");
                ms_button_pve = Commons.Content.Load<Texture2D>("woodskin\\form\\main\\buttonPlayerVsComputer");
                ms_button_pve_down = Commons.Content.Load<Texture2D>("woodskin\\form\\main\\buttonPlayerVsComputerDown");
                ms_button_about = Commons.Content.Load<Texture2D>("woodskin\\form\\main\\buttonAbout");
                ms_button_about_down = Commons.Content.Load<Texture2D>("woodskin\\form\\main\\buttonAboutDown");
                ms_button_settings = Commons.Content.Load<Texture2D>("woodskin\\form\\main\\buttonSettings");
                ms_button_settings_down = Commons.Content.Load<Texture2D>("woodskin\\form\\main\\buttonSettingsDown");
                ms_button_rateme = Commons.Content.Load<Texture2D>("woodskin\\form\\main\\buttonRateMe");
                ms_button_rateme_down = Commons.Content.Load<Texture2D>("woodskin\\form\\main\\buttonRateMeDown");
                ms_button_eng = Commons.Content.Load<Texture2D>("woodskin\\form\\main\\buttonEn");
                
                pvp_button_cont = Commons.Content.Load<Texture2D>("woodskin\\form\\Difficulty\\buttonContinue");
                pvp_button_cont_down = Commons.Content.Load<Texture2D>("woodskin\\form\\Difficulty\\buttonContinueDown");
                pvp_button_return = Commons.Content.Load<Texture2D>("woodskin\\form\\buttonReturn");
                pvp_button_return_down = Commons.Content.Load<Texture2D>("woodskin\\form\\buttonReturnDown");

                stng_bg = Commons.Content.Load<Texture2D>("woodskin\\form\\Settings\\FormSettings");
                stng_button_BlackWhite = Commons.Content.Load<Texture2D>("woodskin\\form\\Settings\\buttonDefStyle");
                stng_button_BlackWhite_down = Commons.Content.Load<Texture2D>("woodskin\\form\\Settings\\buttonDefStyleDown");
                stng_button_Stone = Commons.Content.Load<Texture2D>("woodskin\\form\\Settings\\buttonStoneStyle");
                stng_button_Stone_down = Commons.Content.Load<Texture2D>("woodskin\\form\\Settings\\buttonStoneStyleDown");
                stng_button_Wood = Commons.Content.Load<Texture2D>("woodskin\\form\\Settings\\buttonWoodStyle");
                stng_button_Wood_down = Commons.Content.Load<Texture2D>("woodskin\\form\\Settings\\buttonWoodStyleDown");

                game_bg = Commons.Content.Load<Texture2D>("woodskin\\form\\Game\\FormGame");
                game_button_menu = Commons.Content.Load<Texture2D>("woodskin\\form\\Game\\buttonGameMenu");
                game_button_menu_down = Commons.Content.Load<Texture2D>("woodskin\\form\\Game\\buttonGameMenuDown");
                game_button_setting = Commons.Content.Load<Texture2D>("woodskin\\form\\Game\\buttonGameSettings");
                game_button_setting_down = Commons.Content.Load<Texture2D>("woodskin\\form\\Game\\buttonGameSettingsDown");
                game_button_undo = Commons.Content.Load<Texture2D>("woodskin\\form\\Game\\buttonGameUndo");
                game_button_undo_down = Commons.Content.Load<Texture2D>("woodskin\\form\\Game\\buttonGameUndoDown");
                game_button_redo = Commons.Content.Load<Texture2D>("woodskin\\form\\Game\\buttonGameRedo");
                game_button_redo_down = Commons.Content.Load<Texture2D>("woodskin\\form\\Game\\buttonGameRedoDown");

                winform_bg = Commons.Content.Load<Texture2D>("woodskin\\form\\Win\\FormWin");

                // SetSkin runs before the flag is set, so isloaded being true implies ContentData
                // has already been given the wood textures.
                SetSkin();
                isloaded = true;
            }
        }
        /// <summary>
        /// Points each ContentData field at the texture of the same name held here, making wood the
        /// active skin. No loading happens here, so the fields must already have been filled by
        /// Load or they would copy null.
        /// </summary>
        static void SetSkin()
        {
            ContentData.up = up;
            ContentData.down = down;
            ContentData.button9x9 = button9x9;
            ContentData.button16x16 = button16x16;

            ContentData.ms_bg = ms_bg;
            ContentData.ms_button_pvp = ms_button_pvp;
            ContentData.ms_button_pvp_down = ms_button_pvp_down;
            ContentData.ms_button_pve = ms_button_pve;
            ContentData.ms_button_pve_down = ms_button_pve_down;
            ContentData.ms_button_about = ms_button_about;
            ContentData.ms_button_about_down = ms_button_about_down;
            ContentData.ms_button_settings = ms_button_settings;
            ContentData.ms_button_settings_down = ms_button_settings_down;
            ContentData.ms_button_rateme = ms_button_rateme;
            ContentData.ms_button_rateme_down = ms_button_rateme_down;
            ContentData.ms_button_eng = ms_button_eng;

            ContentData.pvp_button_cont = pvp_button_cont;
            ContentData.pvp_button_cont_down = pvp_button_cont_down;
            ContentData.pvp_button_return = pvp_button_return;
            ContentData.pvp_button_return_down = pvp_button_return_down;

            ContentData.stng_bg = stng_bg;
            ContentData.stng_button_BlackWhite = stng_button_BlackWhite;
            ContentData.stng_button_BlackWhite_down = stng_button_BlackWhite_down;
            ContentData.stng_button_Stone = stng_button_Stone;
            ContentData.stng_button_Stone_down = stng_button_Stone_down;
            ContentData.stng_button_Wood = stng_button_Wood;
            ContentData.stng_button_Wood_down = stng_button_Wood_down;

            ContentData.game_bg = game_bg;
            ContentData.game_button_menu = game_button_menu;
            ContentData.game_button_menu_down = game_button_menu_down;
            ContentData.game_button_setting = game_button_setting;
            ContentData.game_button_setting_down = game_button_setting_down;
            ContentData.game_button_undo = game_button_undo;
            ContentData.game_button_undo_down = game_button_undo_down;
            ContentData.game_button_redo = game_button_redo;
            ContentData.game_button_redo_down = game_button_redo_down;

            ContentData.winform_bg = winform_bg;

            ContentData.boardframe = boardframe;
            ContentData.kl = kl;
            ContentData.kl2 = kl2;
        }

        /// <summary>
        /// Either starts a background load or switches skins in place. For example, the first
        /// WoodSkinData.LoadAndSet returns while the textures are still loading. A later call,
        /// after StoneSkinData.LoadAndSet, only runs SetSkin and puts the wood textures back into
        /// ContentData at once.
        /// </summary>
        public static void LoadAndSet()
        {
            if (!isloaded)
            {
                // Cleared before the thread starts, so Commons.IsDataLoaded stays false for the
                // entire load even if an earlier skin had set it true.
                Commons.IsDataLoaded = false;
                LoadDataThread = new Thread(() => {
                    Load();
                    // Reached only when Load returns without throwing, so true here means all wood
                    // textures are loaded and published.
                    Commons.IsDataLoaded = true;
                });
                // The caller is not blocked; it continues while the thread loads the textures.
                LoadDataThread.Start();
            }
            else SetSkin();
        }
    }
}
