/*
 * Menu screen for a game against the computer. From here the player picks the board layout, a
 * difficulty from 1 to maxdiff and whether moves are highlighted, or resumes a saved game.
 * OnActivateScreen rebuilds the whole GUI tree on every activation and restores the highlight flag
 * from hlnmnewai.sav. Changes to the difficulty and the flag are written back at once, to diff.sav
 * and hlnmnewai.sav. Each start button reports an event name to the activity, stores a NewAIBoard
 * in the static FormGameNewAI.brd and then switches to the FormGameNewAI screen, so the board is
 * in place before that screen activates.
 */
using Halma.screens.FormGameNewAI;
using halmavs2015;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhantomEngine2D.GUI;
using PhantomEngine2D.ScreenManager;
using System;
using System.IO;

namespace Halma.screens.FormDifficultyNewPvE
{
    class FormDifficultyNewPvE : Screen
    {
        private const int MarginVert = 20;
        /// <summary>
        /// Upper bound for ContentData.difficulty; the lower bound of 1 is enforced only by the
        /// down button.
        /// </summary>
        private const int maxdiff = 3;

        private GuiManager gm;
        private GraphicsDevice graphicsDevice;

        private ContentButton button_9x9;
        private ContentButton button_16x16;
        private ContentButton button_continue;
        private ContentButton button_return;

        private TextBlock Text_Block;

        public FormDifficultyNewPvE(GraphicsDevice graphicsDevice)
            : base("FormDifficultyNewPvE")
        {
            this.graphicsDevice = graphicsDevice;
        }

        public override bool OnActivateScreen()
        {

            // Only the upper bound is enforced on activation.
            if (ContentData.difficulty > maxdiff)
            {
                ContentData.difficulty = maxdiff;
            }

            string filename = "hlnmnewai.sav";
            // Position is reset to 0 before reading the single Boolean that Cb_Click writes.
            // Without the file, the current Commons.highlightmoves value stays.
            if (FileSystemUtils.IsFileExist(filename))
            {
                MemoryStream memoryHints = FileSystemUtils.load(filename);
                memoryHints.Position = 0;

                Commons.highlightmoves = new BinaryReader(memoryHints).ReadBoolean();
            }

            // Everything is rebuilt from scratch here, so the visibility of Continue and the
            // displayed difficulty reflect the current file and value.
            gm = new GuiManager(Commons.ScreenSize);

            button_9x9 = new ContentButton()
            {
                NormalDrawable = new TextureDrawable(ContentData.button9x9),
                ClickedDrawable = new TextureDrawable(ContentData.button9x9),
                MarginVert = MarginVert
            };

            button_9x9.Click += Button_9x9_Click;

            button_16x16 = new ContentButton()
            {
                NormalDrawable = new TextureDrawable(ContentData.button16x16),
                ClickedDrawable = new TextureDrawable(ContentData.button16x16),
                MarginVert = MarginVert
            };

            button_16x16.Click += Button_16x16_Click;

            button_continue = new ContentButton()
            {
                NormalDrawable = new TextureDrawable(ContentData.pvp_button_cont),
                ClickedDrawable = new TextureDrawable(ContentData.pvp_button_cont_down),
                MarginVert = MarginVert
            };
            button_continue.Click += Button_continue_Click;
            // Continue is shown only while newpve.sav exists; Button_continue_Click deletes that
            // file after loading it.
            button_continue.IsVisible = FileSystemUtils.IsFileExist("newpve.sav");

            button_return = new ContentButton()
            {
                NormalDrawable = new TextureDrawable(ContentData.pvp_button_return),
                ClickedDrawable = new TextureDrawable(ContentData.pvp_button_return_down),
                MarginVert = MarginVert
            };
            button_return.Click += button_return_Click;

            // Difficulty row: down button, current value, up button, side by side.
            StackPanel stackDiff = new StackPanel()
            {
                Orientation = GuiOrientation.Horizontal
            };

            ContentButton button_down = new ContentButton()
            {
                NormalDrawable = new TextureDrawable(ContentData.down),
                ClickedDrawable = new TextureDrawable(ContentData.down),
                MarginVert = MarginVert,
                MarginHoriz = 15
            };

            button_down.Click += Button_Down_Click;

            Text_Block = new TextBlock()
            {
                Font = ContentData.font1,
                Text = ContentData.difficulty.ToString(),
                TextColor = ContentData.TextColor
            };

            ContentButton button_up = new ContentButton()
            {
                NormalDrawable = new TextureDrawable(ContentData.up),
                ClickedDrawable = new TextureDrawable(ContentData.up),
                MarginVert = MarginVert,
                MarginHoriz = 15
            };

            button_up.Click += Button_Up_Click;

            stackDiff.AddElement(button_down);
            stackDiff.AddElement(Text_Block);
            stackDiff.AddElement(button_up);

            StackPanel stack = new StackPanel();
            stack.VAlignment = GuiAlignment.Center;
            stack.HAlignment = GuiAlignment.Stretch;

            stack.AddElement(button_9x9);
            stack.AddElement(button_16x16);

            stack.AddElement(new TextBlock()
            {
                Font = ContentData.font2,
                Text = Commons.difficultytext,
                TextColor = ContentData.TextColor
            });

            stack.AddElement(stackDiff);

            // The local names cross over where they are used: cbhlight becomes the unchecked image
            // and cbhlightchecked the checked one. Commons.lang 1 swaps in the rus textures for
            // both.
            Texture2D drawablechecked = ContentData.cbhlight;
            Texture2D drawableunchecked = ContentData.cbhlightchecked;

            if (Commons.lang == 1)
            {
                drawablechecked = ContentData.cbhlightrus;
                drawableunchecked = ContentData.cbhlightcheckedrus;
            }

            CheckBox checkBox = new CheckBox()
            {
                CheckedDrawable = new TextureDrawable(drawableunchecked),
                UncheckedDrawable = new TextureDrawable(drawablechecked),
                MarginVert = 10
            };
            checkBox.IsChecked = Commons.highlightmoves;
            checkBox.Click +=  Cb_Click;
            stack.AddElement(checkBox);

            // add elements to stackpanel
            stack.AddElement(button_continue);
            stack.AddElement(button_return);

            gm.RootElement = stack;
            gm.InvalidateLayout();
            // Runs one GUI update with a synthetic 16 ms GameTime straight after the layout is
            // invalidated.
            gm.Update(new GameTime(new TimeSpan(0, 0, 0, 0, 16), new TimeSpan(0, 0, 0, 0, 16), false));

            return base.OnActivateScreen();
        }

