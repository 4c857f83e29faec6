/*
 * Checks that startup shows loading before the main menu and applies the saved Russian language,
 * difficulty 3 and wood skin.
 */
using halmavs2015;
using PhantomEngine2D.ScreenManager;
using Xunit;

namespace Halma.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsLoadingThenMainMenuWithTheSavedSettings()
        {
            // Runs on the game's own thread, which owns the window and GL context used by Draw.
            TestGame.Run(() =>
            {
                Assert.True(TestGame.LoadingShownFirst);
                Assert.Equal("MainScreen", ScreenManager.ActiveScreen.Name);
                Assert.Equal(1, Commons.lang);
                Assert.Equal("сложность", Commons.difficultytext);
                Assert.Equal(3, ContentData.difficulty);
                Assert.Same(WoodSkinData.ms_bg, ContentData.ms_bg);
                TestGame.Draw();
            });
        }
    }
}
