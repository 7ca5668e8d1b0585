/*
 * Covers character setup, the typed-name prompt and the tutorial by clicking the same buttons a
 * player would. CharacterSelect's and Tutorial's private fields are read through GameHost's
 * reflection helpers. Names are supplied by swapping Console.In for a StringReader before a name
 * box is clicked, and the real reader is restored in finally.
 */
using System;
using System.IO;
using Xunit;
using static TrailOfFearsPC.Tests.GameHost;

namespace TrailOfFearsPC.Tests
{
    /// <summary>Party setup, the names typed at the keyboard prompt, and the tutorial.</summary>
    public class PartyTests
    {
        static CharacterSelect Setup
        {
            // Reads Game1's CharacterSelect field from the calling thread.
            get { return Field<CharacterSelect>("CharacterSelect"); }
        }

        [Fact]
        public void AChosenJobReachesTheTrailWithItsSupplies()
        {
            // steal is zeroed first, so reading 55 afterwards shows that choosing the job set it.
            Run(() => { Instance.CharacterSelectStart(); Items.steal = 0; });
            Click(Private<Button[]>(Setup, "jobBox")[5]);
            Click(Private<Button>(Setup, "startButton"));
            Until(() => State == "Tutorial");
            Assert.Equal("thief", Run(() => Items.profession));
            Assert.Equal(55, Run(() => Items.steal));

            // wButton[3] leaves the tutorial for the trail.
            Click(Items.wButton[3]);
            Until(() => State == "Trail");
            // The setup screen's keys, food, water and first item are compared with what actually
            // reached the trail's inventory.
            Assert.Equal(Setup.keys, Run(() => Items.keys));
            Assert.Equal(Setup.food, Count(Item.Type.beans));
            Assert.Equal(Setup.water, Count(Item.Type.water));
            Assert.Equal(Setup.item1.quantity, Count(Setup.item1.type));
            Run(() => Instance.MenuStart());
        }

        [Fact]
        public void ATypedNameIsCutTo8AndEndOfInputKeepsIt()
        {
            TextReader console = Console.In;
            try
            {
                Run(() => Instance.CharacterSelectStart());
                // Eleven characters are typed; only the first eight, "Bartholo", may be kept.
                Console.SetIn(new StringReader("Bartholomew\n"));
                Click(Setup.textBox[1]);
                Until(() => Items.character[1].name == "Bartholo");
                Assert.Equal("Bartholo", Run(() => Setup.textBox[1].text));

                // An empty reader gives end of input at once; the name must stay as it was.
                Console.SetIn(new StringReader(""));
                Click(Setup.textBox[1]);
                // Waits until the prompt has closed before checking that the name survived.
                Until(() => !Setup.KeyboardInputRequested);
                Frames(5);
                Assert.Equal("Bartholo", Run(() => Items.character[1].name));
            }
            finally
            {
                Console.SetIn(console);
            }
            Run(() => Instance.MenuStart());
        }

        [Fact]
        public void TheTutorialIsPlayedStepByStepToTheTrail()
        {
            Run(() => Instance.TutorialStart());
            Tutorial tutorial = Field<Tutorial>("Tutorial");
            // The button each step waits for; null where it waits for the sky.
            Obj[] plan =
            {
                Items.stepContinue, Items.wButton[1], Items.oButton[1], Items.oButton[8], Items.oButton[10], null,
                Items.stepContinue, Items.stepContinue, null, Items.wButton[0], Items.itemSlot[3].bUse,
                Items.equipButton[2], Items.iButton[2], null, Items.stepContinue, Items.stepContinue, null,
                Items.stepContinue, Items.stepContinue
            };
            // Up to 400 rounds; the tutorial's private step indexes the plan, and a fight that
            // opens meanwhile is answered with fightButton[0].
            for (int i = 0; i < 400 && GameState != "Trail"; i++)
            {
                if (GameState == "Fight")
                    Click(Items.fightButton[0]);
                else if (plan[Run(() => Private<int>(tutorial, "step"))] is Obj button)
                    Click(button);
                else
                    Frames(20);
            }
            Assert.Equal("Trail", GameState);
            Run(() => Instance.MenuStart());
        }
    }
}