        /// <summary>
        /// Copies the checkbox state into Commons.highlightmoves, then replaces hlnmnewai.sav with
        /// that one Boolean; any old file is deleted first.
        /// </summary>
        private void Cb_Click(object sender, EventArgs e)
        {
            Commons.highlightmoves = ((CheckBox)sender).IsChecked;

            string filename = "hlnmnewai.sav";
            if (FileSystemUtils.IsFileExist(filename))
            {
                FileSystemUtils.DeleteFile(filename);
            }

            MemoryStream file = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(file);

            bw.Write(Commons.highlightmoves);
            bw.Flush();

            FileSystemUtils.Save(file, filename);
        }

        /// <summary>
        /// Clamped to maxdiff, so at 3 a click leaves 3. diff.sav is rewritten on every click,
        /// whether or not the value changed.
        /// </summary>
        private void Button_Up_Click(object sender, EventArgs e)
        {
            ContentData.difficulty++;
            if (ContentData.difficulty > maxdiff)
            {
                ContentData.difficulty = maxdiff;
            }
            Text_Block.Text = ContentData.difficulty.ToString();

            SaveDifficulty();
        }

        /// <summary>
        /// Clamped to 1, so at 1 a click leaves 1; the label and diff.sav are still refreshed.
        /// </summary>
        private void Button_Down_Click(object sender, EventArgs e)
        {
            ContentData.difficulty--;
            if (ContentData.difficulty < 1)
            {
                ContentData.difficulty = 1;
            }
            Text_Block.Text = ContentData.difficulty.ToString();

            SaveDifficulty();
        }

