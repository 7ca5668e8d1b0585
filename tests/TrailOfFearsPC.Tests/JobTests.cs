using Microsoft.Xna.Framework;
using Xunit;
using static TrailOfFearsPC.Tests.GameHost;

namespace TrailOfFearsPC.Tests
{
    public class JobTests
    {
        [Fact]
        public void EachScreenOpensWithItsContent()
        {
            Run(() => Instance.TrailStart()); Frames(30); Assert.Equal("Trail", GameState);
            Run(() => Instance.FightStart()); Frames(30); Assert.Equal("Fight", GameState);
            Run(() => Instance.HuntStart()); Frames(30); Assert.Equal("Hunt", GameState);
            Run(() => Instance.GetAwayStart()); Frames(30); Assert.Equal("GetAway", GameState);
            Run(() => Instance.OptionsStart()); Frames(30); Assert.Equal("Options", GameState);
            Run(() => Instance.MenuStart());
        }

        [Fact]
        public void AHeldAKeepsClickingOnTheOptionsScreen()
        {
            Run(() => Instance.OptionsStart());
            Run(() => Items.player.cursor = new Vector2(20, 20));
            Hold(Pad.A, true);
            Frames(3);
            for (int i = 0; i < 3; i++)
                Assert.True(Run(() => Items.player.click));
            Hold(Pad.A, false);
            Frames(2);
            Assert.False(Run(() => Items.player.click));
            Run(() => Instance.MenuStart());
        }
    }
}
