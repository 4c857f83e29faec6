/*
 * Loads the stone-style textures through Commons.Content and publishes them into the shared
 * ContentData fields that the rest of the game draws from. LoadAndSet is the entry point. While
 * isloaded is false, it clears Commons.IsDataLoaded and runs Load on a new thread. Load fetches
 * every texture, calls SetSkin to copy them into ContentData, and only then marks the class
 * loaded; the thread then raises the flag. Once loaded, LoadAndSet skips loading and calls SetSkin
 * directly on the caller's thread. WoodSkinData writes the same ContentData fields, so whichever
 * class ran SetSkin last decides which textures are active.
 */
using System.Threading;
using halmavs2015;
using Microsoft.Xna.Framework.Graphics;
using Color = Microsoft.Xna.Framework.Color;

namespace halmavs2015
{
    /// <summary>
    /// Keeps its own reference to every stone texture, so switching back to this skin after another
    /// one only reassigns ContentData and does not load anything again.
    /// </summary>
    public static class StoneSkinData
    {
        /// <summary>
        /// Set to true only at the very end of Load, after SetSkin has run; LoadAndSet reads it to
        /// choose between the background load and a plain SetSkin call. No code in the class ever
        /// resets it, so the textures stay held here for the rest of the run.
        /// </summary>
        static bool isloaded = false;

        /// <summary>
        /// Board textures come from the brd\stoneskin folder, unlike the screen textures below,
        /// which come from stoneskin\form.
        /// </summary>
        public static Texture2D boardframe;
        public static Texture2D kl, kl2;

        /// <summary>
        /// These four come from the FormDifficultyNewPvE folder; up and down hold the buttonUp and
        /// buttonDown assets there.
        /// </summary>
        public static Texture2D up;
        public static Texture2D down;
        public static Texture2D button9x9;
        public static Texture2D button16x16;

        /// <summary>
        /// Main screen background and buttons. Each *_down field holds the asset whose name is its
        /// partner's name plus Down; ms_button_eng has no such partner.
        /// </summary>
        public static Texture2D ms_bg;
        public static Texture2D ms_button_pvp, ms_button_pvp_down;
        public static Texture2D ms_button_pve, ms_button_pve_down;
        public static Texture2D ms_button_settings, ms_button_settings_down;
        public static Texture2D ms_button_about, ms_button_about_down;
        public static Texture2D ms_button_rateme, ms_button_rateme_down;
        public static Texture2D ms_button_eng;


        /// <summary>
        /// pvp_button_cont and its pair come from the Difficulty folder, while both return textures
        /// come straight from the form folder.
        /// </summary>
        public static Texture2D pvp_button_cont, pvp_button_cont_down;
        public static Texture2D pvp_button_return, pvp_button_return_down;

        /// <summary>
        /// All three style buttons are drawn in this skin's own artwork; stng_button_BlackWhite
        /// maps to the buttonDefStyle asset.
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
        /// Holds the most recent thread started by LoadAndSet; no other code in the class reads it.
        /// </summary>
        static Thread LoadDataThread;

