using Microsoft.Xna.Framework;
using Xunit;
using static TrailOfFearsPC.Tests.GameHost;

namespace TrailOfFearsPC.Tests
{
    /// <summary>A trail fight, the hunt and the car chase, played with the pad.</summary>
    public class FightTests
    {
        /// <summary>
        /// Starts a bandit fight from the trail as a one-button event does, holds the cursor on one
        /// of the fight's buttons and presses A until the trail is back. Returns the event text.
        /// </summary>
        static string FightWith(int enemyHP, int enemyDmg, int button)
        {
            Run(() => Instance.TrailStart());
            Run(() =>
            {
                WholeParty();
                Items.events.FightStart("Bandit", 5, 0, 0, false, 1);
            });
            Until(() => State == "Fight");
            Fight fight = Field<Fight>("Fight");
            Run(() =>
            {
                SetPrivate(fight, "enemyHP", enemyHP);
                SetPrivate(fight, "enemyDmg", enemyDmg);
            });
            Vector2 at = Run(() => Items.fightButton[button].location);
            MoveCursor(at.X, at.Y);
            for (int i = 0; i < 100 && GameState != "Trail"; i++)
                Press(Pad.A);
            Assert.Equal("Trail", GameState);
            return Run(() => Private<string>(Items.events, "text"));
        }

        [Fact]
        public void AFightIsWonLostOrFled()
        {
            Assert.StartsWith("You have successfully defeated the Bandit.", FightWith(1, 0, 0));
            Assert.True(Run(() => Items.events.choosing));

            Assert.DoesNotContain("defeated", FightWith(100000, 100000, 0));
            Assert.True(Run(() => Items.events.choosing));

            FightWith(100000, 0, 3);
            Assert.True(Run(() => Field<Fight>("Fight").ran && !Items.events.choosing && Items.events.choice == EventClass.Choice.None));
            Run(() => { WholeParty(); Instance.MenuStart(); });
        }

        [Fact]
        public void AHuntShootsAnimalsForMeatAndBringsItBack()
        {
            Run(() =>
            {
                Instance.TrailStart();
                Items.cityBG.location.X = 3000;
                TrailScreen.AddItem(Item.Type.bullet, 10);
            });
            Click(Items.wButton[3]);
            Until(() => State == "Hunt");
            Hunt hunt = Field<Hunt>("Hunt");

            int worth = Run(() =>
            {
                int i = System.Array.FindIndex(Items.animal, a => a.location.X > 100 && a.location.X < 1180);
                Items.player.cursor = Items.animal[i].location;
                string kind = Private<string[]>(hunt, "animal")[i];
                return kind == "Bear" ? 30 : kind == "Wolf" ? 10 : 2;
            });
            Press(Pad.A, 1);
            Assert.Equal(worth, Run(() => hunt.meat));
            // A kill costs one bullet.
            int bullets = Run(() => hunt.bullets);
            Assert.Equal(9, bullets);

            // A shot near the top kicks the sight up, and the stick must still bring it down to End Hunt.
            Run(() => Items.player.cursor = new Vector2(640, 20));
            Press(Pad.A);
            Assert.Equal((bullets - 1, worth), Run(() => (hunt.bullets, hunt.meat)));
            Click(Items.hButton);
            Until(() => State == "Trail");
            Assert.True(Count(Item.Type.meat) > 0);
            Run(() => Instance.MenuStart());
        }

        /// <summary>Drives to the finish event (past the trial's end) and climbs aboard: the car chase starts.</summary>
        static GetAway AllAboard()
        {
            Run(() =>
            {
                Microsoft.Xna.Framework.GamerServices.Guide.SetTrialMode(false);
                Instance.TrailStart();
                TrailScreen.travelDistance = 3900 * TrailScreen.travelDistanceConverter;
            });
            Until(() => Items.events.choosing);
            Click(Private<Button[]>(Items.events, "button")[0]);
            Until(() => State == "GetAway");
            return Field<GetAway>("GetAway");
        }

        [Fact]
        public void TheCarChaseIsWonByTheLastKillAndLostWithTheCar()
        {
            GetAway chase = AllAboard();
            Run(() => SetPrivate(chase, "enemiesLeft", 1));
            Run(() => Items.enemyCar[0].hp = 0);
            Until(() => State == "Trail" && Items.endCard.alive);

            AllAboard();
            Run(() => Items.GetAwayCar.hp = 0);
            Until(() => State == "Trail" && TrailScreen.popUp);
            Assert.Equal(0, Run(() => Items.partyMembers));
            Click(Items.button[0]);
            Until(() => State == "Menu");
            Assert.False(Run(() => Items.playTypeButton[1].useable));
            Run(() => { WholeParty(); Microsoft.Xna.Framework.GamerServices.Guide.SetTrialMode(true); });
        }
    }
}