        /// <summary>
        /// Replaces diff.sav with the current difficulty written through BinaryWriter, deleting any
        /// existing file first.
        /// </summary>
        private void SaveDifficulty()
        {
            string filename = "diff.sav";
            if (FileSystemUtils.IsFileExist(filename))
            {
                FileSystemUtils.DeleteFile(filename);
            }

            MemoryStream file = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(file);

            bw.Write(ContentData.difficulty);
            bw.Flush();

            FileSystemUtils.Save(file, filename);
        }

        private void Button_continue_Click(object sender, EventArgs e)
        {
            Activity1 activity = (Activity1)Microsoft.Xna.Framework.Game.Activity;
            // The event name is cont, or cont_hl when highlighting is on.
            string varname = "cont";
            if (Commons.highlightmoves)
            {
                varname = varname + "_hl";
            }
            activity.SendEvent(varname);

            int screenheight = Commons.ScreenSize.Height;
            // The board is a 480x480 square, centred horizontally and 50 px above the vertical
            // centre. On a 720x1280 screen it sits at (120, 350).
            NewAIBoard board = new NewAIBoard(
                new Rectangle((Commons.ScreenSize.Width - 480) / 2, (screenheight - 480) / 2 - 50, 480, 480),
                true, ContentData.difficulty);
            // загрузка
            MemoryStream memorySave = FileSystemUtils.load("newpve.sav");
            // The board is built first with the current difficulty, and the saved state is then
            // loaded into it before it is handed on, so the undo history starts from that state.
            board.load(memorySave);
            // The save is deleted right after loading, so a given newpve.sav can be resumed from
            // only once.
            FormGameNewAI.FormGameNewAI.brd = board;
            // и удаляем 
            FileSystemUtils.DeleteFile("newpve.sav");
            ScreenManager.ActivateScreenByName("FormGameNewAI");
        }

        private void Button_16x16_Click(object sender, EventArgs e)
        {
            Activity1 activity = (Activity1)Microsoft.Xna.Framework.Game.Activity;
            // The name carries layout, difficulty and highlighting; for example, difficulty 2 with
            // highlighting gives NG16_2_hl.
            string varname = "NG16_" + ContentData.difficulty.ToString();
            if(Commons.highlightmoves)
            {
                varname = varname + "_hl";
            }
            activity.SendEvent(varname);

            int screenheight = Commons.ScreenSize.Height;
            // Same rectangle as the other start buttons; false is passed here where
            // Button_9x9_Click passes true.
            FormGameNewAI.FormGameNewAI.brd = new NewAIBoard(
                new Rectangle((Commons.ScreenSize.Width - 480) / 2, (screenheight - 480) / 2 - 50, 480, 480),
                false, ContentData.difficulty);
            ScreenManager.ActivateScreenByName("FormGameNewAI");
        }

        private void Button_9x9_Click(object sender, EventArgs e)
        {
            Activity1 activity = (Activity1)Microsoft.Xna.Framework.Game.Activity;
            string varname = "NG9_" + ContentData.difficulty.ToString();
            if (Commons.highlightmoves)
            {
                varname = varname + "_hl";
            }
            activity.SendEvent(varname);

            int screenheight = Commons.ScreenSize.Height;
            // true here, against false in Button_16x16_Click; the difficulty comes from the
            // current ContentData value.
            FormGameNewAI.FormGameNewAI.brd = new NewAIBoard(
                new Rectangle((Commons.ScreenSize.Width - 480) / 2, (screenheight - 480) / 2 - 50, 480, 480),
                true, ContentData.difficulty);
            ScreenManager.ActivateScreenByName("FormGameNewAI");
        }


        private void button_return_Click(object sender, EventArgs e)
        {

            ScreenManager.ActivateScreenByName("MainScreen");
        }

        public override void Update(GameTime gameTime)
        {
            // Forwards the frame to the GUI before the base screen update.
            gm.Update(gameTime);
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            Commons.SpriteBatch.Begin();

            // The background is stretched to the full screen rectangle, and the GUI is then drawn
            // over it inside the same sprite batch.
            Commons.SpriteBatch.Draw(ContentData.ms_bg, Commons.ScreenSize, Microsoft.Xna.Framework.Color.White);

            gm.Draw(gameTime, Commons.SpriteBatch);

            Commons.SpriteBatch.End();

            base.Draw(gameTime);


        }

    }
}
