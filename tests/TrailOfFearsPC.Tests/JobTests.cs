/*
 * Starts each main screen through Game1's start methods, lets 30 frames pass and checks the
 * reported state. It then returns to the menu with inFight cleared.
 */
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
            Run(() => { Items.inFight = false; Instance.MenuStart(); });
        }
    }
}
