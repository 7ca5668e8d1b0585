/*
 * Builds and holds every on-screen object for the game's scenes (trail, menu, fight, get-away,
 * hunt and options) in static per-scene lists, and keeps direct static handles to the pieces other
 * code needs to move or read. Initialize creates the player and fills the trail, menu, hunt and
 * options lists, and LoadContent then loads textures for the objects already listed. After that,
 * each frame calls one scene's Update method, which walks only that scene's list, and Draw walks
 * all six lists. FightInitialize and GetAwayInitialize clear and rebuild their own lists whenever
 * they are called. Roll, IntersectsPixel and EventInterval are shared helpers; EventInterval works
 * with a timer that TrailUpdate advances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TrailOfFearsPC
{
    /// <summary>
    /// Every member is static, so all scenes and helpers read and write the same single copy of
    /// each list, array and handle.
    /// </summary>
    class Items
    {
        /// <summary>
        /// Each list holds one scene's objects. The matching Update method iterates only its own
        /// list, but Draw iterates all six lists on every call.
        /// </summary>
        public static List<Obj> getAwayObjList = new List<Obj>();
        public static List<Obj> trailObjList = new List<Obj>();
        public static List<Obj> menuObjList = new List<Obj>();
        public static List<Obj> fightObjList = new List<Obj>();
        public static List<Obj> huntObjList = new List<Obj>();
        public static List<Obj> optionsObjList = new List<Obj>();
        public static int weightIncrease = 0;
        public static bool noSave = false;
        /// <summary>
        /// Starts as an empty rectangle at the origin.
        /// </summary>
        public static Rectangle screenResolution = new Rectangle(0, 0, 0, 0);

        public static Vector2 Camera = new Vector2(0, 0);
        public static bool tutorial = false;

        /// <summary>
        /// One shared generator, so every Roll call draws from the same sequence.
        /// </summary>
        public static Random random = new Random();

        public static bool useKeyboardResult = false;
        public static string KeyboardResult;

        /// <summary>
        /// Starts as white, but Initialize sets its alpha to 0. Draw puts the black overlay on
        /// screen only while this alpha is above 0, and it uses this colour as the overlay's tint.
        /// </summary>
        public static Color darkness = Color.White;
        /// <summary>
        /// Reaches 500 pixels past every edge of a 1280x720 area: it starts at (-500, -500) and is
        /// 1280 + 1000 = 2280 wide by 720 + 1000 = 1720 high.
        /// </summary>
        public static Rectangle darknessRectangle = new Rectangle(-500, -500, 1280 + (500 * 2), 720 + (500 * 2));

        /// <summary>
        /// TrailUpdate advances eventIntervalTimer only while this is above 0, so a speed of 0 or
        /// below pauses the event timer.
        /// </summary>
        public static int trailSpeed = 1;
        public static int roachFoodTimer = 0;

        /// <summary>
        /// Both entries are filled by the wheel loop in TrailInitialize and start at the same
        /// point, which is derived from car.
        /// </summary>
        public static Obj[] wheel = new Obj[2];
        public static Obj[] roach = new Obj[4];
        public static Obj[] walkBG = new Obj[2];

        /// <summary>
        /// Five trail buttons, all created at the origin.
        /// </summary>
        public static Button[] button = new Button[5];

        public static bool underground = false;

        public static Obj[] charBG = new Obj[4];
        public static Character[] character = new Character[5];
        public static Rectangle Window;
        public static PlayerIndex controller;
        public static Texture2D black, white;
        public static Player player;

        public static Button[] wButton = new Button[4];

        public static Button[] iButton = new Button[3];

        /// <summary>
        /// itemSlot holds 30 slots laid out in strips of five. sellSlot holds 50 slots in one
        /// vertical column.
        /// </summary>
        public static Item[] itemSlot = new Item[30];
        public static Item[] sellSlot = new Item[50];

        /// <summary>
        /// Eleven entries: indices 0 to 8 come from the grid loop in TrailInitialize, 9 is Rest and
        /// 10 is Close.
        /// </summary>
        public static Button[] oButton = new Button[11];

        public static Button[] cButton = new Button[3];

        public static Button[] tButton = new Button[4];

        /// <summary>
        /// Entries 0 to 4 are labelled with character names and entry 5 is the cancel button.
        /// </summary>
        public static Button[] equipButton = new Button[6];
        /// <summary>
        /// Counts TrailUpdate calls made while trailSpeed is above 0. EventInterval resets it once
        /// it passes 300.
        /// </summary>
        public static int eventIntervalTimer;
        public static int steal = 40;

        public static Button[] barButton = new Button[6];

        public static int partyMembers = 0;
        public static string vehicle = "car";

        /// <summary>
        /// TrailInitialize assigns indices 0 to 15.
        /// </summary>
        public static Obj[] stepPic = new Obj[17];

        public static Obj car, walkSky, writeBlock, pictureBlock, pictureOutline, ItemsBG, optionWindow, fez, equipBox;

        public static int mechanical, medical, luck, moral;

        public static Obj bar;
        public static Map map;

        public static Obj roadObj;

        public static Button[] fightButton = new Button[4];
        /// <summary>
        /// Four enemy cars, filled by GetAwayInitialize, which also adds each one to
        /// getAwayObjList.
        /// </summary>
        public static Car[] enemyCar = new Car[4];
        public static Obj[] GetAwayLine1 = new Obj[5];
        public static Obj[] GetAwayLine2 = new Obj[5];

        public static string profession;
        public static EventClass events;
        public static Button stepContinue;
        public static Character tutorialCharacter;
        public static Obj tEquip, rbLB, endCard;
        public static Button endCardButton;
        public static int day = 1;
        public static int keys = 500;
        public static int maxWeight = 300;

        public static Obj staticWalkBG;

        public static bool inFight;
        public static Obj fightBG, enemyPnl, playerPnl, enemyPic, playerPic, enemyHP, playerHP, fightBox, attackSpriteEnemy, attackSpritePlayer;
        public static Obj partyBG;
        public static Button partyButton;

        public static Obj GetAwayBG;
        public static Car GetAwayCar;

        public static Obj HpFG, HpBG;

        public static Obj cityBG, cityFG;

        public static float weight;

        public static Button[] menuButton = new Button[4];
        public static Button[] playTypeButton = new Button[2];
        public static Button[] nameButton = new Button[5];
        public static Button menuStart;
        public static Obj standingCool, standingCoolBG;
        public static Obj[] slide = new Obj[4];
        public static Obj actionPnl;

        public static Obj title;

        public static Obj huntBG;
        public static Button hButton;
        public static Button[] animal = new Button[5];
        public static Obj[] huntObjBG = new Obj[6];
        public static Obj aShoot;

        public static Button[] optionButton = new Button[4];
        public static Button[] rollerLine = new Button[3];
        public static Obj[] roller = new Obj[3];
        public static Button[] cursorButton = new Button[5];

        /// <summary>
        /// Sets up shared state once. TrailInitialize has to run before MenuInitialize, because the
        /// menu's name buttons read character names that TrailInitialize assigns.
        /// </summary>
        public static void Initialize()
        {
            // The player is created and initialized before any scene list is built. TrailUpdate
            // and the other update methods call player.Update on every frame.
            player = new Player();
            player.Initialize();

            // Makes the darkness colour fully transparent, so Draw skips the overlay until other
            // code raises the alpha.
            darkness.A = 0;
            // Also fills Items.character, which MenuInitialize reads on the next line.
            TrailInitialize();
            MenuInitialize();
            // Unlike FightInitialize and GetAwayInitialize, this one adds to huntObjList without
            // clearing it first.
            HuntInitialzie();
            OptionsInitialize();

        }

        /// <summary>
        /// Fills trailObjList and assigns the trail handles in block order. Later blocks read
        /// earlier results: the walk strip uses walkBG[0], the wheels use car, the characters use
        /// charBG, and the equip buttons use the characters' names.
        /// </summary>
        public static void TrailInitialize()
        {
            #region Events
            {
                // Black prime event black screen
                EventClass Black = new EventClass(new Vector2(1350, 260), "Other/black", .00007f);
                // Starts at x 1350, past the right edge of a 1280-wide view. The same object is
                // also kept in events.
                trailObjList.Add(Black);
                events = Black;

                // Kept as endCardButton. It sits near the bottom of the screen, at y 615.
                Button stepCont = new Button(new Vector2(640, 615), "Trail/windowButton", .91f, 300, 85);
                stepCont.text = "To Be Continued!";
                stepCont.color = Color.DarkGreen;
                endCardButton = stepCont;
                trailObjList.Add(stepCont);

                // To Be Continued 
                Obj end = new Obj(new Vector2(640, 360), "Trail/endCard", .9f);
                endCard = end;
                trailObjList.Add(end);

                Obj lb = new Obj(new Vector2(250, 635), "Trail/rbLB", .86f);
                rbLB = lb;
                trailObjList.Add(lb);

                // Each step picture gets its own position. stepPic[0] is centred horizontally at x
                // 640.
                Obj step = new Obj(new Vector2(640, 300), "Trail/stepOne", .9f);
                stepPic[0] = step;
                trailObjList.Add(step);

                step = new Obj(new Vector2(620, 400), "Trail/stepTwo", .9f);
                stepPic[1] = step;
                trailObjList.Add(step);

                step = new Obj(new Vector2(900, 330), "Trail/stepThree", .9f);
                stepPic[2] = step;
                trailObjList.Add(step);

                step = new Obj(new Vector2(900, 280), "Trail/stepFour", .9f);
                stepPic[3] = step;
                trailObjList.Add(step);

                step = new Obj(new Vector2(900, 350), "Trail/stepFive", .9f);
                stepPic[4] = step;
                trailObjList.Add(step);

                step = new Obj(new Vector2(1035, 425), "Trail/stepSix", .9f);
                stepPic[5] = step;
                trailObjList.Add(step);

                step = new Obj(new Vector2(650, 300), "Trail/stepSeven", .9f);
                stepPic[6] = step;
                trailObjList.Add(step);

                step = new Obj(new Vector2(650, 275), "Trail/stepEight", .9f);
                stepPic[7] = step;
                trailObjList.Add(step);

                step = new Obj(new Vector2(900, 325), "Trail/stepNine", .9f);
                stepPic[8] = step;
                trailObjList.Add(step);

                step = new Obj(new Vector2(1000, 340), "Trail/stepTen", .9f);
                stepPic[9] = step;
                trailObjList.Add(step);

                step = new Obj(new Vector2(850, 350), "Trail/stepEleven", .9f);
                stepPic[10] = step;
                trailObjList.Add(step);

                step = new Obj(new Vector2(640, 350), "Trail/stepTwelve", .9f);
                stepPic[11] = step;
                trailObjList.Add(step);

                step = new Obj(new Vector2(350, 450), "Trail/stepThirteen", .9f);
                stepPic[12] = step;
                trailObjList.Add(step);

                step = new Obj(new Vector2(640, 350), "Trail/stepFourteen", .9f);
                stepPic[13] = step;
                trailObjList.Add(step);

                step = new Obj(new Vector2(640, 350), "Trail/stepFifteen", .9f);
                stepPic[14] = step;
                trailObjList.Add(step);

                step = new Obj(new Vector2(640, 350), "Trail/stepFifteen", .9f);
                stepPic[14] = step;
                trailObjList.Add(step);

                step = new Obj(new Vector2(640, 350), "Trail/stepSixteen", .9f);
                stepPic[15] = step;
                trailObjList.Add(step);

                // Created at the origin and flagged stationary. It is also kept in stepContinue.
                stepCont = new Button(new Vector2(0, 0), "Trail/windowButton", .91f, 300, 85);
                stepCont.text = "Continue";
                stepCont.stationary = true;
                stepContinue = stepCont;
                trailObjList.Add(stepCont);
            }
            #endregion
            #region Trail
            {
                // Uses the same texture, position, size and scale as walkBG[0], but is created
                // with a different third argument.
                Obj s = new Obj(new Vector2(900, 215), "Trail/WalkWindow/walkBG", .00049f, 720, 180);
                s.scale = 2;
                staticWalkBG = s;
                trailObjList.Add(s);

                Obj walk = new Obj(new Vector2(900, 215), "Trail/WalkWindow/walkBG", .0005f, 720, 180);
                walk.scale = 2;
                walkBG[0] = walk;
                trailObjList.Add(walk);

                walk = new Obj(new Vector2(0, walkBG[0].location.Y), "Trail/WalkWindow/walkBG", .0005f, 720, 180);
                walk.scale = 2;
                walkBG[1] = walk;
                trailObjList.Add(walk);

                Obj sky = new Obj(new Vector2(1255, 420), "Trail/WalkWindow/sky", .0004f);
                sky.scale = 1.75f;
                walkSky = sky;
                trailObjList.Add(sky);

                Obj c = new Obj(new Vector2(700, 215), "Test/citytestBG", .0006f, 575, 180);
                c.scale = 2;
                cityBG = c;
                trailObjList.Add(c);

                c = new Obj(new Vector2(700, 215), "Test/citytestFG", .42f, 575, 180);
                c.scale = 2;
                cityFG = c;
                trailObjList.Add(c);

                Obj road = new Obj(new Vector2(1500, 117), "Trail/WalkWindow/roadObj", .0007f, 175, 80);
                road.scale = 2;
                roadObj = road;
                trailObjList.Add(road);

                // The four roach sprites are stored out of creation order. By X position, roach[3]
                // is at 830, roach[2] at 865, roach[1] at 915 and roach[0] at 950; the two outer
                // ones sit at y 260 and the two inner ones at y 235.
                Obj roachkeeper = new Obj(new Vector2(865, 260), "Trail/WalkWindow/roach", .4f, 56, 40, 0, 60, 7);
                roachkeeper.currentFrame = 0;
                roachkeeper.scale = 1.5f;
                roach[2] = roachkeeper;
                trailObjList.Add(roachkeeper);

                roachkeeper = new Obj(new Vector2(830, 235), "Trail/WalkWindow/roach", .39f, 56, 40, 0, 60, 7);
                roachkeeper.currentFrame = 0;
                roachkeeper.scale = 1.5f;
                roach[3] = roachkeeper;
                trailObjList.Add(roachkeeper);

                roachkeeper = new Obj(new Vector2(915, 235), "Trail/WalkWindow/roach", .39f, 56, 40, 0, 60, 7);
                roachkeeper.currentFrame = 0;
                roachkeeper.scale = 1.5f;
                roach[1] = roachkeeper;
                trailObjList.Add(roachkeeper);

                roachkeeper = new Obj(new Vector2(950, 260), "Trail/WalkWindow/roach", .4f, 56, 40, 0, 60, 7);
                roachkeeper.currentFrame = 0;
                roachkeeper.scale = 1.5f;
                roach[0] = roachkeeper;
                trailObjList.Add(roachkeeper);

                Obj cars = new Obj(new Vector2(1100, 210), "Trail/WalkWindow/cars", .4f, 140, 75);
                car = cars;
                trailObjList.Add(cars);

                // Both wheels get the same starting point, car's location shifted by (-59, +41),
                // which is (1041, 251). That is why car must exist before this loop runs.
                for (int i = 0; i < wheel.Length; i++)
                {
                    Obj wheels = new Obj(new Vector2(car.location.X - 59, car.location.Y + 41), "Trail/WalkWindow/wheel", .39f);
                    wheel[i] = wheels;
                    trailObjList.Add(wheels);
                }
            }
            {
                // Centred horizontally at y 600 (720 - 120), near the bottom of a 720-high view.
                Obj o = new Obj(new Vector2(1280/2, 720 - 120), "Trail/writeBlock", .9f);
                o.stationary = true;
                writeBlock = o;
                trailObjList.Add(o);

                // pictureBlock and pictureOutline share the point (640, 250), so the outline sits
                // over the picture frame.
                o = new Obj(new Vector2(1280 / 2, 250), "Trail/scruffy", .9f);
                o.stationary = true;
                pictureBlock = o;
                trailObjList.Add(o);

                o = new Obj(new Vector2(1280 / 2, 250), "Trail/picOutline", .9f);
                o.stationary = true;
                pictureOutline = o;
                trailObjList.Add(o);

                // Arrow button that makes the game speed up to the max speed
                Button arrow = new Button(new Vector2(1100, 650), "Trail/arrowButton", .71f, 100, 85);
                arrow.color = Color.DarkGreen;
                arrow.stationary = true;
                iButton[0] = arrow;
                trailObjList.Add(arrow);

                // Arrow button that sets the game speed to walking speed  
                arrow = new Button(new Vector2(200, 650), "Trail/arrowButton", .71f, 100, 85);
                arrow.effect = SpriteEffects.FlipHorizontally;
                arrow.color = Color.DarkGreen;
                arrow.stationary = true;
                iButton[1] = arrow;
                trailObjList.Add(arrow);

                arrow = new Button(new Vector2(640, 650), "Trail/windowButton", .71f, 300, 85);
                arrow.text = "Go Back";
                arrow.color = Color.DarkGreen;
                arrow.stationary = true;
                iButton[2] = arrow;
                trailObjList.Add(arrow);

                // [0] = tab up, [1] = sell, [2] = leave, [3] = tab down
                for (int i = 0; i < tButton.Length; i++)
                {
                    // The four buttons form a column at x 1075, 125 pixels apart, at y 125, 250,
                    // 375 and 500.
                    arrow = new Button(new Vector2(1075, 125 + (i * 125)), "Trail/windowButton", .7f, 300, 85);

                    // Indices 0 and 3 replace the window-button sprite with the arrow sprite.
                    // Index 3 is also flipped vertically so it points the other way.
                    if (i == 0)
                    {
                        arrow.spriteName = "Trail/arrowUp";
                    }

                    else if (i == 1)
                    {
                        arrow.text = "Sell";
                    }

                    else if (i == 2)
                    {
                        arrow.text = "Leave";
                    }

                    else if (i == 3)
                    {
                        arrow.spriteName = "Trail/arrowUp";
                        arrow.effect = SpriteEffects.FlipVertically;
                    }

                    arrow.color = Color.DarkGreen;
                    arrow.stationary = true;
                    tButton[i] = arrow;
                    trailObjList.Add(arrow);
                }
            }
            {
                // Based on the amount of characters in the party there are five different choices
                for (int i = 0; i < button.Length; i++)
                {
                    // All five start at the origin.
                    Button bButton = new Button(new Vector2(0,0), "Trail/button", .91f);
                    bButton.stationary = true;
                    button[i] = bButton;
                    trailObjList.Add(bButton);
                }

                for (int i = 0; i < charBG.Length; i++)
                {
                    // The slot for people on the move
                    Obj c;

                    // Builds a 2x2 grid. Index 0 is at (149, 144), 1 at (388, 334), 2 at (149,
                    // 334) and 3 at (388, 144), so 0 is top-left, 3 top-right, 2 bottom-left and 1
                    // bottom-right.
                    if (i <= 1)
                    {
                        c = new Obj(new Vector2(149 + (i * 239), 144 + (i * 190)), "Test/charBG", .49f);
                    }
                    else if (i == 2)
                    {
                        c = new Obj(new Vector2(149, 144 + (1 * 190)), "Test/charBG", .49f);
                    }
                    else
                    {
                        c = new Obj(new Vector2(149 + (1 * 239), 144), "Test/charBG", .49f);
                    }

                    c.color = Color.Green;
                    charBG[i] = c;
                    trailObjList.Add(c);
                }

                // Shares charBG[0]'s slot with the character created next, and is raised 3 pixels
                // like the others.
                Character character = new Character(charBG[0].location, "Trail/tutorialChar", .5f);
                character.location.Y -= 3;
                tutorialCharacter = character;
                trailObjList.Add(character);

                // The first character you will meet, a random girl looking for help
                character = new Character(charBG[0].location, "Trail/wGirl", .5f);
                character.name = "Jane";
                character.location.Y -= 3;
                // The local variable named character hides the static array inside this block, so
                // the array has to be reached through the class name.
                Items.character[0] = character;
                trailObjList.Add(character);

                // The second character you will meet, a thief trying to steal from you
                character = new Character(charBG[1].location, "Trail/cig", .5f);
                character.name = "Cig";
                character.location.Y -= 3;
                Items.character[1] = character;
                trailObjList.Add(character);

                character = new Character(charBG[2].location, "Trail/bihawk", .5f);
                character.name = "Russel";
                character.location.Y -= 3;
                Items.character[2] = character;
                trailObjList.Add(character);

                character = new Character(charBG[3].location, "Trail/bGirl", .5f);
                character.name = "Molly";
                character.location.Y -= 3;
                Items.character[3] = character;
                trailObjList.Add(character);

                // Sits at the midpoint of slots 0 and 1, which is the centre of the grid: ((149 +
                // 388) / 2, (144 + 334) / 2) = (268.5, 239). Unlike the other characters, it is
                // not raised by 3.
                character = new Character(new Vector2((charBG[1].location.X + charBG[0].location.X)/2, (charBG[1].location.Y + charBG[0].location.Y)/2), "Trail/you", .6f);
                character.name = "Ralem";
                Items.character[4] = character;
                trailObjList.Add(character);
            }
            {
                // Buttons to open the windows of Items, Regulate, and Settings
                for (int i = 0; i < wButton.Length; i++)
                {
                    // Indices 0 to 2 stack at x 1095, at y 467, 557 and 647. Index 3 takes the
                    // else branch instead.
                    if (i != 3)
                    {
                        Button w = new Button(new Vector2(1095, 467 + i * 90) , "Trail/windowButton", .6f, 300, 85);
                        w.color = Color.DarkGreen;

                        if (i == 0)
                        {
                            w.text = "Items";
                        }
                        else if (i == 1)
                        {
                            w.text = "Regulate";
                        }
                        else if (i == 2)
                        {
                            w.text = "Settings";
                        }

                        w.textColor = Color.DarkGreen;
                        wButton[i] = w;
                        trailObjList.Add(w);
                    }
                    else
                    {
                        // The Hunt button sits apart from the others at (700, 650) and is drawn at
                        // 0.8 scale.
                        Button w = new Button(new Vector2(700, 650), "Trail/windowButton", .6f, 300, 85);
                        w.color = Color.DarkGreen;
                        w.scale = .8f;
                        w.text = "Hunt";
                        w.textColor = Color.DarkGreen;
                        wButton[i] = w;
                        trailObjList.Add(w);
                    }
                }

                // Full-screen backing centred at (640, 360), kept as ItemsBG.
                Obj o = new Obj(new Vector2(640, 720 / 2), "Other/black", .7f);
                o.stationary = true;
                ItemsBG = o;
                trailObjList.Add(o);

                // You will begin with an inventory space of 30
                // Sell slot is still used in the Settings option page to diplay saving and loading data
                for (int i = 0; i < itemSlot.Length; i++)
                {
                    // What row; the 30 slots are divided vertically 6 times
                    int row = 0;
                    int column = 0;

                    // Sets row to the index divided by 5. For example, indices 10 to 14 give row
                    // 2.
                    if (i >= 30)
                    {
                        row = 6;
                    }
                    else if (i >= 25)
                    {
                        row = 5;
                    }
                    else if (i >= 20)
                    {
                        row = 4;
                    }
                    else if (i >= 15)
                    {
                        row = 3;
                    }
                    else if (i >= 10)
                    {
                        row = 2;
                    }
                    else if (i >= 5)
                    {
                        row = 1;
                    }

                    // Now divide it horizontally
                    column = i - row * 5;

                    // Size slot I guess
                    Item item = new Item(new Vector2(600 * row + 300, column * 100 + 150), "Trail/items", .71f, false);
                    itemSlot[i] = item;
                    trailObjList.Add(item);
                }

                for (int i = 0; i < sellSlot.Length; i++)
                {
                    // One column at x 610. Y runs from 100 for i = 0 to 5000 for i = 49, far below
                    // a 720-high view.
                    Item item = new Item(new Vector2(610, 100 + (i * 100)), "Trail/items", .69f, true);
                    sellSlot[i] = item;
                    trailObjList.Add(item);
                }

                 // A second full-screen backing, kept as optionWindow.
                 o = new Obj(new Vector2(640, 720 / 2), "Other/black", .85f);
                optionWindow = o;
                trailObjList.Add(o);

                // Stops two short of the array length because indices 9 (Rest) and 10 (Close) are
                // created separately after this loop.
                for (int i = 0; i < oButton.Length-2; i++)
                {
                    int row = 0;
                    int column = 0;

                    // For i from 0 to 8, row is i divided by 3.
                    if (i >= 9)
                    {
                        row = 3;
                    }
                    else if (i >= 6)
                    {
                        row = 2;
                    }
                    else if (i >= 3)
                    {
                        row = 1;
                    }

                    // Now divide it horizontally
                    column = i - row * 3;

                    // Columns sit at x 150, 325 and 500, and rows at y 200, 350 and 500. For
                    // example, i = 4 goes to (325, 350).
                    Button option = new Button(new Vector2(column * 175 + 150, row * 150 + 200), "Trail/optionButtons", .86f);

                    if (i == 0)
                    {
                        option.text = "Breakneck";
                    }
                    else if (i == 1)
                    {
                        option.text = "Steady";
                    }
                    else if (i == 2)
                    {
                        option.text = "Crawling";
                    }
                    else if (i == 3)
                    {
                        option.text = "Filling";
                    }
                    else if (i == 4)
                    {
                        option.text = "Adequate";
                    }
                    else if (i == 5)
                    {
                        option.text = "Crumbs";
                    }
                    else if (i == 6)
                    {
                        option.text = "Copious";
                    }
                    else if (i == 7)
                    {
                        option.text = "Quenching";
                    }
                    else if (i == 8)
                    {
                        option.text = "Sips";
                    }

                    option.color = Color.LightBlue;
                    oButton[i] = option;
                    trailObjList.Add(option);
                }

                // There is a Rest button and close button though
                Button opt = new Button(new Vector2(550, 625), "Trail/optionButtons", .86f);
                opt.color = Color.LightBlue;
                opt.text = "Rest";
                oButton[9] = opt;
                trailObjList.Add(opt);

                opt = new Button(new Vector2(725, 625), "Trail/optionButtons", .86f);
                opt.color = Color.LightBlue;
                opt.text = "Close";
                oButton[10] = opt;
                trailObjList.Add(opt);
            }
            {
                // Store, Bar, and Scavenge buttons
                for (int i = 0; i < cButton.Length; i++)
                {
                    // Store, Bar and Scavenge sit in a row at y 350, at x 700, 875 and 1050.
                    Button btn = new Button(new Vector2(700 + i * 175, 350), "Trail/button", .45f);
                    btn.color = Color.Yellow;
                    if (i == 0)
                    {
                        btn.text = "Store";
                    }
                    else if (i == 1)
                    {
                        btn.text = "Bar";
                    }
                    else if (i == 2)
                    {
                        btn.text = "Scavenge";
                    }
                    cButton[i] = btn; 
                    trailObjList.Add(btn);
                }
            }
            {
                // Big X to cancel the Items window
                Obj o = new Obj(new Vector2(0,0), "Trail/fez", .901f);
                fez = o;
                trailObjList.Add(o);

                // Basic Equip menu to check personal stat status
                o = new Obj(new Vector2(640, 325), "Trail/equip", .74f);
                equipBox = o;
                trailObjList.Add(o);

                // Same position as equipBox.
                o = new Obj(new Vector2(640, 325), "Trail/tutoriaEquip", .74f);
                tEquip = o;
                trailObjList.Add(o);

                // Labels come from the static character array. The local character variable
                // belongs to an earlier block and is out of scope here.
                for (int i = 0; i < 5; i++)
                {
                    Button e = new Button(new Vector2(i * 175 + 280, 200), "Trail/optionButtons", .75f, 150, 50);
                    e.color = Color.DarkGreen;
                    
                    // The labels run in this order: character[3], [2], [4], [1], [0]. That gives
                    // Molly, Russel, Ralem, Cig and Jane, at x 280, 455, 630, 805 and 980.
                    if (i == 0)
                    {
                        e.text = character[3].name;
                    }

                    if (i == 1)
                    {
                        e.text = character[2].name;
                    }

                    if (i == 2)
                    {
                        e.text = character[4].name;
                    }

                    if (i == 3)
                    {
                        e.text = character[1].name;
                    }

                    if (i == 4)
                    {
                        e.text = character[0].name;
                    }

                    equipButton[i] = e;
                    trailObjList.Add(e);
                }

                // Placed 283 pixels below equipBox's centre, at (640, 608), and stored as the
                // sixth entry.
                Button cancel = new Button(new Vector2(equipBox.location.X, equipBox.location.Y + 283), "Trail/windowButton", .75f, 300, 85);
                cancel.color = Color.DarkGreen;
                cancel.text = "CANCEL";
                equipButton[5] = cancel;
                trailObjList.Add(cancel);
            }
            {
                // The local variable hides the static field, so the field is assigned through
                // Items.bar.
                Obj bar = new Obj(new Vector2(1280/2, 720/2), "Trail/bar", .7f, 1280, 720);
                trailObjList.Add(bar);
                Items.bar = bar;

                for (int i = 0; i < barButton.Length; i++)
                {
                    Button b = new Button(Vector2.Zero, "Trail/button", .71f);
                    trailObjList.Add(b);

                    // Indices 0 to 4 read "Talk" and index 5 reads "Exit". All six start at the
                    // origin.
                    if (i != 5)
                    {
                        b.text = "Talk";
                    }
                    else
                    {
                        b.text = "Exit";
                    }

                    barButton[i] = b;
                }

                // The local map likewise hides the static field and is assigned through Items.map.
                Map map = new Map(new Vector2(275, 575), "Trail/map", .49f, "Trail/pathDot");
                trailObjList.Add(map);
                Items.map = map;
            }
            #endregion
        }       
        
        /// <summary>
        /// Fills menuObjList. It must run after TrailInitialize, because the name buttons copy
        /// character names.
        /// </summary>
        public static void MenuInitialize()
        {
            #region Menu
            {
                {
                    // All four slides start at x 3000, well right of a 1280-wide view.
                    Obj slideShow = new Obj(new Vector2(3000, 720 / 2), "Other/slide1", .9f);
                    slide[0] = slideShow;
                    menuObjList.Add(slideShow);

                    slideShow = new Obj(new Vector2(3000, 720 / 2), "Other/slide2", .9f);
                    slide[1] = slideShow;
                    menuObjList.Add(slideShow);

                    slideShow = new Obj(new Vector2(3000, 720 / 2), "Other/slide3", .9f);
                    slide[2] = slideShow;
                    menuObjList.Add(slideShow);

                    slideShow = new Obj(new Vector2(3000, 720 / 2), "Other/slide4", .9f);
                    slide[3] = slideShow;
                    menuObjList.Add(slideShow);

                    // [0] = Play, [1] = Settings, [2] = Purchase, [3] = Exit
                    Button button = new Button(new Vector2(275, -20), "Other/menuButton", .6f, new Vector2(275, 325));
                    button.text = "Play";
                    button.color = Color.OrangeRed;
                    button.stationary = true;
                    menuButton[0] = button;
                    menuObjList.Add(button);

                    button = new Button(new Vector2(50, 425), "Other/menuButton", .6f, new Vector2(275, 425));
                    button.text = "Settings";
                    button.color = Color.OrangeRed;
                    button.stationary = true;
                    menuButton[1] = button;
                    menuObjList.Add(button);

                    button = new Button(new Vector2(1330, 525), "Other/menuButton", .6f, new Vector2(275, 525));
                    button.text = "Purchase";
                    button.color = Color.OrangeRed;
                    button.stationary = true;
                    menuButton[2] = button;
                    menuObjList.Add(button);

                    button = new Button(new Vector2(275, 770), "Other/menuButton", .6f, new Vector2(275, 625));
                    button.text = "Exit";
                    button.color = Color.OrangeRed;
                    button.stationary = true;
                    menuButton[3] = button;
                    menuObjList.Add(button);

                    // If player already started a file
                    button = new Button(new Vector2(550, -20), "Other/menuButton", .6f, new Vector2(550, 325));
                    button.text = "New Game";
                    button.color = Color.OrangeRed;
                    button.stationary = true;
                    playTypeButton[0] = button;
                    menuObjList.Add(button);

                    button = new Button(new Vector2(550, 770), "Other/menuButton", .6f, new Vector2(550, 425));
                    button.color = Color.OrangeRed;
                    button.text = "Continue";
                    button.stationary = true;
                    playTypeButton[1] = button;
                    menuObjList.Add(button);
                }
                // Name selection screen
                {
                    // Reads character[0] to character[4].name, so the names set in TrailInitialize
                    // appear here. All five start above the view, at negative Y.
                    Button button = new Button(new Vector2(600, -500), "Trail/button", .6f, new Vector2(600, 375));
                    button.text = character[0].name;
                    button.stationary = true;
                    nameButton[0] = button;
                    menuObjList.Add(button);

                    button = new Button(new Vector2(700, -400), "Trail/button", .6f, new Vector2(700, 275));
                    button.text = character[1].name;
                    button.stationary = true;
                    nameButton[1] = button;
                    menuObjList.Add(button);

                    button = new Button(new Vector2(700, -300), "Trail/button", .6f, new Vector2(700, 375));
                    button.text = character[2].name;
                    button.stationary = true;
                    nameButton[2] = button;
                    menuObjList.Add(button);

                    button = new Button(new Vector2(450, -200), "Trail/button", .6f, new Vector2(600, 450));
                    button.text = character[3].name;
                    button.stationary = true;
                    nameButton[3] = button;
                    menuObjList.Add(button);

                    button = new Button(new Vector2(450, -100), "Trail/button", .6f, new Vector2(600, 500));
                    button.text = character[4].name;
                    button.stationary = true;
                    nameButton[4] = button;
                    menuObjList.Add(button);

                    // Start Button which says "Start"
                    button = new Button(new Vector2(450, -20), "Trail/button", .6f, new Vector2(600, 550));
                    button.text = "Start";
                    button.color = Color.OrangeRed;
                    button.stationary = true;
                    menuStart = button;
                    menuObjList.Add(button);

                    // standingCoolBG is centred horizontally at y 0, on the top edge.
                    Obj standing = new Obj(new Vector2(800, 150), "Test/standingCool", .5f);
                    standingCool = standing;
                    menuObjList.Add(standing);

                    standing = new Obj(new Vector2(1280 / 2, 0), "Test/menuBG", .3f);
                    standingCoolBG = standing;
                    menuObjList.Add(standing);
                }
                // TItle screen
                {
                    // The local variable hides the static field and is assigned through
                    // Items.title.
                    Obj title = new Obj(new Vector2((1280 / 2 ), 125), "Other/Title", .4f);
                    title.stationary = true;
                    menuObjList.Add(title);
                    Items.title = title;
                }
            }
            #endregion
        }

        /// <summary>
        /// Clears fightObjList first, so each call rebuilds the fight scene from fresh objects
        /// instead of adding duplicates. All the fight handles are reassigned to the new objects.
        /// </summary>
        public static void FightInitialize()
        {
            fightObjList.Clear();
            Obj bg = new Obj(new Vector2(640, 360), "Fight/battleBG", .1f);
            fightObjList.Add(bg);
            fightBG = bg;

            Obj enemyPanel = new Obj(new Vector2(400, 150), "Fight/EnemyPnl", .3f);
            fightObjList.Add(enemyPanel);
            enemyPnl = enemyPanel;

            Obj playerPanel = new Obj(new Vector2(900, 350), "Fight/PlayerPnl", .3f);
            fightObjList.Add(playerPanel);
            playerPnl = playerPanel;

            // The enemy picture starts at x -200, left of the view, and the party picture at x
            // 1480, right of it.
            Obj a = new Obj(new Vector2(-200, 125), "Fight/enemies", .25f, 250, 225);
            a.frameRow = 450;
            fightObjList.Add(a);
            enemyPic = a;

            Obj b = new Obj(new Vector2(1280 + 200, 340), "Fight/party", .2f, 400, 250);
            fightObjList.Add(b);
            playerPic = b;

            // Each HP bar is offset from its panel. The enemy bar sits at (397, 167) and the
            // player bar at (977, 373), so the panels must be created first.
            Obj i = new Obj(new Vector2(enemyPnl.location.X - 3, enemyPnl.location.Y + 17), "Fight/hpBar", .31f);
            fightObjList.Add(i);
            enemyHP = i;

            Obj p = new Obj(new Vector2(playerPnl.location.X + 77, playerPnl.location.Y + 23), "Fight/hpBar", .31f);
            fightObjList.Add(p);
            playerHP = p;

            Obj x = new Obj(new Vector2(910, 578), "Fight/ActionPnl", .31f);
            fightObjList.Add(x);
            actionPnl = x;

            Button fightBtn = new Button(new Vector2(750, 535), "Fight/fightButton", .51f, 300, 75);
            fightBtn.text = "Fight";
            fightObjList.Add(fightBtn);
            fightButton[0] = fightBtn;

            fightBtn = new Button(new Vector2(750, 610), "Fight/fightButton", .51f, 300, 75);
            fightBtn.text = "Items";
            fightObjList.Add(fightBtn);
            fightButton[1] = fightBtn;

            fightBtn = new Button(new Vector2(1050, 535), "Fight/fightButton", .51f, 300, 75);
            fightBtn.text = "Party";
            fightObjList.Add(fightBtn);
            fightButton[2] = fightBtn;

            fightBtn = new Button(new Vector2(1050, 610), "Fight/fightButton", .51f, 300, 75);
            fightBtn.text = "Run  ";
            fightObjList.Add(fightBtn);
            fightButton[3] = fightBtn;

            Obj fBox = new Obj(new Vector2(640, 590), "Fight/textBox", .3f);
            fightObjList.Add(fBox);
            fightBox = fBox;

            // Takes its Y from enemyPic, and the next sprite takes its Y from playerPic, so both
            // pictures must exist first. The enemy one sits at x 900 and the player one at x 380.
            i = new Obj(new Vector2(900, enemyPic.location.Y), "Fight/attackSprites", 1f);
            attackSpriteEnemy = i;
            fightObjList.Add(i);

            i = new Obj(new Vector2(380, playerPic.location.Y), "Fight/attackSprites", 1f);
            attackSpritePlayer = i;
            fightObjList.Add(i);

            // Full-screen party backing, with its CLOSE button at (640, 600).
            i = new Obj(new Vector2(1280/2, 720/2 ), "Fight/partyBG", .7f);
            partyBG = i;
            fightObjList.Add(i);

            Button b2 = new Button(new Vector2(640, 720 - 120), "CharacterSelect/textBox", .71f);
            b2.text = "CLOSE";
            b2.textScale = 1.5f;
            fightObjList.Add(b2);
            partyButton = b2;
        }

        /// <summary>
        /// Clears getAwayObjList and rebuilds every get-away object, so the handles always point at
        /// objects from the latest call.
        /// </summary>
        public static void GetAwayInitialize()
        {
            // To prevent crashing while getting away a new object must be created instead of calling the same one
            getAwayObjList.Clear();

            Obj h = new Obj(new Vector2(280, 38), "GetAway/HpBG", .6f);
            getAwayObjList.Add(h);
            HpBG = h;

            Obj i = new Obj(HpBG.location, "GetAway/HpFG", .61f);
            getAwayObjList.Add(i);
            HpFG = i;

            Obj bg = new Obj(new Vector2(640, 360), "GetAway/GetAwayBG", .01f);
            getAwayObjList.Add(bg);
            GetAwayBG = bg;

            // The local player Car hides the static Player field, so player.player = true sets a
            // field on this car. Its maxHp is 3500.
            Car player = new Car(new Vector2(200, 360), "GetAway/car", .3f, 150, 100, 450);
            player.player = true;
            player.maxHp = 3500;
            player.TypeUpdate("humvee", 1, Car.Weapon.gun);
            getAwayObjList.Add(player);
            GetAwayCar = player;

            for (int z = 0; z < enemyCar.Length; z++)
            {
                // The cars start just past the right edge, 300 pixels apart, at x 1280, 1580, 1880
                // and 2180. Y is 200 plus Roll(0, 500), which is between 200 and 699.
                Car car = new Car(new Vector2((z * 300) + 1280, 200 + Items.Roll(0, 500)), "GetAway/car", .3f, 150, 75);
                car.weapon = Car.Weapon.laser;
                getAwayObjList.Add(car);
                enemyCar[z] = car;

                // Each index gets a fixed type, level number and weapon. Indices 0 to 2 are cars
                // at 1, 2 and 3, and index 3 is a truck at 2.
                if (z == 0)
                {
                    car.TypeUpdate("car", 1, Car.Weapon.gun);
                }
                else if (z == 1)
                {
                    car.TypeUpdate("car", 2, Car.Weapon.laser);
                }
                else if (z == 2)
                {
                    car.TypeUpdate("car", 3, Car.Weapon.laser);
                }
                else if (z == 3)
                {
                    car.TypeUpdate("truck", 2, Car.Weapon.gun);
                }
            }

            for (int z = 0; z < GetAwayLine1.Length; z++)
            {
                // Five pairs of lines, all starting at x -200, left of the view. GetAwayLine1 is
                // on y 200 and GetAwayLine2 on y 500.
                Obj c = new Obj(new Vector2(-200, 200), "GetAway/roadLine", .2f);
                GetAwayLine1[z] = c;
                getAwayObjList.Add(c);

                c = new Obj(new Vector2(-200, 500), "GetAway/roadLine", .2f);
                GetAwayLine2[z] = c;
                getAwayObjList.Add(c);
            }
        }

        /// <summary>
        /// Fills huntObjList without clearing it.
        /// </summary>
        public static void HuntInitialzie()
        {
            Obj h = new Obj(new Vector2(640, 360), "Hunt/huntBG", .1f);
            huntObjList.Add(h);
            huntBG = h;

            Obj aim = new Obj(new Vector2(1280 - 260, 720 - 70), "Hunt/ashoot", .5f);
            huntObjList.Add(aim);
            aShoot = aim;

            Button huntEnd = new Button(new Vector2(1280/2, 720 - 70), "CharacterSelect/textBox", .8f);
            huntEnd.text = "End Hunt";
            huntEnd.color = Color.White;
            huntObjList.Add(huntEnd);
            hButton = huntEnd;

            for (int i = 0; i < animal.Length; i++)
            {
                // All five animals are created at the origin with the same sprite.
                huntEnd = new Button(Vector2.Zero, "Hunt/cow", .0f, 210, 160, 280, 60, 3);
                huntObjList.Add(huntEnd);
                animal[i] = huntEnd;
            }

            for (int i = 0; i < huntObjBG.Length; i++)
            {
                // Six background pieces, all created at the origin.
                Obj j = new Obj(Vector2.Zero, "Hunt/huntObjBG", .0f, 800, 500);
                huntObjList.Add(j);
                huntObjBG[i] = j;
            }
        }

        /// <summary>
        /// Fills optionsObjList. Close, Save, Resolution Change and Menu form a 2x2 grid at x 485
        /// and 795, and y 585 and 665.
        /// </summary>
        public static void OptionsInitialize()
        {
            Button option = new Button(new Vector2(485, 585), "CharacterSelect/textBox", .8f);
            option.text = "Close";
            option.color = Color.DarkGreen;
            optionsObjList.Add(option);
            optionButton[0] = option;

            option = new Button(new Vector2(485, 665), "CharacterSelect/textBox", .8f);
            option.text = "Save";
            option.color = Color.DarkGreen;
            optionsObjList.Add(option);
            optionButton[1] = option;

            option = new Button(new Vector2(795, 585), "CharacterSelect/textBox", .8f);
            option.text = "Resolution Change";
            option.color = Color.DarkGreen;
            optionsObjList.Add(option);
            optionButton[2] = option;

            option = new Button(new Vector2(795, 665), "CharacterSelect/textBox", .8f);
            option.text = "Menu";
            option.color = Color.DarkGreen;
            optionsObjList.Add(option);
            optionButton[3] = option;

            // Three lines centred at x 640, at y 150, 400 and 500.
            for (int i = 0; i < rollerLine.Length; i++)
            {
                option = new Button(new Vector2(0, 0), "Options/line", .5f);

                if (i == 0)
                {
                    option.location = new Vector2(1280/2, 150);
                }
                else if (i == 1)
                {
                    option.location = new Vector2(1280 / 2, 400);
                }
                else if (i == 2)
                {
                    option.location = new Vector2(1280 / 2, 500);
                }

                option.color = Color.DarkRed;
                optionsObjList.Add(option);
                rollerLine[i] = option;

                // Each scroller starts at the centre of its line, matching the line's Y, so the
                // line must be placed first.
                Obj scrollbar = new Obj(new Vector2(1280 / 2, rollerLine[i].location.Y), "Options/scroller", .6f);
                scrollbar.color = Color.DarkGreen;
                optionsObjList.Add(scrollbar);
                roller[i] = scrollbar;
            }

            for (int i = 0; i < cursorButton.Length; i++)
            {
                // With 5 buttons, 500 / 5 = 100 (integer division). X is 390 + 50 + 100 * i, which
                // gives 440, 540, 640, 740 and 840: evenly spaced across a 500-pixel band centred
                // on 640.
                option = new Button(new Vector2((1280 /2 - 500/2) + (500 / cursorButton.Length / 2) + ((500 / cursorButton.Length) * i)/* X */, 275/*Y*/), 
                    "Test/cursor", .5f, 80, 100, i * 100);
                optionsObjList.Add(option);
                cursorButton[i] = option;
            }
        }

        /// <summary>
        /// Must run after Initialize, because it loads textures only for objects already in the
        /// lists it walks. It also loads the black texture that Draw uses for the darkness overlay.
        /// </summary>
        public static void LoadContent(ContentManager Content)
        {
            black = Content.Load<Texture2D>("Other/black");

            player.LoadContent(Content);

            foreach (Obj obj in getAwayObjList)
            {
                obj.LoadContent(Content);
            }

            foreach (Obj obj in trailObjList)
            {
                obj.LoadContent(Content);
            }

            foreach (Obj obj in menuObjList)
            {
                obj.LoadContent(Content);
            }

            foreach (Obj obj in optionsObjList)
            {
                obj.LoadContent(Content);
            }
        }

        /// <summary>
        /// Updates each get-away object in list order.
        /// </summary>
        public static void GetAwayUpdate(GameTime gameTime)
        {
            foreach (Obj obj in getAwayObjList)
            {
                obj.Update(gameTime);
            }
        }

        /// <summary>
        /// Advances the event timer before anything else, and only while trailSpeed is above 0.
        /// Then it updates the player, then each trail object in list order.
        /// </summary>
        public static void TrailUpdate(GameTime gameTime)
        {
            if (trailSpeed > 0)
            {
                eventIntervalTimer++;
            }
                       
            player.Update(gameTime);

            foreach (Obj obj in trailObjList)
            {
                obj.Update(gameTime);
            }
        }

        public static void MenuUpdate(GameTime gameTime)
        {
            player.Update(gameTime);

            foreach (Obj obj in menuObjList)
            {
                obj.Update(gameTime);
            }
        }

        /// <summary>
        /// Updates only the player. No object list is walked here.
        /// </summary>
        public static void CharacterSelectUpdate(GameTime gameTime)
        {
            
            player.Update(gameTime);
        }

        public static void FightUpdate(GameTime gameTime)
        {
            player.Update(gameTime);

            foreach (Obj obj in fightObjList)
            {
                obj.Update(gameTime);
            }
        }

        public static void HuntUpdate(GameTime gameTime)
        {
            player.Update(gameTime);

            foreach (Obj obj in huntObjList)
            {
                obj.Update(gameTime);
            }
        }

        public static void OptionsUpdate(GameTime gameTime)
        {
            player.Update(gameTime);

            foreach (Obj obj in optionsObjList)
            {
                obj.Update(gameTime);
            }
        }

        /// <summary>
        /// Draws the player, then every object in all six lists, whichever scene is running. A list
        /// that has not been filled simply draws nothing.
        /// </summary>
        public static void Draw(SpriteBatch spriteBatch)
        {
            player.Draw(spriteBatch);

            foreach (Obj obj in getAwayObjList)
            {
                obj.Draw(spriteBatch);
            }

            foreach (Obj obj in trailObjList)
            {
                obj.Draw(spriteBatch);
            }

            foreach (Obj obj in menuObjList)
            {
                obj.Draw(spriteBatch);
            }

            foreach (Obj obj in fightObjList)
            {
                obj.Draw(spriteBatch);
            }

            foreach (Obj obj in huntObjList)
            {
                obj.Draw(spriteBatch);
            }

            foreach (Obj obj in optionsObjList)
            {
                obj.Draw(spriteBatch);
            }

            // Only used for darkness and lightness effects
            if (darkness.A > 0)
            {
                // Stretches the black texture over darknessRectangle, tinted by darkness and at
                // layer depth 0.8, so it extends 500 pixels past each edge of the 1280x720 area.
                spriteBatch.Draw(black, darknessRectangle, Window, darkness, 0, Vector2.Zero, SpriteEffects.None, .8f);
            }
        }

        /// <summary>
        /// The upper bound is excluded, so Roll(0, 500) returns 0 to 499. If low equals high it
        /// returns low, and if low is greater than high, Random.Next throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static int Roll(int low, int high)
        {
            return random.Next(low, high);
        }

        /// <summary>
        /// Tests whether two sprites touch at any pixel where both are non-transparent. Each colour
        /// array must be row-major and exactly match its rectangle's width and height.
        /// </summary>
        public static bool IntersectsPixel(Rectangle rect1, Color[] data1,  Rectangle rect2, Color[] data2) 
        { 
            // These four values bound the overlap. If the rectangles do not overlap, top is at
            // least bottom or left is at least right, the loops never run, and the method returns
            // false.
            int top = Math.Max(rect1.Top, rect2.Top); 
            int bottom = Math.Min(rect1.Bottom, rect2.Bottom); 
            int left = Math.Max(rect1.Left, rect2.Left); 
            int right = Math.Min(rect1.Right, rect2.Right); 
 
            for (int y = top; y < bottom; y++) 
            { 
                for (int x = left; x < right; x++) 
                { 
                    // Converts the screen point to each sprite's own pixel index. For example,
                    // with rect1 at (10, 10) and width 4, and the point (12, 12), the index is 2 +
                    // 2 * 4 = 10.
                    Color color1 = data1[(x - rect1.Left) + (y - rect1.Top) * rect1.Width]; 
                    Color color2 = data2[(x - rect2.Left) + (y - rect2.Top) * rect2.Width]; 
 
                    // Stops at the first shared pixel where both alphas are non-zero. Pixels where
                    // either sprite is fully transparent never count.
                    if (color1.A != 0 && color2.A != 0) return true; 
                } 
            } 
            return false; 
        }

        // Every so often an event some will occur
        public static bool EventInterval()
        {
            // Returns true only once the timer exceeds 300, that is, on the first check after 301
            // counted trail updates, and resets it to 0. If no one calls this for a while, the
            // timer keeps climbing and the next call returns true at once.
            if (eventIntervalTimer > 300)
            {
                eventIntervalTimer = 0;
                return true;
            }
            return false;
        }
    }
}
