/*
 * Plays the game through the pad and mouse to check travel, rations, illness, events, cities, the
 * inventory, the map and the elevator. Every read or write of game state goes through Run, which
 * returns the delegate's value, while Press, Click, Frames and Until move the game on between
 * those reads. Each test begins with NewRun and most end with Instance.MenuStart, so the next test
 * always finds the game back at the menu. The elevator test turns trial mode off and restores it
 * in a finally block, so a failed drive does not leave it changed.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;
using static TrailOfFearsPC.Tests.GameHost;

namespace TrailOfFearsPC.Tests
{
    /// <summary>Travel, events, cities, the inventory, the map and the elevator, played with the pad.</summary>
    public class TrailTests
    {
        /// <summary>A new run with the party setup's supplies: roaches, food, water and keys.</summary>
        static void NewRun()
        {
            // All supplies are written to the CharacterSelect field before TrailStart is called;
            // the 1000 keys give the store and map tests a known balance, so the map test can
            // expect exactly 1005.
            Run(() =>
            {
                CharacterSelect setup = Field<CharacterSelect>("CharacterSelect");
                setup.roach = 4;
                setup.food = 50;
                setup.water = 50;
                setup.keys = 1000;
                Instance.TrailStart();
                WholeParty();
                Items.cityBG.location.X = 3000;
            });
        }

        /// <summary>
        /// Drives on until the car has arrived, answering pop-ups and events with their first
        /// button and stepping the pace up with LB whenever the car stands outside the elevator.
        /// </summary>
        static void DriveUntil(Func<bool> arrived)
        {
            // Each round takes one action and then checks arrival again; after 400 rounds the test
            // fails instead of hanging.
            for (int i = 0; i < 400; i++)
            {
                if (Run(arrived))
                    return;
                if (Run(() => TrailScreen.popUp))
                    Click(Items.button[0]);
                else if (Run(() => Items.events.choosing))
                    Click(Private<Button[]>(Items.events, "button")[0]);
                else if (Run(() => Items.trailSpeed == 0 && TrailScreen.elevator % 3 == 0))
                    Press(Pad.LB);
                else
                    Frames(10);
            }
            Assert.Fail("the car did not arrive");
        }

        [Fact]
        public void TheBumpersAndRegulateSetThePaceAndADayEatsTheRations()
        {
            NewRun();
            // Two LB presses go from Stopped to Steady at speed 2, so each press raises the pace
            // one step, and RB then lowers it one step to Crawling.
            Press(Pad.LB);
            Press(Pad.LB);
            Assert.Equal(("Steady", 2), Run(() => (TrailScreen.pace, Items.trailSpeed)));
            int from = Run(() => TrailScreen.travelDistance);
            Frames(20);
            Assert.True(Run(() => TrailScreen.travelDistance) > from);
            Press(Pad.RB);
            Assert.Equal("Crawling", Run(() => TrailScreen.pace));

            Click(Items.wButton[1]);
            Click(Items.oButton[0]);
            // The day below eats at the ration chosen here, whatever an earlier run left set.
            Click(Items.oButton[4]);
            Click(Items.oButton[10]);
            // After these option clicks the pace is Breakneck at speed 4 and the food ration is
            // Adequate.
            Assert.Equal(("Breakneck", 4, "Adequate"), Run(() => (TrailScreen.pace, Items.trailSpeed, TrailScreen.foodRationSize)));

            int beans = Count(Item.Type.beans);
            int day = Run(() => Items.day);
            // Setting the sky just short of 360 degrees makes the next day arrive within a few
            // frames, and Until waits for exactly one day to pass.
            Run(() => Items.walkSky.rotation = 359.9f);
            Until(() => Items.day == day + 1);
            Assert.True(Count(Item.Type.beans) < beans);
            Run(() => Instance.MenuStart());
        }

        [Fact]
        public void ANewGameAfterARunStartsStoppedWithTheFirstRationsAndAHealthyParty()
        {
            NewRun();
            Press(Pad.LB);
            Press(Pad.LB);
            Click(Items.wButton[1]);
            Click(Items.oButton[5]);
            Click(Items.oButton[8]);
            Click(Items.oButton[10]);
            // Illness, a cure flag and a death are left on the party before returning to the menu;
            // the new game must clear every one of them.
            Run(() =>
            {
                Items.character[0].influenza = true;
                Items.character[0].influenzaInterval = 100;
                Items.character[1].dysentery = true;
                Items.character[1].dysenteryCured = true;
                Items.character[3].Death(false);
                Instance.MenuStart();
            });

            Click(Items.menuButton[0]);
            Click(Items.playTypeButton[0]);
            // A click off the buttons skips the slides.
            Click(1200, 700);
            Until(() => State == "CharacterSelect");
            CharacterSelect setup = Field<CharacterSelect>("CharacterSelect");
            // The job and start clicks move the game to Tutorial, and the wButton[3] click after
            // that moves it to Trail.
            Click(Private<Button[]>(setup, "jobBox")[5]);
            Click(Private<Button>(setup, "startButton"));
            Until(() => State == "Tutorial");
            Click(Items.wButton[3]);
            Until(() => State == "Trail");
            Assert.Equal(("Stopped", "Adequate", "Quenching"), Run(() => (TrailScreen.pace, TrailScreen.foodRationSize, TrailScreen.waterRationSize)));
            // Every character, including the one killed in the earlier run, must be back at stat
            // 25 with no illness flags.
            Assert.True(Run(() => Items.character.All(c => !c.influenza && !c.influenzaSpread && !c.dysentery && !c.dysenteryCured && c.stat == 25)));

            Click(Items.wButton[1]);
            Click(Items.oButton[10]);
            Frames(10);
            // The new game must start stopped: after ten frames the speed and distance are still 0
            // and no pop-up has appeared.
            Assert.Equal((0, 0, false), Run(() => (Items.trailSpeed, TrailScreen.travelDistance, TrailScreen.popUp)));
            Run(() => Instance.MenuStart());
        }

        [Fact]
        public void IllnessTakesThePartyAndTheLastDeathLosesTheGame()
        {
            NewRun();
            Run(() =>
            {
                // Only characters 0 to 3 fall ill; character 4 is the player.
                for (int i = 0; i < 4; i++)
                {
                    Items.character[i].dysentery = true;
                    Items.character[i].dysenteryTimer = 200;
                    // Below 100 dysentery is fatal; from 50 up no outbursts lift the mood first.
                    Items.character[i].mood = 60;
                }
            });
            // The loop runs at most ten rounds and keeps going while more than one member is alive
            // or a pop-up is waiting, so each death notice gets answered.
            for (int i = 0; i < 10 && Run(() => Items.partyMembers > 1 || TrailScreen.popUp); i++)
            {
                if (Run(() => TrailScreen.popUp))
                    Click(Items.button[0]);
                else
                    Frames(10);
            }
            // The last one standing is the player, whose mood the last death filled.
            Assert.Equal((1, 255), Run(() => (Items.partyMembers, Items.character[4].mood)));

            // Alone and unhappy, the player falls ill; the illness is fatal at mood 50 or below.
            Run(() => Items.character[4].mood = 0);
            // told holds the text of the last pop-up seen before the state leaves Trail.
            string told = "";
            for (int i = 0; i < 300 && Run(() => State) == "Trail"; i++)
            {
                if (Run(() => TrailScreen.popUp))
                {
                    told = Run(() => Private<string>(TrailScreen, "TextBoxText"));
                    Click(Items.button[0]);
                }
                else
                    Frames(10);
            }
            Assert.StartsWith("You have died of", told);
            // Losing sends the game to the menu with the travel distance reset to 0.
            Assert.Equal(("Menu", 0), Run(() => (State, TrailScreen.travelDistance)));
        }

        [Fact]
        public void AnEventsChoiceGivesItsOutcome()
        {
            NewRun();
            Run(() =>
            {
                Items.events.StartEvent(EventClass.Choice.Mines);
                // The event is placed at the car's x so the car reaches it at once.
                Items.events.location.X = Items.car.location.X;
            });
            Until(() => Items.events.choosing);
            Click(Private<Button[]>(Items.events, "button")[0]);
            // The first click picks the safer option and the second dismisses its outcome text,
            // after which the pace reads Waiting.
            Assert.StartsWith("You take the safer route", Run(() => Private<string>(Items.events, "text")));
            Click(Private<Button[]>(Items.events, "button")[0]);
            Until(() => !Items.events.choosing && TrailScreen.pace == "Waiting");
            Run(() => Instance.MenuStart());
        }

        [Fact]
        public void ACityHasAStoreABarAndScavenging()
        {
            // A run continued at 860 km is placed inside Denver, which starts at 800 km.
            NewRun();
            Run(() =>
            {
                // Distance is kept in units of travelDistanceConverter per km, and TrailLoad
                // rebuilds the trail from that value.
                TrailScreen.travelDistance = 860 * TrailScreen.travelDistanceConverter;
                Instance.TrailLoad();
            });
            Until(() => Private<bool>(TrailScreen, "inCity"));
            // The steal value is raised before the steal button below is tried.
            Run(() => Items.steal = 1000);

            Click(Items.cButton[0]);
            Assert.True(Run(() => TrailScreen.trading));
            // The type is read before buying, so the test can check that the item arrived in the
            // inventory and later sell that same item.
            Item.Type bought = Run(() => Items.sellSlot[0].type);
            Click(Private<Button>(Items.sellSlot[0], "bBuy"));
            Assert.True(Run(() => Items.keys) < 1000);
            Assert.True(Count(bought) > 0);
            Click(Items.sellSlot[1].bSteal);
            Assert.True(Count(Run(() => Items.sellSlot[1].type)) > 0);

            int keys = Run(() => Items.keys);
            // tButton[1] switches to selling; selling the bought item must raise the keys above
            // the count taken just before.
            Click(Items.tButton[1]);
            Item slot = Run(() => Items.itemSlot.First(s => s.type == bought));
            Click(Private<Button>(slot, "bSell"));
            Assert.True(Run(() => Items.keys) > keys);
            Click(Items.iButton[2]);
            Until(() => !TrailScreen.trading && !TrailScreen.itemsMenu);

            Click(Items.cButton[1]);
            Assert.True(Run(() => TrailScreen.inBar));
            Click(Items.barButton[1]);
            Assert.True(Run(() => Items.events.choosing));
            Click(Private<Button[]>(Items.events, "button")[0]);
            Click(Items.barButton[5]);
            Until(() => !TrailScreen.inBar);

            Click(Items.cButton[2]);
            Until(() => State == "Fight");
            // inFight is cleared before returning to the menu so the scavenging fight is not left
            // running.
            Run(() => { Items.inFight = false; Instance.MenuStart(); });
        }

        [Fact]
        public void TheInventoryDiscardsUsesAndEquips()
        {
            NewRun();
            // A sword is added so the equip step has a weapon to hand over.
            Run(() => TrailScreen.AddItem(Item.Type.sword, 1));
            Click(Items.wButton[0]);
            Assert.True(Run(() => TrailScreen.itemsMenu));
            Item beans = Run(() => Items.itemSlot.First(s => s.type == Item.Type.beans));
            int had = Count(Item.Type.beans);
            Click(beans.bDiscard);
            Assert.Equal(had - 1, Count(Item.Type.beans));

            Item sword = Run(() => Items.itemSlot.First(s => s.type == Item.Type.sword));
            Click(sword.bUse);
            // The first equip button is for the fourth character.
            Click(Items.equipButton[0]);
            Assert.Equal(Item.Type.sword, Run(() => Items.character[3].weapon.type));
            // Equipping moves the sword out of the inventory, so its count drops back to 0.
            Assert.Equal(0, Count(Item.Type.sword));

            Click(Items.iButton[2]);
            Until(() => !TrailScreen.itemsMenu);
            Run(() => Instance.MenuStart());
        }

        [Fact]
        public void TheMapMarksTheDistanceAndPaysKeysEvery50Km()
        {
            NewRun();
            Run(() =>
            {
                TrailScreen.AddItem(Item.Type.map, 1);
                TrailScreen.ItemUpdate();
                // The car starts at 120 km with mapUsed 10 units short of 50 km, so little driving
                // is needed before the first payout.
                TrailScreen.travelDistance = 120 * TrailScreen.travelDistanceConverter;
                SetPrivate(TrailScreen, "mapUsed", 50 * TrailScreen.travelDistanceConverter - 10);
            });
            Press(Pad.LB);
            // One payout adds 5 keys to the starting 1000, and the map then reads 6.
            Until(() => Items.keys == 1005);
            Assert.Equal(6, Run(() => Items.map.travelDistance));
            Run(() => Instance.MenuStart());
        }

        [Fact]
        public void TheElevatorTakesTheCarUndergroundAndBackUp()
        {
            // The try/finally restores trial mode even if a drive fails.
            Run(() => Guide.SetTrialMode(false));
            try
            {
                NewRun();
                // The elevator is placed at 900 km and starts down when it reaches x 1010.
                Run(() => TrailScreen.travelDistance = 900 * TrailScreen.travelDistanceConverter + 49);
                Press(Pad.LB);
                // The road object is set to x 1000, just short of the x 1010 where the ride down
                // starts.
                Run(() => Items.roadObj.location.X = 1000);
                DriveUntil(() => Items.underground && TrailScreen.elevator == 3);
                // Underground the static background shows frame row 360.
                Assert.Equal(360, Run(() => Items.staticWalkBG.frameRow));

                // The second leg starts at 1400 km and must bring the car back up, with elevator
                // ending at 6.
                Run(() => TrailScreen.travelDistance = 1400 * TrailScreen.travelDistanceConverter + 49);
                Press(Pad.LB);
                Run(() => Items.roadObj.location.X = 1000);
                DriveUntil(() => !Items.underground && TrailScreen.elevator == 6);
            }
            finally
            {
                Run(() => Guide.SetTrialMode(true));
            }
            Run(() => Instance.MenuStart());
        }
    }
}
