using FlatRedBall.Input;
using Quarantine.Screens;
using Xunit;
using static Quarantine.Tests.Harness;
using Button = FlatRedBall.Input.Xbox360GamePad.Button;

namespace Quarantine.Tests
{
    public class MenuTests
    {
        [Fact]
        public void SplashesLeadToTheStartScreenAndAPushCutsEachShort()
        {
            Run(() =>
            {
                StartAt("Quarantine.Screens.SplashScreens.CE_SplashScreen");
                Seconds(5.5);
                Assert.Equal("CE_SplashScreen", Current.GetType().Name);
                Seconds(1);
                Assert.Equal("FrbSplashScreen", Current.GetType().Name);
                Press(Button.Start);
                Seconds(1.2);
                Assert.IsType<StartScreen>(Current);
            });
        }
    }
}
