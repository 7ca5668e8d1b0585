using System.Text.RegularExpressions;
using Xunit;
using static TrailOfFearsPC.Tests.GameHost;

namespace TrailOfFearsPC.Tests
{
    /// <summary>The slips mended in the trail, its events, the fights and the player's click.</summary>
    public class SlipTests
    {
        static Trail Trail
        {
            get { return Field<Trail>("Trail"); }
        }

        static void WholeParty()
        {
            foreach (Character c in Items.character)
            {
                c.living = true;
                c.unconcious = false;
            }
            Items.partyMembers = Items.character.Length;
        }

        [Fact]
        public void TheTruckIsNeitherFoodNorWater()
        {
            Run(() =>
            {
                Item slot = Items.itemSlot[0];
                slot.TypeUpdate(Item.Type.truck);
                Assert.False(slot.food);
                Assert.False(slot.water);
            });
        }

        [Fact]
        public void ALostFightTakesOneMemberAndTheKeysItTellsOf()
        {
            Run(() =>
            {
                bool died = false, robbed = false;
                for (int i = 0; i < 200 && !(died && robbed); i++)
                {
                    WholeParty();
                    Items.keys = 90;
                    Items.events.LostPrize("Bandit", 0);
                    string text = Private<string>(Items.events, "text");
                    Match missing = Regex.Match(text, "missing (\\d+) keys");
                    if (missing.Success)
                    {
                        robbed = true;
                        Assert.Equal(90 - int.Parse(missing.Groups[1].Value), Items.keys);
                    }
                    if (Items.partyMembers != Items.character.Length)
                    {
                        died = true;
                        Assert.Equal(Items.character.Length - 1, Items.partyMembers);
                    }
                }
                Assert.True(died && robbed);
                WholeParty();
                Items.events.EndEvent();
            });
        }

        [Fact]
        public void ThePlayersAttacksRestartThePlayersSprite()
        {
            Run(() =>
            {
                Fight fight = Field<Fight>("Fight");
                Items.attackSpritePlayer.timer = 40;
                Items.attackSpriteEnemy.timer = 30;
                fight.PlayerPunch();
                Assert.Equal(0, Items.attackSpritePlayer.timer);
                Items.attackSpritePlayer.timer = 40;
                fight.PlayerSlash();
                Assert.Equal(0, Items.attackSpritePlayer.timer);
                Assert.Equal(30, Items.attackSpriteEnemy.timer);
            });
        }

        [Fact]
        public void TheDistanceBonusGoesToTheTrailsFight()
        {
            int Health(int distance, bool tutorial)
            {
                Fight fight = Field<Fight>("Fight");
                // With no party counted, the enemy's rolled share of health is zero.
                Items.partyMembers = 0;
                Trail.travelDistance = distance;
                Trail.newEnemyHp = 20;
                Trail.newEnemyDmg = 0;
                fight.tutorial = tutorial;
                Instance.FightStart();
                fight.tutorial = false;
                return Private<int>(fight, "enemyMaxHP");
            }
            Run(() =>
            {
                Assert.Equal(10, Health(400 * 50, false) - Health(0, false));
                Assert.Equal(15, Health(400 * 50, true));
                WholeParty();
            });
            Run(() => { Trail.travelDistance = 0; Instance.MenuStart(); });
        }
    }
}
