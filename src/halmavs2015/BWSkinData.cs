/*
 * Loads one skin's textures once and copies them into ContentData, where the rest of the game
 * reads them. LoadAndSet is the entry point. On its first call it clears Commons.IsDataLoaded,
 * runs Load on a new thread, and sets the flag back to true when Load returns. On later calls it
 * only runs SetSkin, which copies the cached textures again. Load reads every texture through
 * Commons.Content, so that content manager must be assigned before LoadAndSet is called.
 */
using Microsoft.Xna.Framework.Graphics;
using M = halmavs2015.Commons;
using CD = halmavs2015.ContentData;
using CG = Microsoft.Xna.Framework.Content;
using System.Threading;

namespace halmavs2015
{
    public static class BWSkinData
    {
        /// <summary>
        /// Set only at the end of Load, after every texture is read and SetSkin has run. Load and
        /// LoadAndSet both test it, so a repeat LoadAndSet reuses the cached textures instead of
        /// reading content again.
        /// </summary>
        static bool isloaded=false;
        /// <summary>
        /// Holds the background thread that LoadAndSet starts. Nothing here joins it; completion is
        /// signalled only through Commons.IsDataLoaded.
        /// </summary>
        static Thread LoadDataThread;
        /// <summary>
        /// Cached references to this skin's textures. Nothing here clears them, so choosing this
        /// skin again only needs SetSkin.
        /// </summary>
        public static Texture2D boardframe;
        //стоунблэк белый и черный
        public static Texture2D kl, kl2;
        //сложность
        public static Texture2D up, down;
        public static Texture2D button9x9;
        public static Texture2D button16x16;
        //главное меню
        public static Texture2D ms_bg;
        public static Texture2D ms_button_pvp, ms_button_pvp_down, ms_button_pve, ms_button_pve_down,
            ms_button_settings, ms_button_settings_down, ms_button_about, ms_button_about_down, ms_button_rateme, ms_button_rateme_down,
            ms_button_eng;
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
        public static Texture2D winform_bg;
        /// <summary>
        /// Each asset path is relative to the content manager's root directory. If an asset is
        /// missing, Content.Load throws, and the exception leaves the method before SetSkin and
        /// isloaded = true run.
        /// </summary>
        static void Load()
        {
            // This guard repeats the check in LoadAndSet, so a direct second call does not read
            // the content again.
            if (!isloaded)
            {
                boardframe = M.Content.Load<Texture2D>(@"brd\brd");
                //стоунблэк белый и черный
                kl = M.Content.Load<Texture2D>(@"brd\cw");
                kl2 = M.Content.Load<Texture2D>(@"brd\cb");
                //сложность
                up = M.Content.Load<Texture2D>(@"bw\form\FormDifficultyNewPvE\buttonUp");
                down = M.Content.Load<Texture2D>(@"bw\form\FormDifficultyNewPvE\buttonDown");
                button9x9 = M.Content.Load<Texture2D>(@"bw\form\FormDifficultyNewPvE\button9x9");
                button16x16 = M.Content.Load<Texture2D>(@"bw\form\FormDifficultyNewPvE\button16x16");
                //главное меню
                ms_bg = M.Content.Load<Texture2D>(@"bw\form\Main\FormBlackWhite");
                ms_button_pvp = M.Content.Load<Texture2D>(@"bw\form\Main\buttonPlayerVsPlayer");
                ms_button_pvp_down = M.Content.Load<Texture2D>(@"bw\form\Main\buttonPlayerVsPlayerDown");
                ms_button_pve = M.Content.Load<Texture2D>(@"bw\form\Main\buttonPlayerVsComputer");
                ms_button_pve_down = M.Content.Load<Texture2D>(@"bw\form\Main\buttonPlayerVsComputerDown");
                ms_button_about = M.Content.Load<Texture2D>(@"bw\form\Main\buttonAbout");
                ms_button_about_down = M.Content.Load<Texture2D>(@"bw\form\Main\buttonAboutDown");
                ms_button_settings = M.Content.Load<Texture2D>(@"bw\form\Main\buttonSettings");
                ms_button_settings_down = M.Content.Load<Texture2D>(@"bw\form\Main\buttonSettingsDown");
                ms_button_rateme = M.Content.Load<Texture2D>(@"bw\form\Main\buttonRateMe");
                ms_button_rateme_down = M.Content.Load<Texture2D>(@"bw\form\Main\buttonRateMeDown");
                //язык
                ms_button_eng = M.Content.Load<Texture2D>(@"bw\form\Main\buttonEn");
                //режим против игрока
                pvp_button_cont = M.Content.Load<Texture2D>(@"bw\form\Difficulty\buttonContinue");
                pvp_button_cont_down = M.Content.Load<Texture2D>(@"bw\form\Difficulty\buttonContinueDown");
                pvp_button_return = M.Content.Load<Texture2D>(@"bw\form\buttonReturn");
                pvp_button_return_down = M.Content.Load<Texture2D>(@"bw\form\buttonReturnDown");
                //стиль формы
                pvp_button_return = M.Content.Load<Texture2D>(@"bw\form\buttonReturn");
                pvp_button_return_down = M.Content.Load<Texture2D>(@"bw\form\buttonReturnDown");
                //настройки
                stng_bg = M.Content.Load<Texture2D>(@"bw\form\Settings\FormSettings");
                stng_button_BlackWhite = M.Content.Load<Texture2D>(@"bw\form\Settings\buttonDefStyle");
                stng_button_BlackWhite_down = M.Content.Load<Texture2D>(@"bw\form\Settings\buttonDefStyleDown");
                stng_button_Stone = M.Content.Load<Texture2D>(@"bw\form\Settings\buttonStoneStyle");
                stng_button_Stone_down = M.Content.Load<Texture2D>(@"bw\form\Settings\buttonStoneStyleDown");
                stng_button_Wood = M.Content.Load<Texture2D>(@"bw\form\Settings\buttonWoodStyle");
                stng_button_Wood_down = M.Content.Load<Texture2D>(@"bw\form\Settings\buttonWoodStyleDown");
                //игра
                game_bg = M.Content.Load<Texture2D>(@"bw\form\Game\FormGame");
                game_button_menu = M.Content.Load<Texture2D>(@"bw\form\Game\buttonGameMenu");
                game_button_menu_down = M.Content.Load<Texture2D>(@"bw\form\Game\buttonGameMenuDown");
                game_button_setting = M.Content.Load<Texture2D>(@"bw\form\Game\buttonGameSettings");
                game_button_setting_down = M.Content.Load<Texture2D>(@"bw\form\Game\buttonGameSettingsDown");
                game_button_undo = M.Content.Load<Texture2D>(@"bw\form\Game\buttonGameUndo");
                game_button_undo_down = M.Content.Load<Texture2D>(@"bw\form\Game\buttonGameUndoDown");
                game_button_redo = M.Content.Load<Texture2D>(@"bw\form\Game\buttonGameRedo");
                game_button_redo_down = M.Content.Load<Texture2D>(@"bw\form\Game\buttonGameRedoDown");
                //выиграша
                winform_bg = M.Content.Load<Texture2D>(@"bw\form\Win\FormWin");
                // SetSkin runs before isloaded is set, so ContentData already holds this skin's
                // textures when the flag turns true.
                SetSkin();
                isloaded = true;
            }
        }
        /// <summary>
        /// Copies object references, not pixel data, so ContentData and this class share the same
        /// Texture2D instances. ContentData fields this skin never assigns keep whatever was there
        /// before, such as dot, smoke, ga, ms_button_rus and whitewon. Those values may come from a
        /// previous skin or another loader.
        /// </summary>
        static void SetSkin()
        {
            CD.up = up;
            CD.down = down;
            CD.button9x9 = button9x9;
            CD.button16x16 = button16x16;
            CD.ms_bg = ms_bg;
            CD.ms_button_pvp = ms_button_pvp;
            CD.ms_button_pvp_down = ms_button_pvp_down;
            CD.ms_button_pve = ms_button_pve;
            CD.ms_button_pve_down = ms_button_pve_down;
            CD.ms_button_about = ms_button_about;
            CD.ms_button_about_down = ms_button_about_down;
            CD.ms_button_settings = ms_button_settings;
            CD.ms_button_settings_down = ms_button_settings_down;
            CD.ms_button_rateme = ms_button_rateme;
            CD.ms_button_rateme_down = ms_button_rateme_down;
            CD.ms_button_rateme = ms_button_rateme;
            CD.ms_button_rateme_down = ms_button_rateme_down;
            CD.ms_button_eng = ms_button_eng;
            CD.pvp_button_cont = pvp_button_cont;
            CD.pvp_button_cont_down = pvp_button_cont_down;
            CD.pvp_button_return = pvp_button_return;
            CD.pvp_button_return_down = pvp_button_return_down;
            CD.stng_button_BlackWhite = stng_button_BlackWhite;
            CD.stng_button_BlackWhite_down = stng_button_BlackWhite_down;
            CD.stng_button_Stone = stng_button_Stone;
            CD.stng_button_Stone_down = stng_button_Stone_down;
            CD.stng_button_Wood = stng_button_Wood;
            CD.stng_button_Wood_down = stng_button_Wood_down;
            CD.stng_bg = stng_bg;
            CD.game_bg = game_bg;
            CD.game_button_menu = game_button_menu;
            CD.game_button_menu_down = game_button_menu_down;
            CD.game_button_setting = game_button_setting;
            CD.game_button_setting_down = game_button_setting_down;
            CD.game_button_undo = game_button_undo;
            CD.game_button_undo_down = game_button_undo_down;
            CD.game_button_redo = game_button_redo;
            CD.game_button_redo_down = game_button_redo_down;
            CD.winform_bg = winform_bg;
            CD.boardframe = boardframe;
            CD.kl = kl;
            CD.kl2 = kl2;
        }

        /// <summary>
        /// Returns immediately in both cases. On the first call the textures arrive later on the
        /// worker thread; after that, ContentData is updated synchronously through SetSkin.
        /// </summary>
        public static void LoadAndSet()
        {
            if (!isloaded)
            {
                // Cleared before the thread starts, so anything polling the flag sees the load as
                // in progress from the moment this method returns.
                M.IsDataLoaded = false;
                LoadDataThread = new Thread(() =>
                {
                    Load();
                    // Set only after Load has returned, which means after SetSkin has filled
                    // ContentData with this skin.
                    M.IsDataLoaded = true;
                });
                LoadDataThread.Start();
            }
            else
                SetSkin();
        }
    }
}
