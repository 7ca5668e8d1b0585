/*
 * Round-trips a run through SaveData and LoadData, and through the options screen's save followed
 * by Continue from the menu. SetRun writes a recognisable set of values into the shared game
 * state, and AssertRun checks the same set after a load. Both touch game objects directly, so they
 * are called only inside Run. A last test checks how Discard shrinks a stack and closes a gap.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Xunit;
using static TrailOfFearsPC.Tests.GameHost;

namespace TrailOfFearsPC.Tests
{
    public class SaveTests
    {
        /// <summary>
        /// Empties every slot before filling slot 0, and gives every character the same mood, life
        /// and weapon. Four counters and the resolution derive from skill; for example, skill 4
        /// gives medical 4, mechanical 5, day 6, weightIncrease 7 and a rectangle of (4, 5, 1104,
        /// 604).
        /// </summary>
        static void SetRun(int distance, Item.Type first, int quantity, string profession, int keys, int mood, bool living, Item.Type weapon, int skill)
        {
            TrailScreen.travelDistance = distance;
            foreach (Item item in Items.itemSlot)
                item.TypeUpdate(Item.Type.none);
            Items.itemSlot[0].TypeUpdate(first);
            Items.itemSlot[0].quantity = quantity;
            Items.profession = profession;
            Items.keys = keys;
            foreach (Character c in Items.character)
            {
                c.mood = mood;
                c.living = living;
                c.Equip(weapon);
            }
            Items.medical = skill;
            Items.mechanical = skill + 1;
            Items.day = skill + 2;
            Items.weightIncrease = skill + 3;
            Items.screenResolution = new Rectangle(skill, skill + 1, 1100 + skill, 600 + skill);
        }

        static void AssertRun(int distance, Item.Type first, int quantity, string profession, int keys, int mood, bool living, Item.Type weapon, int skill)
        {
            Assert.Equal(distance, TrailScreen.travelDistance);
            Assert.Equal(first, Items.itemSlot[0].type);
            Assert.Equal(quantity, Items.itemSlot[0].quantity);
            // Slot 1 must be empty, so no item may be left over from the values the load replaced.
            Assert.Equal(Item.Type.none, Items.itemSlot[1].type);
            Assert.Equal(profession, Items.profession);
            Assert.Equal(keys, Items.keys);
            foreach (Character c in Items.character)
            {
                Assert.Equal(mood, c.mood);
                Assert.Equal(living, c.living);
                Assert.Equal(weapon, c.weapon.type);
            }
            Assert.Equal(skill, Items.medical);
            Assert.Equal(skill + 1, Items.mechanical);
            Assert.Equal(skill + 2, Items.day);
            Assert.Equal(skill + 3, Items.weightIncrease);
            Assert.Equal(new Rectangle(skill, skill + 1, 1100 + skill, 600 + skill), Items.screenResolution);
        }

        [Fact]
        public void SaveDataWritesTheFileAndLoadDataReadsItBack()
        {
            Run(() =>
            {
                Instance.MenuStart();
                SetRun(60000, Item.Type.water, 7, "Doctor", 321, 3, false, Item.Type.sword, 4);
                // Saving in the same Run as SetRun means no frame can change the values in
                // between.
                Instance.SaveData();
            });
            SaveDone();
            Assert.True(File.Exists(SaveFile));

            Run(() =>
            {
                // Different values are written over the state, so AssertRun can only pass if
                // LoadData restored the saved file.
                SetRun(0, Item.Type.beans, 1, "Thief", 1, 0, true, Item.Type.none, 0);
                Instance.LoadData();
                AssertRun(60000, Item.Type.water, 7, "Doctor", 321, 3, false, Item.Type.sword, 4);
            });
        }

        [Fact]
        public void ContinueRestoresTheRunSavedFromTheOptions()
        {
            Run(() => { Instance.TrailStart(); Items.cityBG.location.X = 3000; });
            Press(Pad.LB);
            Click(Items.wButton[2]);
            Until(() => State == "Options");
            // The run, underground at 980 km, is set while the options screen holds the trail still.
            Run(() => SetRun(980 * 50, Item.Type.roach, 7, "cook", 321, 180, true, Item.Type.sword, 4));
            // optionButton[3] saves and returns to the menu.
            Click(Items.optionButton[3]);
            Until(() => State == "Menu");
            SaveDone();

            // Different values, with the run at 100 km, so Continue can only pass by loading the
            // file.
            Run(() => SetRun(100 * 50, Item.Type.beans, 1, "thief", 1, 250, true, Item.Type.none, 0));
            Click(Items.menuButton[0]);
            Click(Items.playTypeButton[1]);
            Until(() => State == "Trail");
            Run(() =>
            {
                // Loading a run gives your own character back a full mood.
                Assert.Equal(255, Items.character[4].mood);
                // Puts the mood back to 180, so AssertRun's check, which is the same for every
                // character, holds.
                Items.character[4].mood = 180;
                AssertRun(980 * 50, Item.Type.roach, 7, "cook", 321, 180, true, Item.Type.sword, 4);
                // The song and the still background follow the cave rows that the load sets.
                Assert.Equal(("cave4", 360), (Sounds.songChangeSong, Items.staticWalkBG.frameRow));
            });
            // The saved run was moving; the loaded one stays stopped when Regulate closes.
            Click(Items.wButton[1]);
            Click(Items.oButton[10]);
            // After Regulate closes, the pace must read Stopped with a trail speed of 0.
            Assert.Equal(("Stopped", 0), Run(() => (TrailScreen.pace, Items.trailSpeed)));
            Run(() => Instance.MenuStart());
        }

        [Fact]
        public void LoadDataWithoutAFileLeavesTheValues()
        {
            // Removing the file leaves LoadData nothing to read.
            Run(() => { if (File.Exists(SaveFile)) File.Delete(SaveFile); });
            Run(() =>
            {
                Instance.MenuStart();
                SetRun(2500, Item.Type.beans, 9, "Thief", 12, 1, true, Item.Type.none, 2);
                Instance.LoadData();
                AssertRun(2500, Item.Type.beans, 9, "Thief", 12, 1, true, Item.Type.none, 2);
            });
        }

        [Fact]
        public void DiscardShrinksAStackAndAnEmptiedSlotClosesTheGap()
        {
            Run(() =>
            {
                foreach (Item item in Items.itemSlot)
                    item.TypeUpdate(Item.Type.none);
                Items.itemSlot[0].TypeUpdate(Item.Type.water);
                Items.itemSlot[0].quantity = 3;
                Items.itemSlot[1].TypeUpdate(Item.Type.beans);
                Items.itemSlot[1].quantity = 1;
                Items.itemSlot[2].TypeUpdate(Item.Type.wheel);
                Items.itemSlot[2].quantity = 2;

                // Discarding from a stack of 3 leaves 2, and the slot keeps its type.
                Items.itemSlot[0].Discard();
                Assert.Equal(2, Items.itemSlot[0].quantity);

                // Discarding the single beans empties slot 1; the wheel moves up into it, and slot
                // 2 and the last slot end up empty.
                Items.itemSlot[1].Discard();
                Assert.Equal(Item.Type.wheel, Items.itemSlot[1].type);
                Assert.Equal(2, Items.itemSlot[1].quantity);
                Assert.Equal(Item.Type.none, Items.itemSlot[2].type);
                Assert.Equal(Item.Type.none, Items.itemSlot[Items.itemSlot.Length - 1].type);
            });
        }
    }
}
