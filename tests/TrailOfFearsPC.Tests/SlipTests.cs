/*
 * Tests of single game behaviours. Most of them run inside one Run, so trail, event, fight and
 * hunt methods are called directly on the game thread with no frame passing between steps.
 * Outcomes that are rolled at random, such as a lost fight or the minefield, are retried up to 200
 * times until each expected outcome has appeared, and its effects are asserted whenever it does.
 * Private fields are read and set through GameHost's reflection helpers. Each test puts back the
 * party, flags or screen it changed before returning to the menu.
 */
using System.Text.RegularExpressions;
using Xunit;
using static TrailOfFearsPC.Tests.GameHost;

namespace TrailOfFearsPC.Tests
{
    /// <summary>The slips mended in the trail, its events, the fights and the player's click.</summary>
    public class SlipTests
    {
        [Fact]
        public void TheShopTakesNoKeysForGoodsWithNoSlotAndLetsARestockedSlotBeStolen()
        {
            Run(() =>
            {
                for (int i = 0; i < Items.itemSlot.Length; i++)
                {
                    // Gives every inventory slot a distinct type with a quantity of one, so the
                    // inventory has no free slot.
                    Items.itemSlot[i].TypeUpdate((Item.Type)(i + 1));
                    Items.itemSlot[i].quantity = 1;
                }
                // The last shop slot serves as the goods.
                Item goods = Items.sellSlot[Items.sellSlot.Length - 1];
                goods.TypeUpdate(Item.Type.crate, 10);
                Items.keys = 100;
                goods.Buy();
                // With no free slot, Buy must leave all 100 keys in place.
                Assert.Equal(100, Items.keys);
                // Empties the inventory again for the following steps.
                foreach (Item slot in Items.itemSlot)
                    slot.TypeUpdate(Item.Type.none);

                // A shop slot updated while empty greys its Steal button; new stock makes it usable.
                goods.TypeUpdate(Item.Type.none);
                // alive is set only for the two Updates and cleared afterwards.
                goods.alive = true;
                // A default GameTime is enough here, since only bSteal's state is checked
                // afterwards.
                goods.Update(new Microsoft.Xna.Framework.GameTime());
                goods.TypeUpdate(Item.Type.crate, 10);
                goods.Update(new Microsoft.Xna.Framework.GameTime());
                Assert.True(goods.bSteal.useable);
                goods.alive = false;
            });
        }

        [Fact]
        public void RoachFoodTriplesTheTutorialsPaceOnceHoweverOftenRegulateCloses()
        {
            // The tutorial is started in its own Run, so at least one frame passes before its
            // fields are set.
            Run(() => Instance.TutorialStart());
            Run(() =>
            {
                Tutorial tutorial = Field<Tutorial>("Tutorial");
                // With no weight, an active roach-food timer and a speed of 2, two OptionsMenuEnd
                // calls must still give 2 × 3 = 6, not 18.
                Items.weight = 0;
                Items.roachFoodTimer = 750;
                tutorial.spd = 2;
                tutorial.OptionsMenuEnd();
                tutorial.OptionsMenuEnd();
                Assert.Equal(6, Items.trailSpeed);
                // Clears the timer and the speed so later tests start still.
                Items.roachFoodTimer = 0;
                Items.trailSpeed = 0;
            });
            // The tutorial flag is cleared before returning to the menu.
            Run(() => { Items.tutorial = false; Instance.MenuStart(); });
        }

        [Fact]
        public void TheTruckIsNeitherFoodNorWater()
        {
            Run(() =>
            {
                Item slot = Items.itemSlot[0];
                // After TypeUpdate to truck, neither the food flag nor the water flag may be set.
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
                // Each try restores the whole party and 90 keys, and the loop stops once both a
                // robbery and a death have appeared, or after 200 tries.
                for (int i = 0; i < 200 && !(died && robbed); i++)
                {
                    WholeParty();
                    Items.keys = 90;
                    Items.events.LostPrize("Bandit", 0);
                    string text = Private<string>(Items.events, "text");
                    // The keys taken are read from the message; for example, "missing 30 keys"
                    // must leave 60.
                    Match missing = Regex.Match(text, "missing (\\d+) keys");
                    if (missing.Success)
                    {
                        robbed = true;
                        Assert.Equal(90 - int.Parse(missing.Groups[1].Value), Items.keys);
                    }
                    // A death must remove exactly one member.
                    if (Items.partyMembers != Items.character.Length)
                    {
                        died = true;
                        Assert.Equal(Items.character.Length - 1, Items.partyMembers);
                    }
                }
                Assert.True(died && robbed);

                // Alone, the worst outcome is the player's own death.
                bool dead = false;
                for (int i = 0; i < 200 && !dead; i++)
                {
                    WholeParty();
                    // Kills characters 0 to 3, leaving only character 4.
                    for (int c = 0; c < 4; c++)
                        Items.character[c].Death(false);
                    Items.events.LostPrize("Bandit", 0);
                    dead = Private<string>(Items.events, "text").Contains("you can't move and die");
                    if (dead)
                        Assert.Equal((false, 0), (Items.character[4].living, Items.partyMembers));
                }
                Assert.True(dead);
                // Restores the party and ends the event, so the shared event object is idle for
                // later tests.
                WholeParty();
                Items.events.EndEvent();
            });
        }

