/*
 * Plays the title, menu and options screens through the virtual pad: pressing Start, steering the
 * cursor onto buttons, clicking with A, and letting frames pass until the game state changes. The
 * tests also check what these screens persist. They cover the play-area rectangle and travel
 * distance written to the save file, and the music slider's mapping both ways. Trial mode ending a
 * continued run at 1000 km is checked too.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;
using static TrailOfFearsPC.Tests.GameHost;

namespace TrailOfFearsPC.Tests
{
    /// <summary>The title, the main menu, the options screen and trial mode, played with the pad.</summary>
    public class MenuTests
    {
        static Title TitleScreen
        {
            // Reads Game1's Title field from the calling thread.
            get { return Field<Title>("Title"); }
        }

        [Fact]
        public void StartOpensTheMenuWithASaveAndFitsThePlayAreaWithout()
        {
            // Recorded before the title opens, so that passing through it with screenSize off can
            // be shown to leave the area unchanged.
            Rectangle saved = Run(() => Items.screenResolution);
            Run(() =>
            {
                // Clears the title's flags and allows saving before reopening it, so one Start
                // press leads straight to the menu.
                TitleScreen.StartPressed = false;
                TitleScreen.screenSize = false;
                Items.noSave = false;
                Instance.TitleStart();
            });
            Press(Pad.Start, 5);
            Until(() => State == "Menu");
            Assert.Equal(saved, Run(() => Items.screenResolution));

            // menuButton[1] opens Options, and optionButton[2] returns to the title with
            // screenSize set.
            Click(Items.menuButton[1]);
            Until(() => State == "Options");
            Click(Items.optionButton[2]);
            Until(() => State == "Title" && TitleScreen.screenSize);
            // Both sticks are held on opposite diagonals for 40 frames to reshape the play area;
            // only the bounds checked below are asserted.
            Stick(0, 1, -1);
            Stick(2, -1, 1);
            Frames(40);
            Stick(0, 0, 0);
            Stick(2, 0, 0);
            Press(Pad.Start, 5);
            Until(() => State == "Menu");
            Rectangle area = Run(() => Items.screenResolution);
            // The resized area must lie inside these margins.
            Assert.True(area.X > 100 && area.Y > 50 && area.Right < 1200 && area.Bottom < 670);
            // Window keeps the area's position, with a size of 2560 by 1440 minus the area's size;
            // for example, an area 1000 wide gives a width of 1560.
            Assert.Equal(new Rectangle(area.X, area.Y, 2560 - area.Width, 1440 - area.Height), Run(() => Items.Window));
            SaveDone();
            // The last four lines of the save file are the area's X, Y, width and height, parsed
            // as integers.
            Assert.Equal(new[] { area.X, area.Y, area.Width, area.Height }, Array.ConvertAll(File.ReadAllLines(SaveFile)[^4..], int.Parse));
        }

        [Fact]
        public void TheMenusButtonsLeadWhereTheySay()
        {
            Run(() => Instance.MenuStart());
            Click(Items.menuButton[0]);
            Assert.True(Run(() => Items.playTypeButton[0].alive && Items.playTypeButton[1].alive));

            // Console output is captured only around the third menu button's click and restored in
            // finally, even if the click fails.
            TextWriter console = Console.Out;
            var printed = new StringWriter();
            Console.SetOut(printed);
            try { Click(Items.menuButton[2]); }
            finally { Console.SetOut(console); }
            Assert.Contains("nothing was bought", printed.ToString());
            Assert.Equal("Menu", GameState);

            Click(Items.menuButton[1]);
            Until(() => State == "Options");
            Click(Items.optionButton[0]);
            Until(() => State == "Menu");
        }

        [Fact]
        public void TheOptionsSetTheCursorAndVolumesAndSaveOrLeave()
        {
            Run(() => Instance.TrailStart());
            // wButton[2] opens the options from the trail.
            Click(Items.wButton[2]);
            Until(() => State == "Options");

            // cursorButton[3] selects cursor 3; the test puts cursor 0 back at its end.
            Click(Items.cursorButton[3]);
            Assert.Equal(3, Run(() => Items.player.cursorChoice));

            // Deleted first, so the file read next can only come from this save.
            Run(() => { if (File.Exists(SaveFile)) File.Delete(SaveFile); });
            Click(Items.optionButton[1]);
            // The first line of the save file holds the travel distance.
            Assert.Equal(Run(() => TrailScreen.travelDistance).ToString(), File.ReadAllLines(WaitForFile())[0]);

            Click(Items.optionButton[0]);
            Until(() => State == "Trail");

            Click(Items.wButton[2]);
            Until(() => State == "Options");
            // optionButton[3] must save and return to the menu; WaitForFile confirms a new file
            // was written.
            Run(() => File.Delete(SaveFile));
            Click(Items.optionButton[3]);
            Until(() => State == "Menu");
            WaitForFile();
            Run(() => Items.player.UpdateCursor(0));
        }

        [Fact]
        public void HoldingAOnTheMusicSliderDragsItsKnob()
        {
            Run(() => Instance.MenuStart());
            Click(Items.menuButton[1]);
            Until(() => State == "Options");
            Options options = Field<Options>("Options");
            // The music slider's knob follows the cursor while A is held on its line.
            Vector2 line = Run(() => Items.rollerLine[1].location);
            float width = Run(() => Items.rollerLine[1].frameWidth);
            // The drag runs from a quarter of the line's width before its location to a quarter
            // after it, with A held in between.
            MoveCursor(line.X - width / 4, line.Y);
            Hold(Pad.A, true);
            MoveCursor(line.X + width / 4, line.Y);
            Hold(Pad.A, false);
            Frames(3);
            Assert.InRange(Run(() => options.musicVolume), 70, 80);
            // musicMaxVolume is the slider's value over 100, to three decimals; for example, 75
            // gives .75.
            Assert.Equal(Run(() => options.musicVolume) / 100, Run(() => Sounds.musicMaxVolume), 3);

            // A line whose width is not a multiple of 100 places the knob where it reads back the same volume.
            Run(() => { Items.rollerLine[1].frameWidth = 450; Sounds.musicMaxVolume = .6f; Instance.OptionsStart(); });
            Frames(2);
            Assert.Equal(60, Run(() => options.musicVolume));
            // Puts the original width back.
            Run(() => { Items.rollerLine[1].frameWidth = (int)width; Instance.OptionsStart(); });

            Click(Items.optionButton[0]);
            Until(() => State == "Menu");
        }

        static string WaitForFile()
        {
            // Waits for the file to exist and then for the save device to be idle, so its contents
            // are complete.
            Until(() => File.Exists(SaveFile));
            SaveDone();
            return SaveFile;
        }

        [Fact]
        public void TrialModeEndsAContinuedRunAt1000KmUntilItIsBought()
        {
            Run(() =>
            {
                Instance.TrailStart();
                // 990 km in game units is saved before returning to the menu.
                TrailScreen.travelDistance = 990 * TrailScreen.travelDistanceConverter;
                Instance.SaveData();
                Instance.MenuStart();
            });
            SaveDone();
            Click(Items.menuButton[0]);
            // playTypeButton[1] continues the saved run.
            Click(Items.playTypeButton[1]);
            Until(() => State == "Trail");
            // Reaching 1000 km in trial mode must send the game back to the menu.
            Run(() => TrailScreen.travelDistance = 1000 * TrailScreen.travelDistanceConverter);
            Until(() => State == "Menu");
            // The saved distance is 1000 times 50, so this assertion relies on
            // travelDistanceConverter being 50.
            Assert.Equal((1000 * 50).ToString(), File.ReadAllLines(WaitForFile())[0]);
            Frames(60);
            Assert.Equal("Menu", GameState);
            // The continue button stays disabled after the trial run has ended.
            Assert.False(Run(() => Items.playTypeButton[1].useable));

            // Leaving trial mode must enable continue and disable menuButton[2]; finally restores
            // trial mode and a zero distance even if an assertion fails.
            Run(() => Guide.SetTrialMode(false));
            try
            {
                Frames(2);
                Assert.True(Run(() => Items.playTypeButton[1].useable && !Items.menuButton[2].useable));
                Click(Items.menuButton[0]);
                Click(Items.playTypeButton[1]);
                Until(() => State == "Trail");
                Frames(30);
                Assert.Equal("Trail", GameState);
            }
            finally
            {
                Run(() => { Guide.SetTrialMode(true); TrailScreen.travelDistance = 0; });
            }
            Run(() => Instance.MenuStart());
        }
    }
}
