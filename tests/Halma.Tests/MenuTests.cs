/*
 * Drives the menus end to end through the screen manager, pressing the active screen's elements by
 * index and checking screen names, save files and textures. It covers the main menu's navigation
 * and language switch, and skin changes in the settings with the return to the screen they were
 * opened from. It also covers the win screen's ad, particles and image, and where Game1's back
 * button leads.
 */
using Halma.screens.FormGameNewAI;
using halmavs2015;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhantomEngine2D.GUI;
using SymeVik.GameLogic;
using Xunit;
using CALVOBEX.Monogame.ParticleSystem;
using static Halma.Tests.TestGame;
using SM = PhantomEngine2D.ScreenManager.ScreenManager;

namespace Halma.Tests
{
    /// <summary>
    /// The main menu, the settings, the win screen and the back button, driven as Game1 joins
    /// them.
    /// </summary>
    public class MenuTests
    {
        [Fact]
        public void MainMenuLeadsToDifficultyAndSettingsAndSwitchesLanguage()
        {
            Run(() =>
            {
                SM.ActivateScreenByName("MainScreen");
                Press(0);
                Assert.Equal("FormDifficultyNewPvE", SM.ActiveScreen.Name);
                SM.ActivateScreenByName("MainScreen");
                Press(1);
                Assert.Equal("FormSettings", SM.ActiveScreen.Name);

                // The first press yields 0, which the toggle gives only from 1, so each run starts
                // with Commons.lang at 1; the second press brings it back to 1.
                foreach (short lang in new short[] { 0, 1 })
                {
                    SM.ActivateScreenByName("MainScreen");
                    Press(2);
                    Assert.Equal(lang, Commons.lang);
                    Assert.Equal(lang, Read("lang.sav", r => r.ReadInt16()));
                    // Button 0 opens the difficulty screen, whose label and checkbox texture
                    // follow the language just chosen.
                    Press(0);
                    Assert.Equal(lang == 1 ? "сложность" : "difficulty", Elements<TextBlock>()[0].Text);
                    Texture2D box = Elements<CheckBox>()[0].UncheckedDrawable.Texture;
                    Assert.Same(lang == 1 ? ContentData.cbhlightrus : ContentData.cbhlight, box);
                }
            });
        }

        [Fact]
        public void SettingsSwitchSkinAndGoBackWhereTheyCameFrom()
        {
            Run(() =>
            {
                SM.ActivateScreenByName("MainScreen");
                Press(1);
                // Button 0 of the settings picks the skin saved as 0. The new textures are checked
                // only after Pump and one Update.
                Press(0);
                Assert.Equal(0, Read("skin.sav", r => r.ReadInt32()));
                Pump();
                Update();
                Assert.Same(BWSkinData.stng_bg, ContentData.stng_bg);
                Assert.Same(BWSkinData.stng_button_BlackWhite, Elements<ContentButton>()[0].NormalDrawable.Texture);
                Draw();
                // Button 3 goes back to the main menu, which the settings were opened from.
                Press(3);
                Assert.Equal("MainScreen", SM.ActiveScreen.Name);
                Assert.Same(BWSkinData.ms_bg, ContentData.ms_bg);

                // From a game, the board comes back in the new skin with its position.
                SM.ActivateScreenByName("FormDifficultyNewPvE");
                Press(0);
                // Hints are turned off so the test can check that the setting survives the trip
                // through the settings.
                FormGameNewAI.brd.HighLightPossibleMoves = false;
                GameTests.Round(new Point(2, 5), new Point(3, 5));
                byte[] position = FormGameNewAI.brd._save().ToArray();
                Press(1);
                // Button 1 opens the settings from the game, and button 2 picks the skin saved as
                // 2.
                Press(2);
                Assert.Equal(2, Read("skin.sav", r => r.ReadInt32()));
                Pump();
                Update();
                Press(3);
                Assert.Equal("FormGameNewAI", SM.ActiveScreen.Name);
                // Back in the game, the position is unchanged while the pieces use the new skin's
                // texture.
                Assert.Equal(position, FormGameNewAI.brd._save().ToArray());
                Assert.Same(WoodSkinData.kl, GameTests.Counters()[0].texture);
                Assert.False(FormGameNewAI.brd.HighLightPossibleMoves);
            });
        }

        [Fact]
        public void WinScreenShowsWinnerParticlesAndTheDueAdThenReturnsToMenu()
        {
            Run(() =>
            {
                var activity = (Activity1)Game.Activity;
                // Loading fills activity.interstitialAd, so the due ad can be shown.
                activity.PreloadInterstitialAd();
                Commons.whowin = WhoWin.black;
                Commons.ShowFSAd = true;
                string output = Output(() => SM.ActivateScreenByName("FormWin"));
                Assert.Contains("interstitial ad shown", output);
                Assert.False(Commons.ShowFSAd);
                // The ad object is kept after it is shown.
                Assert.NotNull(activity.interstitialAd);
                Assert.Same(ContentData.blackwon, Elements<ContentButton>()[0].NormalDrawable.Texture);
                var particles = Get<ParticleSystemManager>(SM.ActiveScreen, "particles");
                Update(5);
                // Five frames leave live particles in the first system.
                Assert.True(particles[0].ParticleSystem.TotalActive > 0);
                Assert.Equal(-1, particles["dot"].KeyToIndex("flame"));
                Assert.Equal(Color.Orange, CE.FromColor(Color.Orange, 1f));
                Draw();

                // ShowFSAd was cleared, so a second activation shows no ad.
                Assert.DoesNotContain("interstitial", Output(() => SM.ActivateScreenByName("FormWin")));
                // Button 1 is the return button under the winner's image.
                Press(1);
                Assert.Equal("MainScreen", SM.ActiveScreen.Name);
                Commons.whowin = WhoWin.white;
                SM.ActivateScreenByName("FormWin");
                Assert.Same(ContentData.whitewon, Elements<ContentButton>()[0].NormalDrawable.Texture);
            });
        }

        [Theory]
        [InlineData("FormGameNewAI", null, "MainScreen")]
        [InlineData("FormWin", null, "MainScreen")]
        [InlineData("FormDifficultyNewPvE", null, "MainScreen")]
        [InlineData("FormSettings", "MainScreen", "MainScreen")]
        [InlineData("FormSettings", "FormGameNewAI", "FormGameNewAI")]
        public void BackButtonGoesBack(string screen, string from, string expected)
        {
            Run(() =>
            {
                if (from != null) SM.ActivateScreenByName(from);
                SM.ActivateScreenByName(screen);
                // BackButtonExit returns false on these screens and changes the active screen as
                // the expected column shows; the settings screen goes back to whichever screen was
                // active before it.
                Assert.False(TestGame.Game1.BackButtonExit());
                Assert.Equal(expected, SM.ActiveScreen.Name);
            });
        }

        [Fact]
        public void BackButtonOnMainMenuExits()
        {
            Run(() =>
            {
                SM.ActivateScreenByName("MainScreen");
                // On the main menu it returns true.
                Assert.True(TestGame.Game1.BackButtonExit());
            });
        }
    }
}