        /// <summary>
        /// Runs on the thread that LoadAndSet starts. Each Content.Load path is relative to the
        /// content root, and its separator is written as an escaped backslash. If any asset fails
        /// to load, the exception ends the method before SetSkin and isloaded = true. In that case
        /// ContentData keeps whatever textures it already held, and isloaded stays false.
        /// </summary>
        static void Load()
        {
            // Repeats the check from LoadAndSet, so a call made after a finished load does
            // nothing.
            if (!isloaded)
            {
                boardframe = Commons.Content.Load<Texture2D>("brd\\stoneskin\\brd");
                kl = Commons.Content.Load<Texture2D>("brd\\stoneskin\\cw");
                kl2 = Commons.Content.Load<Texture2D>("brd\\stoneskin\\cb");

                up = Commons.Content.Load<Texture2D>("stoneskin\\form\\FormDifficultyNewPvE\\buttonUp");
                down = Commons.Content.Load<Texture2D>("stoneskin\\form\\FormDifficultyNewPvE\\buttonDown");
                button9x9 = Commons.Content.Load<Texture2D>("stoneskin\\form\\FormDifficultyNewPvE\\button9x9");
                button16x16 = Commons.Content.Load<Texture2D>("stoneskin\\form\\FormDifficultyNewPvE\\button16x16");

                ms_bg = Commons.Content.Load<Texture2D>("stoneskin\\form\\main\\Form");
                ms_button_pvp = Commons.Content.Load<Texture2D>("stoneskin\\form\\main\\buttonPlayerVsPlayer");
                ms_button_pvp_down = Commons.Content.Load<Texture2D>("stoneskin\\form\\main\\buttonPlayerVsPlayerDown");
                ms_button_pve = Commons.Content.Load<Texture2D>("stoneskin\\form\\main\\buttonPlayerVsComputer");
                ms_button_pve_down = Commons.Content.Load<Texture2D>("stoneskin\\form\\main\\buttonPlayerVsComputerDown");
                ms_button_about = Commons.Content.Load<Texture2D>("stoneskin\\form\\main\\buttonAbout");
                ms_button_about_down = Commons.Content.Load<Texture2D>("stoneskin\\form\\main\\buttonAboutDown");
                ms_button_settings = Commons.Content.Load<Texture2D>("stoneskin\\form\\main\\buttonSettings");
                ms_button_settings_down = Commons.Content.Load<Texture2D>("stoneskin\\form\\main\\buttonSettingsDown");
                ms_button_rateme = Commons.Content.Load<Texture2D>("stoneskin\\form\\main\\buttonRateMe");
                ms_button_rateme_down = Commons.Content.Load<Texture2D>("stoneskin\\form\\main\\buttonRateMeDown");
                ms_button_eng = Commons.Content.Load<Texture2D>("stoneskin\\form\\main\\buttonEn");

                pvp_button_cont = Commons.Content.Load<Texture2D>("stoneskin\\form\\Difficulty\\buttonContinue");
                pvp_button_cont_down = Commons.Content.Load<Texture2D>("stoneskin\\form\\Difficulty\\buttonContinueDown");
                pvp_button_return = Commons.Content.Load<Texture2D>("stoneskin\\form\\buttonReturn");
                pvp_button_return_down = Commons.Content.Load<Texture2D>("stoneskin\\form\\buttonReturnDown");

                stng_bg = Commons.Content.Load<Texture2D>("stoneskin\\form\\Settings\\FormSettings");
                stng_button_BlackWhite = Commons.Content.Load<Texture2D>("stoneskin\\form\\Settings\\buttonDefStyle");
                stng_button_BlackWhite_down = Commons.Content.Load<Texture2D>("stoneskin\\form\\Settings\\buttonDefStyleDown");
                stng_button_Stone = Commons.Content.Load<Texture2D>("stoneskin\\form\\Settings\\buttonStoneStyle");
                stng_button_Stone_down = Commons.Content.Load<Texture2D>("stoneskin\\form\\Settings\\buttonStoneStyleDown");
                stng_button_Wood = Commons.Content.Load<Texture2D>("stoneskin\\form\\Settings\\buttonWoodStyle");
                stng_button_Wood_down = Commons.Content.Load<Texture2D>("stoneskin\\form\\Settings\\buttonWoodStyleDown");

                game_bg = Commons.Content.Load<Texture2D>("stoneskin\\form\\Game\\FormGame");
                game_button_menu = Commons.Content.Load<Texture2D>("stoneskin\\form\\Game\\buttonGameMenu");
                game_button_menu_down = Commons.Content.Load<Texture2D>("stoneskin\\form\\Game\\buttonGameMenuDown");
                game_button_setting = Commons.Content.Load<Texture2D>("stoneskin\\form\\Game\\buttonGameSettings");
                game_button_setting_down = Commons.Content.Load<Texture2D>("stoneskin\\form\\Game\\buttonGameSettingsDown");
                game_button_undo = Commons.Content.Load<Texture2D>("stoneskin\\form\\Game\\buttonGameUndo");
                game_button_undo_down = Commons.Content.Load<Texture2D>("stoneskin\\form\\Game\\buttonGameUndoDown");
                game_button_redo = Commons.Content.Load<Texture2D>("stoneskin\\form\\Game\\buttonGameRedo");
                game_button_redo_down = Commons.Content.Load<Texture2D>("stoneskin\\form\\Game\\buttonGameRedoDown");

                winform_bg = Commons.Content.Load<Texture2D>("stoneskin\\form\\Win\\FormWin");

                // Publishing comes before isloaded = true, so whenever isloaded is true,
                // ContentData has already received this skin's textures at least once.
                SetSkin();
                isloaded = true;
            }
        }
        /// <summary>
        /// Copies every field of this class into the ContentData field of the same name, which
        /// makes stone the active skin. It loads nothing itself, so it relies on Load having filled
        /// the fields; otherwise it would copy the default null references.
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
        /// Chooses between two paths. The first use starts the background load and returns at once;
        /// later uses switch to this skin synchronously. Example: StoneSkinData.LoadAndSet, then
        /// WoodSkinData.LoadAndSet after both loads finish, then StoneSkinData.LoadAndSet again.
        /// This leaves the stone textures in ContentData, and the third call loads nothing because
        /// isloaded is already true.
        /// </summary>
        public static void LoadAndSet()
        {
            if (!isloaded)
            {
                // Cleared before the thread starts, so a reader of Commons.IsDataLoaded sees false
                // for the whole load and not a true left over from an earlier skin.
                Commons.IsDataLoaded = false;

                LoadDataThread = new Thread(() =>
                    {
                        Load();
                        // Set only after Load returns normally, so true here means every stone
                        // texture is loaded and already copied into ContentData.
                        Commons.IsDataLoaded = true;
                    });
                // Start returns immediately, and the caller keeps running while the textures load
                // in the background.
                LoadDataThread.Start();
            }
            else SetSkin();
        }

    }
}
