using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartOpensTheLoginScreenOfTheChannel()
        {
            using (var game = new GameSession("wds"))
            {
                game.Run("wait 2");
                string screen = game.Run("show");
                Assert.Contains("panelYoLogin", screen);
                Assert.DoesNotContain("Exception:", game.Log);
            }
        }
    }
}