        [Fact]
        public void ASoloDinnerEatsNoOneAndARepeatedQuizRollsAnotherQuestion()
        {
            Run(() =>
            {
                WholeParty();
                // Leaves character 4 alone before the dinner event.
                for (int c = 0; c < 4; c++)
                    Items.character[c].Death(false);
                // The event is started, on is cleared and its first private button is marked
                // clicked before the handler runs, the same steps the one-button fight test uses
                // to answer an event without frames passing.
                Items.events.StartEvent(EventClass.Choice.Inviting);
                Items.events.on = false;
                Private<Button[]>(Items.events, "button")[0].clicked = true;
                Items.events.Inviting();
                // The player survives, the party count stays 1 and the choice returns to None.
                Assert.Equal((true, 1, EventClass.Choice.None), (Items.character[4].living, Items.partyMembers, Items.events.choice));
                Items.events.EndEvent();
                WholeParty();

                Items.events.askedQuestions.Clear();
                // Marks questions 0 to 9 as asked, so a roll that lands on one of them must pick
                // another.
                for (int q = 0; q < 10; q++)
                    Items.events.askedQuestions.Add(q);
                Items.events.StartEvent(EventClass.Choice.Quiz);
                // Puts the event at the car's X position before Quiz runs.
                Items.events.location.X = Items.car.location.X;
                Items.events.Quiz();
                Assert.True(Items.events.choosing);
                // Ten asked questions must become eleven: Quiz added exactly one new question.
                Assert.Equal(11, Items.events.askedQuestions.Count);
                Items.events.askedQuestions.Clear();
                Items.events.EndEvent();
            });
        }

