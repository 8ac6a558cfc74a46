/*
 * Drives the splash screens, start screen, main menu and its popups with simulated pad input.
 * Assertions rest on private fields read by reflection and on the text and sprite lines the
 * program prints. Choose restarts the main menu before each pick, so entry numbers count from the
 * top. Selected reads the menu's highlighted index.
 */
using System.Linq;
using FlatRedBall;
using FlatRedBall.Math;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Quarantine.Screens;
using Quarantine.Screens.Menus;
using Xunit;
using static Quarantine.Tests.Harness;
using Button = FlatRedBall.Input.Xbox360GamePad.Button;

namespace Quarantine.Tests
{
    public class MenuTests
    {
        private static int Selected(Screen menu)
        {
            return Get<int>(menu, "selectedEntry");
        }

        [Fact]
        public void SplashesLeadToTheStartScreenAndAPushCutsEachShort()
        {
            Run(() =>
            {
                StartAt("Quarantine.Screens.SplashScreens.CE_SplashScreen");
                // Seconds(5.5) steps 330 frames, and the first splash must still be up. Within one
                // more second it must have given way to the second.
                Seconds(5.5);
                Assert.Equal("CE_SplashScreen", Current.GetType().Name);
                Seconds(1);
                Assert.Equal("FrbSplashScreen", Current.GetType().Name);
                PushFadesOutAtOnce();
                Assert.IsType<StartScreen>(Current);

                StartAt("Quarantine.Screens.SplashScreens.CE_SplashScreen");
                // Half a second in, a push must already skip the first splash.
                Seconds(0.5);
                PushFadesOutAtOnce();
                Assert.Equal("FrbSplashScreen", Current.GetType().Name);
            });
        }

        /// <summary>
        /// Records the splash's alpha, then presses Start, which takes two frames. After 18 more
        /// frames the alpha must have dropped. The last 0.9 s lets the fade run on, after which
        /// callers expect the next screen.
        /// </summary>
        private static void PushFadesOutAtOnce()
        {
            float alpha = Get<Sprite>(Current, "mSplash").Alpha;
            Press(Button.Start);
            Seconds(0.3);
            Assert.True(Get<Sprite>(Current, "mSplash").Alpha < alpha);
            Seconds(0.9);
        }

        [Fact]
        public void StartOnAPadMakesItThePlayersAndOpensTheMainMenu()
        {
            Run(() =>
            {
                StartAt("Quarantine.Screens.StartScreen");
                // A is not a start button here: the screen must stay put.
                Press(Button.A);
                Assert.IsType<StartScreen>(Current);
                // Start on the second pad picks that pad, so index 1 and PlayerIndex.Two must both
                // be stored.
                Press(Button.Start, FlatRedBall.Input.InputManager.Xbox360GamePads[1]);
                Assert.Equal(1, StaticVariables.playerIndex);
                Assert.Equal(PlayerIndex.Two, StaticVariables.pIndex);
                Assert.Equal(MainMenu, Current.GetType().FullName);
            });
        }

        [Fact]
        public void MainMenuListsItsEntriesAndTheHighlightWrapsAround()
        {
            Run(() =>
            {
                StartAt(MainMenu);
                var entries = Get<PositionedObjectList<MenuEntry>>(Current, "mMenuEntries");
                Assert.Equal(new[] { "Start Game", "How To Play", "High Scores", "Credits", "Purchase", "Exit" },
                    entries.Select(e => Get<string>(e, "mCaption")));
                // Up from the first of six entries wraps to the last, index 5, and Down from there
                // wraps back to 0.
                Press(Button.DPadUp);
                Assert.Equal(5, Selected(Current));
                Press(Button.DPadDown);
                Assert.Equal(0, Selected(Current));
                // A left stick held down for one frame, then released, moves the highlight the
                // same as DPadDown.
                Pad.SetTestState(new Vector2(0, -1));
                Frames(1);
                Pad.SetTestState(Vector2.Zero);
                Frames(1);
                Assert.Equal(1, Selected(Current));
            });
        }

        [Fact]
        public void HowToPlayPagesWithTheShouldersAndBReturns()
        {
            Run(() =>
            {
                Screen pages = Choose(1);
                Assert.IsType<Instructions>(pages);
                Sprite page = Get<Sprite>(pages, "mBackground");
                Assert.Equal("Content/Instructions/Controller_bg", page.Texture.Name);
                // The first right shoulder shows the second page. Two more reach the page checked
                // next, and the left shoulder goes back one.
                Press(Button.RightShoulder);
                Assert.Equal("Content/Instructions/germ_how_to_play", page.Texture.Name);
                Press(Button.RightShoulder);
                Press(Button.RightShoulder);
                Assert.Equal("Content/Instructions/instructions_how_to_play", page.Texture.Name);
                Press(Button.LeftShoulder);
                Assert.Equal("Content/Instructions/germ_how_to_play", page.Texture.Name);

                Press(Button.B);
                Assert.Empty(Popups(Current));
                // The page shown when B closed the popup is the one reported as removed.
                Assert.Contains("sprite removed: Content/Instructions/germ_how_to_play", Output());
                // The highlight was still on How To Play (1), so Down reaching 2 shows the menu
                // kept its place and took input again.
                Press(Button.DPadDown);
                Assert.Equal(2, Selected(Current));
            });
        }

        [Fact]
        public void CreditsShowAndBReturns()
        {
            Run(() =>
            {
                Assert.IsType<CreditsScreen>(Choose(3));
                Assert.Contains("text added: Sam Porter", Output());
                Press(Button.B);
                Assert.Empty(Popups(Current));
                Assert.Contains("text removed: Sam Porter", Output());
                Assert.True(StaticVariables.haveControl);
            });
        }

        [Fact]
        public void PurchaseInTrialAsksForSignInAndTheMenuStaysUsable()
        {
            Run(() =>
            {
                // In trial, Purchase opens no popup; the sign-in request goes through the guide
                // instead.
                Assert.Null(Choose(4));
                Assert.Contains("guide: sign-in asked for", Output());
                Press(Button.DPadDown);
                Assert.Equal(5, Selected(Current));
            });
        }

        [Fact]
        public void OtherTitlesOnlyWhenPaidAndBReturns()
        {
            Run(() => Paid(() =>
            {
                StartAt(MainMenu);
                // Once paid, the Purchase entry's caption changes, and the same entry opens a
                // different popup.
                Assert.Contains("text changed: Other Titles", Output());
                Assert.IsType<OtherTitles>(Choose(4));
                Assert.Contains("sprite added: Content/cyberlanderboxart", Output());
                Press(Button.B);
                Assert.Empty(Popups(Current));
                Assert.Contains("sprite removed: Content/cyberlanderboxart", Output());
            }));
        }

        [Fact]
        public void ExitEndsTheGame()
        {
            Run(() =>
            {
                Choose(5);
                Assert.True(Get<bool>(Harness.Game, "_shouldExit"));
                // The flag is cleared because every test shares this one game instance.
                Set(Harness.Game, "_shouldExit", false);
            });
        }

        [Fact]
        public void StartGameOffersOnlyStandardInTrialAndLeadsThroughTheLoadingScreen()
        {
            Run(() =>
            {
                var popup = Assert.IsType<DifficultyPopUp>(Choose(0));
                var entries = Get<PositionedObjectList<MenuEntry>>(popup, "mMenuEntries");
                // Of the three difficulty entries, only the first is enabled in trial.
                Assert.Equal(new[] { true, false, false }, entries.Select(e => e.IsEnabled));
                Press(Button.DPadDown);
                Assert.Contains("text shown: Not available\\nin\\ntrial mode", Output());
                // A on a disabled entry keeps the same popup open and starts no game.
                Press(Button.A);
                Assert.Same(popup, Popups(Current).Single());
                Assert.False(StaticVariables.startGame);

                Press(Button.B);
                Assert.Empty(Popups(Current));
                Assert.True(StaticVariables.haveControl);
                Frames(1);
                // The first A chooses Start Game again and the second chooses the first
                // difficulty, which the asserts check as 1, along with level 1.
                Press(Button.A);
                Press(Button.A);
                Assert.Equal(1, StaticVariables.Difficulty);
                Assert.Equal(1, StaticVariables.levelNumber);
                Frames(1);
                Assert.IsType<LoadingScreen>(Current);

                // An early A must not skip the loading screen. The prompt must not appear within
                // the two frames of the press plus 108 more, but must appear within 18 after that.
                Press(Button.A);
                Seconds(1.8);
                Assert.DoesNotContain("Press 'A' to Start", Output());
                Assert.IsType<LoadingScreen>(Current);
                Seconds(0.3);
                Assert.Contains("text changed: Press 'A' to Start", Output());
                Press(Button.A);
                Assert.IsType<GameScreen>(Current);
            });
        }
    }
}