        [Fact]
        public void ThePlayersAttacksRestartThePlayersSprite()
        {
            Run(() =>
            {
                Fight fight = Field<Fight>("Fight");
                // Both timers are preset to nonzero values, so a reset to 0 shows up and the enemy
                // sprite's 30 can be seen to stay.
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
            // Starts a fight with a fixed base and returns its private enemyMaxHP; it touches game
            // objects, so it is called only inside Run.
            int Health(int distance, bool tutorial)
            {
                Fight fight = Field<Fight>("Fight");
                // With no party counted, the enemy's rolled share of health is zero.
                Items.partyMembers = 0;
                TrailScreen.travelDistance = distance;
                // A fixed base of 20 health and 0 damage keeps the comparison independent of
                // earlier tests.
                TrailScreen.newEnemyHp = 20;
                TrailScreen.newEnemyDmg = 0;
                // The tutorial flag is set only for FightStart and cleared right after, so it does
                // not leak into later fights.
                fight.tutorial = tutorial;
                Instance.FightStart();
                fight.tutorial = false;
                return Private<int>(fight, "enemyMaxHP");
            }
            Run(() =>
            {
                // A trail fight at 400 km must have exactly 10 more health than one at 0 km.
                Assert.Equal(10, Health(400 * 50, false) - Health(0, false));
                // A tutorial fight at 400 km must come out at exactly 15, showing the distance
                // bonus is not added there.
                Assert.Equal(15, Health(400 * 50, true));
                // Restores the party count that the helper set to zero.
                WholeParty();
            });
            // Resets the distance and clears inFight before returning to the menu.
            Run(() => { TrailScreen.travelDistance = 0; Items.inFight = false; Instance.MenuStart(); });
        }
    

        [Fact]
        public void OneButtonFightsEndTheirEventSoThePrizeIsGiven()
        {
            Run(() =>
            {
                // Both one-button fight events are answered with the same steps.
                foreach (EventClass.Choice choice in new[] { EventClass.Choice.BanditAmbush, EventClass.Choice.BarBandits })
                {
                    Items.events.StartEvent(choice);
                    Items.events.on = false;
                    Private<Button[]>(Items.events, "button")[0].clicked = true;
                    if (choice == EventClass.Choice.BanditAmbush)
                        Items.events.BanditAmbush();
                    else
                        Items.events.BarBandits();
                    // Answering must set fightStart and clear the choice; fightStart is then reset
                    // so the flag does not carry into later tests.
                    Assert.True(Items.events.fightStart);
                    Assert.Equal(EventClass.Choice.None, Items.events.choice);
                    Items.events.fightStart = false;
                }
            });
        }

        [Fact]
        public void TheLastMemberBesideThePlayerTurnsOnThePlayer()
        {
            // The trail is started in its own Run before its screens are used.
            Run(() => Instance.TrailStart());
            Run(() =>
            {
                Tutorial tutorial = Field<Tutorial>("Tutorial");
                // Kills characters 1 to 3, leaving character 0 and character 4.
                for (int c = 1; c < 4; c++)
                    Items.character[c].Death(false);
                string player = Items.character[4].name;

                // A failed snake bite, on the trail and in the tutorial, has the one member left stab the player.
                SetPrivate(TrailScreen, "medicalItems", -100);
                TrailScreen.SnakeBite();
                Assert.Contains("stabbed " + player, Private<string>(TrailScreen, "TextBoxText"));
                TrailScreen.EndPopUp();
                SetPrivate(tutorial, "medicalItems", -100);
                Items.character[0].alive = true;
                tutorial.SnakeBite();
                Assert.Contains("stabbed " + player, Private<string>(tutorial, "TextBoxText"));
                tutorial.EndPopUp();

                // Influenza spreads from that member to the player.
                Items.character[0].influenza = true;
                Items.character[0].influenzaSpread = true;
                // CharacterUpdate must pass the influenza from character 0 on to character 4.
                TrailScreen.CharacterUpdate();
                Assert.True(Items.character[4].influenza);
                TrailScreen.EndPopUp();
            });
            // Restarts the trail before returning to the menu, so later tests meet a fresh trail
            // screen.
            Run(() => { Instance.TrailStart(); Instance.MenuStart(); });
        }

        [Fact]
        public void TheMinefieldSavesHimOrHer()
        {
            Run(() =>
            {
                bool saved = false;
                // Runs all 200 tries, clicking the second button each time and ending the event
                // after each one.
                for (int i = 0; i < 200; i++)
                {
                    WholeParty();
                    Items.events.StartEvent(EventClass.Choice.Mines);
                    Private<Button[]>(Items.events, "button")[1].clicked = true;
                    Items.events.Mines();
                    string text = Private<string>(Items.events, "text");
                    // Captures the last word before the closing full stop; it must be "him" or
                    // "her".
                    Match save = Regex.Match(text, "save (\\w+)\\.$");
                    if (save.Success)
                    {
                        saved = true;
                        Assert.Contains(save.Groups[1].Value, new[] { "him", "her" });
                    }
                    Items.events.EndEvent();
                }
                Assert.True(saved);
                WholeParty();
            });
        }

        [Fact]
        public void TheEventCountdownAdvancesOnceAMovingFrame()
        {
            Run(() => Instance.TrailStart());
            // Three frames pass after the trail starts before the pace is set.
            Frames(3);
            int from = Run(() =>
            {
                // Pace, speed, trail speed and the countdown are set in the same frame in which
                // the starting distance is read.
                TrailScreen.pace = "Steady";
                TrailScreen.spd = 2;
                Items.trailSpeed = 2;
                Items.eventIntervalTimer = 0;
                return TrailScreen.travelDistance;
            });
            Frames(10);
            // Each moving frame drives 2 and counts 1, however many frames the game ran meanwhile.
            (int timer, int distance) = Run(() => (Items.eventIntervalTimer, TrailScreen.travelDistance));
            Assert.True(timer >= 10);
            // For example, 26 more distance must come with a timer of 13.
            Assert.Equal((distance - from) / 2, timer);
            Run(() => Instance.MenuStart());
        }

        [Fact]
        public void TheCultLeadersCaveIsPlacedAtKilometre200AndMetThere()
        {
            Run(() => Instance.TrailStart());
            Run(() =>
            {
                // 200 km in game units, using the converter read through reflection.
                TrailScreen.travelDistance = 200 * Private<int>(TrailScreen, "travelDistanceConverter");
                TrailScreen.TravelingEncounters();
                // Placing the encounter must open no pop-up yet and put the road object at X -500.
                Assert.False(TrailScreen.popUp);
                Assert.Equal(-500, Items.roadObj.location.X);
                // With the road object moved to X 1000, EncounterUpdate must open the pop-up
                // showing the cave picture, with enterCave still None.
                Items.roadObj.location.X = 1000;
                TrailScreen.EncounterUpdate();
                Assert.True(TrailScreen.popUp);
                Assert.Same(Private<object>(TrailScreen, "cave"), Items.pictureBlock.texture);
                Assert.Equal("None", Private<object>(TrailScreen, "enterCave").ToString());
                TrailScreen.EndPopUp();
            });
            Run(() => Instance.MenuStart());
        }

        [Fact]
        public void ARoadsideMerchantOpensItsOwnStock()
        {
            Run(() => Instance.TrailStart());
            Run(() =>
            {
                // The trail starts at SaltLakeCity; once the roadside store opens, city must read
                // None, so the store does not stock from the city.
                Assert.Equal("SaltLakeCity", Private<object>(TrailScreen, "city").ToString());
                Items.events.openStore = true;
                TrailScreen.EventUpdate();
                Assert.True(Private<bool>(TrailScreen, "trading"));
                Assert.Equal("None", Private<object>(TrailScreen, "city").ToString());
                // BuyScreenEnd closes the trading screen again.
                TrailScreen.BuyScreenEnd();
            });
            Run(() => Instance.MenuStart());
        }

        [Fact]
        public void GoingUndergroundSwitchesTheStillBackgroundToo()
        {
            Run(() => Instance.TrailStart());
            Run(() =>
            {
                // With elevator 1 and the car at Y 335, ElevatorUpdate must move both the walking
                // and the still backgrounds to frame row 360.
                TrailScreen.elevator = 1;
                Items.car.location.Y = 335;
                TrailScreen.ElevatorUpdate();
                Assert.Equal(360, Items.walkBG[0].frameRow);
                Assert.Equal(360, Items.staticWalkBG.frameRow);
            });
            // Restarts the trail before returning to the menu, so later tests meet a fresh trail
            // screen.
            Run(() => { Instance.TrailStart(); Instance.MenuStart(); });
        }

        [Fact]
        public void AKnockedOutMemberDoesNotAttack()
        {
            Run(() => Instance.TrailStart());
            Run(() =>
            {
                WholeParty();
                Instance.FightStart();
                Fight fight = Field<Fight>("Fight");
                Items.character[1].unconcious = true;
                // The enemy's health is set high enough that the attacks below cannot end the
                // fight, and initialText is cleared before Attack.
                SetPrivate(fight, "enemyHP", 10000);
                SetPrivate(fight, "initialText", false);
                fight.Attack();
                // With character 1 knocked out, Attack names character 0 first, and after
                // textTimer reaches 150, TextChange moves on to character 2.
                Assert.StartsWith(Items.character[0].name + " ", Private<string>(fight, "text"));
                SetPrivate(fight, "textTimer", 150);
                fight.TextChange();
                Assert.StartsWith(Items.character[2].name + " ", Private<string>(fight, "text"));
                // With the last two knocked out too, the turn passes to the enemy.
                Items.character[3].unconcious = true;
                Items.character[4].unconcious = true;
                SetPrivate(fight, "textTimer", 150);
                fight.TextChange();
                Assert.True(Private<bool>(fight, "enemyAttack"));
                WholeParty();
            });
            // Clears inFight before returning to the menu.
            Run(() => { Items.inFight = false; Instance.MenuStart(); });
        }

        [Fact]
        public void TheHuntsRerollTurnsAnimalsBothWays()
        {
            Run(() => Instance.HuntStart());
            Hunt hunt = Field<Hunt>("Hunt");
            bool right = false;
            // Up to 100 frames; in each one, seen is true if any animal's reroll counter is 0
            // while its speed is positive, and every counter is then set to 249 before the next
            // frame.
            for (int frame = 0; frame < 100 && !right; frame++)
                right = Run(() =>
                {
                    int[] reroll = Private<int[]>(hunt, "animalSpeedReroll");
                    float[] speed = Private<float[]>(hunt, "animalSpeed");
                    bool seen = false;
                    for (int i = 0; i < reroll.Length; i++)
                    {
                        seen |= reroll[i] == 0 && speed[i] > 0;
                        reroll[i] = 249;
                    }
                    return seen;
                });
            Assert.True(right);
            Run(() => Instance.MenuStart());
        }
    }
}
