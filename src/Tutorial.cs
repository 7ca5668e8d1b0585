/*
 * Runs a guided tutorial on the trail screen. Start resets the shared Items objects and the step
 * counter. Update runs once per frame: it handles trail button clicks, sets pace and day speed,
 * runs the text, popup, inventory, options, store and bar handlers, and then lets StepUpdate move
 * through steps 0 to 18. Most steps disable the buttons and re-enable one, so the player can press
 * only the control the step asks for, and the trail moves and the sky clock turns only in steps 5,
 * 8, 13 and 16. Popups, menus, the bar and the store set daySpeed and Items.trailSpeed to 0 when
 * opened, and their end methods set daySpeed back to 1.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TrailOfFearsPC
{
    class Tutorial
    {
        /// <summary>
        /// Size of the black panel drawn from Items.black behind the stats text at statPosition.
        /// Its layer depth of .001 is the lowest that Draw uses.
        /// </summary>
        Rectangle statBackground = new Rectangle(0, 0, 800, 400);
        Vector2 statPosition = new Vector2(520, 400);

        #region Text Variables
        /// <summary>
        /// Units of travelDistance per displayed kilometre. Draw and every kilometre check divide
        /// by it with integer division, so 2,549 units shows as 50 Km and still matches the "== 50"
        /// tests.
        /// </summary>
        public int travelDistanceConverter = 50;
        /// <summary>
        /// Raised by the exit button (wButton[3]) in Update or by the continue click at step 18.
        /// This class never sets it back to false, not even in Start.
        /// </summary>
        public bool endTutorial;
        /// <summary>
        /// Grows by the same amount as travelDistance in MovementUpdate. EventUpdate starts a
        /// random event once it passes 75 * travelDistanceConverter (3,750) and then zeroes it.
        /// Start seeds it at 2,500, so the first event is 1,250 units, or 25 km, away.
        /// </summary>
        int rndmEventInterval;
        /// <summary>
        /// Cooldown for CharacterAngry. It is set to 200 after an outburst and counts down once per
        /// unpaused CharacterUpdate call, and no further outburst can start until it reaches 0.
        /// </summary>
        int characterAngryBuffer;
        /// <summary>
        /// Typewriter state for popup text. TextBoxDraw resets it and wraps the text into
        /// parsedText, TextWriting reveals parsedText into typedText over time, and Draw prints
        /// typedText inside TextRectangle.
        /// </summary>
        bool TextBoxOn;
        string TextBoxText; 
        /// <summary>
        /// Inner text area of Items.writeBlock, inset 30 pixels on each side. ParseText wraps
        /// against its Width, which OptionsButton widens to 600 while the options menu is open and
        /// OptionsMenuEnd restores.
        /// </summary>
        Rectangle TextRectangle;
        string parsedText;
        string typedText;
        /// <summary>
        /// Kept as a double so that fractions of a character built up over short frames are not
        /// lost. Only its integer part is used to cut the substring.
        /// </summary>
        double typedTextLength;
        /// <summary>
        /// Milliseconds per revealed character. A value of 0 makes TextWriting show the whole text
        /// at once.
        /// </summary>
        int delayInMilliseconds;
        bool isDoneDrawing;
        #endregion
        #region Pop Up Varibles

        public bool fightWin;
        public bool huntStart;
        /// <summary>
        /// Progress along the trail in raw units. MovementUpdate adds the speed on each moving
        /// frame, PopUp adds 1, and LoadPlacement rewinds and replays it.
        /// </summary>
        public int travelDistance;
        #endregion
        #region Sprites/Text
        Texture2D background;
        Rectangle backgroundRectangle;
        Rectangle backgroundRectangle2;
        SpriteFont font;
        SpriteFont compFont;
        Rectangle nameBox;
        /// <summary>
        /// Screen positions for four name labels. LoadContent places each 75 pixels below its
        /// Items.charBG entry and pushes entries 0 and 2 left and 1 and 3 right by 40.
        /// </summary>
        public Vector2[] namePosition = new Vector2[4];
        bool inCity;
        /// <summary>
        /// Armed at kilometre 150 in TravelingEncounters. EncounterUpdate opens the cave popup once
        /// and disarms it, and LoadPlacement disarms it when the road object has already passed.
        /// </summary>
        bool encounter;
        enum EnterCave { None, CultLeader }
        EnterCave enterCave;
        enum City { SaltLakeCity, Denver, Springfield, Memphis, Tupelo, Troy, Bainbridge, Tallahassee, Jacksonville, CapeCanaveral, Elevator, None }
        /// <summary>
        /// Current stop on the route. It picks the store stock in BuyScreenStart, the name in
        /// CityUpdate, whether IsCity counts it as a city, and the bar layout in StartBar.
        /// </summary>
        City city = City.SaltLakeCity;
        string cityName;
        SpriteFont cityFont;
        bool trading;
        Texture2D tradingPost;
        Rectangle tradeRectangle;
        Vector2 tradingPage;

        /// <summary>
        /// True when ItemUpdate finds a fez item in the inventory. The one-button PopUp then lays
        /// the fez sprite over matching pictures.
        /// </summary>
        bool fez;

        int foodUsage;
        int waterUsage;
        int randomPopUp;
        /// <summary>
        /// Bad-event pressure for EventRoll. It grows by 1 per call and is cleared only when the
        /// mechanical check fires, so it raises the chance of a health event over time.
        /// </summary>
        int badPopUp;
        /// <summary>
        /// Totals for the event rolls. ItemUpdate starts the medical and mechanical totals from
        /// Items.medical and Items.mechanical and adds each slot's modifier to them.
        /// </summary>
        int medicalItems;
        int mechanicalItems;
        int luckItems;
        int fightingItems;
        int moralItems;
        /// <summary>
        /// Total quantity of roach items, recounted by ItemUpdate. Zero forces Crawling in Update
        /// and turns off RoachDeath and BrokenHarness.
        /// </summary>
        int roachNumber;
        #endregion
        #region Stealing
        public bool startGetAway;
       /// <summary>
       /// Number of times the player was caught stealing in the current city. Under 2, the store
       /// opens; from 2 on, the store button runs bScrewOff. CityUpdate zeroes it outside a city.
       /// </summary>
       public int stealingCaught;
        #endregion
        #region Popups
        bool inBar;

        /// <summary>
        /// True while a popup window is open. Update, the menus, the bar and EventRoll test it so
        /// that no second window opens over it, and it freezes the day clock.
        /// </summary>
        bool popUp;
        bool timeStop = false;

        Texture2D scruffy;
        string scruffyString;
        Texture2D cave;
        string caveString;
        Texture2D sick;
        string dysentery;
        Texture2D bandits;
        string banditEncounter;
        Texture2D lost;
        string lostString;

        Texture2D shopKeep;
        Texture2D cultLeader;
        Texture2D limbBroken;
        Texture2D weatherEvent;
        Texture2D trunk;
        Texture2D roachDeath;
        Texture2D poison;
        Texture2D none;
        Texture2D prostitute;
        Texture2D pinkGuy;
        Texture2D spider;
        Texture2D bartender;
        Texture2D dib;
        Texture2D impaled;
        Texture2D roachRun;
        Texture2D death;
        #endregion
        #region Equiping Varibles
        Item equip;
        bool equiping;
        public int elevator;
        #endregion
        #region Button Clicking and enums

        /// <summary>
        /// Meaning given to a popup button by ButtonShow. ButtonUpdate uses it to choose the
        /// handler when that button is clicked.
        /// </summary>
        public enum ButtonState { continueOn, caveEnter, putBack, screwOff, caveEnterCult, fightCultLeader, runCultLeader, banditRun };
        /// <summary>
        /// Parallel to Items.button: entry i holds the action of Items.button[i]. It is sized in
        /// LoadContent and filled by ButtonShow.
        /// </summary>
        public ButtonState[] buttonState;
        #endregion
        #region Inventory Variables
        /// <summary>
        /// Visible inventory window. X is the first slot index and Y the last, starting at (0, 9)
        /// and moving by 5 on each arrow click.
        /// </summary>
        Vector2 itemsPage;
        bool itemsMenu;
        #endregion
        #region Vehicle Option Variables
        bool optionsMenu;
        #endregion
        #region Trail Movement Variables
        /// <summary>
        /// daySpeed used while waiting out lost days or resting. DayEnd then adds .7 * 30 = 21
        /// degrees per call, so a day passes in 18 calls instead of the 515 needed at daySpeed 1.
        /// </summary>
        public int idleDaySpeed = 30; 

        /// <summary>
        /// Shared by the inventory and store scrolling. While set, the page arrows are hidden and
        /// Items.Camera moves by iCamSpeed each frame until the target slot reaches its stop
        /// position.
        /// </summary>
        bool iMoving;
        int iCamSpeed;
        /// <summary>
        /// Tells which of the two walkBG tiles leads in WalkBGUpdate. It flips each time the
        /// leading tile's left edge passes x 1280.
        /// </summary>
        bool walkScreenChange;
        #endregion
        #region Stats
        public int food;
        public int water;
        public string foodExplanation;
        public string waterExplanation;
        #endregion
        
        #region Statistics & Stats
        /// <summary>
        /// Speed chosen by pace: 4 Breakneck, 2 Steady, 1 Crawling, 0 Resting, Stopped or Over
        /// Encumbered. It is tripled while roach food is active. Closing menus, popups and events
        /// copies it into Items.trailSpeed.
        /// </summary>
        public int spd = 0;
        public string foodRationSize = "Adequate";
        public string waterRationSize = "Quenching";
        public string pace = "Stopped";
        public string temperature = "Warm";
        public string Weather = "Sunny";

        public string paceExplanation;

        /// <summary>
        /// Multiplier for the sky clock in DayEnd: 0 freezes time, 1 is normal and idleDaySpeed
        /// runs days fast.
        /// </summary>
        float daySpeed = 1;
        int roll;
        #endregion

        /// <summary>
        /// Days the party must wait. It comes from breakdowns, flat tires or events; while it is
        /// above 0, Update forces pace Waiting, and DayEnd lowers it by one each day.
        /// </summary>
        public int looseDays;
        /// <summary>
        /// Fight request fields. StartFight fills them and raises startFight, and whatever reads
        /// startFight takes the enemy name, frame row, damage, HP, slash flag and prize from here.
        /// </summary>
        public bool startFight;
        public string newEnemy;
        public int newEnemyFrameRow;
        public int newEnemyDmg;
        public int newEnemyHp;
        public bool newSlash;
        public int prize;
        public int scavenge;
        /// <summary>
        /// Current tutorial step, 0 to 18. Start resets it, StepUpdate advances it, and Update and
        /// Resume read it to decide when the trail moves and which pictures to restore.
        /// </summary>
        int step;

        public void Initialize()
        {
            Items.Initialize();
        }

        /// <summary>
        /// Loads fonts and textures and derives layout from Items objects, so Items.writeBlock,
        /// Items.button and Items.charBG must exist before this runs.
        /// </summary>
        public void LoadContent(ContentManager Content)
        {
            equip = new Item(Vector2.Zero, "Trail/items", 0, false);
            equip.LoadContent(Content);
            cityFont = Content.Load<SpriteFont>("Other/cityFont");
            font = Content.Load<SpriteFont>("Other/font");
            compFont = Content.Load<SpriteFont>("Other/buttonFont");
            background = Content.Load<Texture2D>("Test/window");
            backgroundRectangle = new Rectangle(0, 0, background.Width, background.Height);
            backgroundRectangle2 = new Rectangle(0, 0, 520, 720);
            tradingPost = Content.Load<Texture2D>("Trail/shop");
            tradeRectangle = new Rectangle(0, 0, tradingPost.Width, tradingPost.Height);

            scruffy = Content.Load<Texture2D>("Trail/scruffy");
            scruffyString = "You find scruffy sitting in a cave. He is all dead and shit. He had a porno mag and a broom by his side. But he doesnt need it anymore.";
            cave = Content.Load<Texture2D>("Trail/cave");
            caveString = "You find a cave with something inside it on the side of the road.";
            sick = Content.Load<Texture2D>("Trail/sick");
            bandits = Content.Load<Texture2D>("Trail/bandits");
            banditEncounter = "You encounter a group of bandits";
            lost = Content.Load<Texture2D>("Trail/lost");
            lostString = "YO YOUR  LOST MUTHA FUCKA";



            cultLeader = Content.Load<Texture2D>("Trail/cultLeader");
            limbBroken = Content.Load<Texture2D>("Trail/broken");
            trunk = Content.Load<Texture2D>("Trail/trunk");
            weatherEvent = Content.Load<Texture2D>("Trail/weather");
            roachDeath = Content.Load<Texture2D>("Trail/roachdeath");
            poison = Content.Load<Texture2D>("Trail/poison");
            none = Content.Load<Texture2D>("Test/noDrawing");
            shopKeep = Content.Load<Texture2D>("Trail/shopKeep");
            impaled = Content.Load<Texture2D>("Trail/impaled");
            roachRun = Content.Load<Texture2D>("Trail/roachEscape");
            death = Content.Load<Texture2D>("Trail/sick");
            

            Obj writeBlock = Items.writeBlock;
            // writeBlock.location is treated as the sprite centre, so half the frame is taken off
            // and 30 pixels added. For a 600 by 400 block centred at (640, 360), this gives the
            // box (370, 190, 540, 340).
            TextRectangle = new Rectangle((int)(writeBlock.location.X - writeBlock.frameWidth / 2) + 30, (int)(writeBlock.location.Y - writeBlock.frameHeight / 2) + 30, writeBlock.frameWidth - 60, writeBlock.frameHeight - 60);
            // One entry per popup button, so ButtonShow and ButtonUpdate can index buttonState by
            // the button's position in Items.button.
            buttonState = new ButtonState[Items.button.Length];

            // namePosition has 4 entries, so this loop relies on Items.charBG having no more than
            // 4 elements.
            for (int i = 0; i < Items.charBG.Length; i++)
            {
                namePosition[i] = new Vector2(Items.charBG[i].location.X, Items.charBG[i].location.Y + 75);
            }

            namePosition[0].X -= 40;
            namePosition[2].X -= 40;
            namePosition[1].X += 40;
            namePosition[3].X += 40;

            nameBox = new Rectangle(0, 0, 130, 25);
        }

        public void Start()
        {
            // Start restarts the tutorial from the first picture. It resets the step, gives the
            // tutorial character full mood, and sets a party of one, so DayEnd's rations cost 1, 2
            // or 3 units a day.
            step = 0;
            Items.tutorialCharacter.mood = 255;
            Items.tutorialCharacter.alive = true;
            Items.partyMembers = 1;

            // All regular characters and their backgrounds are hidden so that only the tutorial
            // character and charBG[0] appear.
            foreach (Obj c in Items.character)
            {
                c.alive = false;
            }
            foreach (Obj c in Items.walkBG)
            {
                // The walk background and the city sprites are put back on their default frame
                // rows. Resume later compares walkBG[0].frameRow with 360 to choose the cave
                // music.
                c.frameRow = 180;
            }
            foreach (Obj c in Items.charBG)
            {
                c.alive = false;
            }
            Items.charBG[0].alive = true;

            MakeAllButtonsUnusable();
            foreach (Character c in Items.character)
            {
                c.mood = 0;
            }
            city = City.SaltLakeCity;
            Items.cityFG.frameRow = 360;
            Items.cityBG.frameRow = 360;
            // The counters for distance, days, waiting and events are zeroed, and the city and
            // road sprites are parked at x 2000.
            rndmEventInterval = travelDistanceConverter * 50;
            looseDays = 0;
            Items.day = 0;            
            travelDistance = 0;            
            Items.eventIntervalTimer = 0;
            Items.cityBG.location = new Vector2(2000, 215);
            Items.cityFG.location = Items.cityBG.location;
            Items.roadObj.location.X = 2000;
            Items.events.location.X = 1500;
            Items.events.choice = EventClass.Choice.None;
            Items.events.on = false;
            // Resume runs ItemUpdate, which may set Over Encumbered. The pace is then forced to
            // Stopped, and the second ItemUpdate gets the last word, so an overweight party still
            // ends up Over Encumbered.
            Resume();
            pace = "Stopped";
            Items.trailSpeed = 0;
            ItemUpdate();
        }

        /// <summary>
        /// Re-enters the trail scene, at start or after returning from another screen. It shows all
        /// trail sprites, picks the music, re-applies the vehicle layout, resets the camera,
        /// restores an open event box, and recounts the inventory.
        /// </summary>
        public void Resume()
        {
            Items.charBG[0].alive = true;
            MakeAllButtonsUnusable();
            Items.tutorialCharacter.alive = true;
            // Row 360 is the underground row that ElevatorUpdate gives the walk backgrounds, so
            // the cave music plays when resuming below ground.
            if (Items.walkBG[0].frameRow == 360)
            {
                Sounds.SongChangeStart("cave4");
            }
            else
            {
                Sounds.SongChangeStart("trailwalking");
            }
            // Re-applies the current vehicle so the car, wheels and maxWeight match Items.vehicle.
            VehicleChange(Items.vehicle);

            Items.Camera = Vector2.Zero;
            Items.car.alive = true;

            Items.walkSky.alive = true;

            for (int i = 0; i < Items.walkBG.Length; i++)
            {
                Items.walkBG[i].alive = true;
            }
            for (int i = 0; i < Items.wheel.Length; i++)
            {
                Items.wheel[i].alive = true;
            }

            for (int i = 0; i < Items.roach.Length; i++)
            {
                Items.roach[i].alive = true;
            }

            for (int i = 0; i < Items.wButton.Length; i++)
            {
                Items.wButton[i].alive = true;
            }

            Items.cityBG.alive = true;
            Items.cityFG.alive = true;

            Items.map.alive = true;

            Items.roadObj.alive = true;

            Items.events.alive = true;
            // An event still waiting for a choice gets its box back, along with the fight result
            // in fightWin.
            if (Items.events.choosing)
            {
                Items.events.eventBox.alive = true;
                Items.events.fightWin = fightWin;
            }
            ItemUpdate();

            // Step 15 is reached right after step 14 starts the bandit fight. When the trail
            // resumes, the fight picture is swapped for stepPic[13] and its continue button.
            if (step == 15)
            {
                Items.stepPic[11].alive = false;
                Items.stepContinue.alive = true;
                Items.stepPic[13].alive = true;
                Items.stepContinue.location = new Vector2(640, 450);
            }
        }

        public void Update(GameTime gameTime)
        {
            // Each trail and city button acts only when no popup, menu, store, bar or event choice
            // is open. The inventory button does not test itemsMenu, because ItemMenuSart hides
            // the trail buttons while the inventory is open.
            if (Items.wButton[0].clicked && !popUp && !optionsMenu && !trading && !inBar && !Items.events.choosing)
            {
                ItemMenuSart();
            }
            if (Items.cButton[2].clicked && !popUp && !itemsMenu && !trading && !inBar && !Items.events.choosing && !optionsMenu)
            {
                Scavenge();
            }
            if (Items.cButton[1].clicked && !popUp && !itemsMenu && !trading && !inBar && !Items.events.choosing && !optionsMenu)
            {
                StartBar();
            }
            if (Items.wButton[3].clicked && !popUp && !itemsMenu && !trading && !inBar && !Items.events.choosing && !optionsMenu)
            {
                endTutorial = true;
            }

            // Without roaches, the pace drops to Crawling at speed 1, except while waiting,
            // resting or overloaded. Only spd changes here; Items.trailSpeed picks it up when a
            // menu or popup next closes.
            if (roachNumber <= 0 && pace != "Waiting" && pace != "Resting" && pace != "Over Encumbered")
            {
                pace = "Crawling";
                spd = 1;
            }

            // Roach food lasts for Items.roachFoodTimer moving frames. When it runs out, spd is
            // halved with integer division and applied, so a tripled Steady pace of 6 drops to 3,
            // and 3 drops to 1.
            if (Items.trailSpeed > 0 && Items.roachFoodTimer > 0)
            {
                Items.roachFoodTimer--;
                if (Items.roachFoodTimer == 0)
                {
                    spd = spd / 2;
                    Items.trailSpeed = spd;
                }
            }

            // frameRow 76 marks the truck sprite and 0 the car. A mismatch means Items.vehicle has
            // changed, for example after buying a truck, so the layout is rebuilt.
            if (Items.vehicle == "truck" && Items.car.frameRow != 76)
            {
                VehicleChange("truck");
            }
            else if (Items.vehicle == "car" && Items.car.frameRow != 0)
            {
                VehicleChange("car");
            }

            // Open windows win over everything and freeze the day. Otherwise lost days force
            // Waiting at idleDaySpeed with the trail stopped.
            if (popUp || itemsMenu || optionsMenu || Items.events.choosing)
            {
                daySpeed = 0;
            }
            else if (looseDays > 0)
            {
                pace = "Waiting";
                daySpeed = idleDaySpeed;
                Items.trailSpeed = 0;
            }
            else if (pace == "Waiting" && looseDays <= 0)
            {
                // When the lost days run out, the party leaves at Steady: speed 2, normal day
                // speed.
                pace = "Steady";
                spd = 2;
                Items.trailSpeed = spd;
                daySpeed = 1;
            }
            else if (pace == "Resting")
            {
                daySpeed = idleDaySpeed;
            }

            // Update order: shared trail update, typewriter, popup buttons, inventory, options,
            // store, then movement, the bar and the tutorial step. OptionsButton runs before
            // StepUpdate, so the step sees the same click that the menu handled.
            Items.TrailUpdate(gameTime);
            TextWriting(gameTime);
            ButtonUpdate();
            ItemMenuUpdate();
            OptionsButton();
            TradingUpdate();            
            // Only these steps wait for the trail to move: for water to run out (5) or for the sky
            // to reach 100, 200 or 350 (8, 13, 16). In the other steps, distance and the day clock
            // stand still.
            if (step == 5 || step == 8 || step == 13 || step == 16)
            {
                MovementUpdate(Items.trailSpeed);
                DayEnd();
            }           
            BarUpdate();
            StepUpdate();

            // charBG[0] is tinted orange while steps 9 to 14 run and red after step 14.
            if (step <= 14 && step >= 9)
            {
                Items.charBG[0].color = new Color(155, 100, 0);
            }
            if (step > 14)
            {
                Items.charBG[0].color = Color.Red;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // The black strip at depth .485 sits just under the window frame at .5, filling the
            // 520 by 720 area at the top left.
            spriteBatch.Draw(Items.black, Vector2.Zero, backgroundRectangle2, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, .485f);
            spriteBatch.Draw(background, Vector2.Zero, backgroundRectangle, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, .5f);

            Items.Draw(spriteBatch);

            // Typed popup text is drawn only while a popup is open and no event choice box is
            // showing, starting at the top left of TextRectangle.
            if (popUp && typedText != null && !Items.events.choosing)
            {
                spriteBatch.DrawString(font, typedText, new Vector2(TextRectangle.X, TextRectangle.Y), Color.Black, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0.91f);
                
            }
            
            spriteBatch.DrawString(font, "", new Vector2(650, 400), Color.Black, 0, new Vector2(0, 0), 1, SpriteEffects.None, 1f);
            // Kilometres come from integer division of travelDistance by travelDistanceConverter,
            // so the readout steps once per 50 units.
            spriteBatch.DrawString(compFont, "Travel Distance: " + travelDistance / travelDistanceConverter + " Km\nPace:     " + pace + " \nFood:     " + food + " / " + foodRationSize + "\nWater:  " + water + " / " + waterRationSize + "\nWeight: " + Items.weight + " / " + Items.maxWeight + "KG\nKeys:  " + Items.keys + "           Day:  " + Items.day + "\nProfession: " + Items.profession, new Vector2(545, 425), Color.DarkGreen, 0, new Vector2(0, 0), 1, SpriteEffects.None, .6f);
            spriteBatch.Draw(Items.black, statPosition, statBackground, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, .001f);
            #region Items Menu Drawing
            if (itemsMenu)
            {

                spriteBatch.DrawString(compFont, "INVENTORY", new Vector2(640, 50), Color.White, 0, font.MeasureString("INVENTORY") / 2, 2, SpriteEffects.None, .71f);
                spriteBatch.DrawString(compFont, "Keys:   " + Items.keys + "\nWeight: " + Items.weight + " / " + Items.maxWeight, new Vector2(850, 30), Color.DarkGreen, 0, new Vector2(0, 0), 1, SpriteEffects.None, .72f);

                if (equiping)
                {
                    spriteBatch.DrawString(compFont, "CHOOSE WHO GETS THE " + equip.text, new Vector2(640, 100), Color.Orange, 0, compFont.MeasureString("CHOOSE WHO GETS THE " + equip.text) / 2, 2, SpriteEffects.None, .75f);
                    for (int i = 0; i < Items.equipButton.Length; i++)
                    {
                        // Only the first five equip buttons are checked. A dead character i gets a
                        // DEAD label under a fixed button: 0 under 4, 1 under 3, 2 under 1, 3
                        // under 0 and 4 under 2.
                        if (i <= 4)
                        {
                            if (!Items.character[i].living)
                            {
                                if (i == 0)
                                {
                                    spriteBatch.DrawString(compFont, "DEAD", new Vector2(Items.equipButton[4].location.X, 500), Color.Red, 0, compFont.MeasureString("DEAD") / 2, 2, SpriteEffects.None, 1);

                                }
                                if (i == 1)
                                {
                                    spriteBatch.DrawString(compFont, "DEAD", new Vector2(Items.equipButton[3].location.X, 500), Color.Red, 0, compFont.MeasureString("DEAD") / 2, 2, SpriteEffects.None, 1);

                                }
                                if (i == 2)
                                {
                                    spriteBatch.DrawString(compFont, "DEAD", new Vector2(Items.equipButton[1].location.X, 500), Color.Red, 0, compFont.MeasureString("DEAD") / 2, 2, SpriteEffects.None, 1);

                                }
                                if (i == 3)
                                {
                                    spriteBatch.DrawString(compFont, "DEAD", new Vector2(Items.equipButton[0].location.X, 500), Color.Red, 0, compFont.MeasureString("DEAD") / 2, 2, SpriteEffects.None, 1);

                                }
                                if (i == 4)
                                {
                                    spriteBatch.DrawString(compFont, "DEAD", new Vector2(Items.equipButton[2].location.X, 500), Color.Red, 0, compFont.MeasureString("DEAD") / 2, 2, SpriteEffects.None, 1);

                                }
                            }
                        }
                    }
                }
            }
            #endregion
            if (optionsMenu)
            {
                spriteBatch.DrawString(compFont, "REGULATE", new Vector2(640, 75), Color.DarkGreen, 0, font.MeasureString("REGULATE") / 2, 2, SpriteEffects.None, .86f);
                // Each group label sits above the first button of its row (oButton 0, 3 and 6),
                // lifted by one button height plus 15 pixels.
                spriteBatch.DrawString(compFont, "Pace:  " + pace, new Vector2(100, Items.oButton[0].location.Y - Items.oButton[0].frameHeight - 15), Color.DarkGreen, 0, Vector2.Zero, 1.5f, SpriteEffects.None, .86f);
                spriteBatch.DrawString(compFont, "Rations:  " + foodRationSize, new Vector2(100, Items.oButton[3].location.Y - Items.oButton[0].frameHeight - 15), Color.DarkGreen, 0, Vector2.Zero, 1.5f, SpriteEffects.None, .86f);
                spriteBatch.DrawString(compFont, "Water:  " + waterRationSize, new Vector2(100, Items.oButton[6].location.Y - Items.oButton[0].frameHeight - 15), Color.DarkGreen, 0, Vector2.Zero, 1.5f, SpriteEffects.None, .86f);      
                
                // ParseText wraps the explanation against TextRectangle.Width, which is 600 while
                // this menu is open. The null checks matter because ParseText splits its argument.
                if (paceExplanation != null)
                {
                    spriteBatch.DrawString(compFont, ParseText(paceExplanation), new Vector2(650, Items.oButton[0].location.Y - Items.oButton[0].frameHeight + 33), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, .86f); 
                }
                if (foodExplanation != null)
                {
                    spriteBatch.DrawString(compFont, ParseText(foodExplanation), new Vector2(650, Items.oButton[3].location.Y - Items.oButton[0].frameHeight + 33), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, .86f);               
                }
                if (waterExplanation != null)
                {
                    spriteBatch.DrawString(compFont, ParseText(waterExplanation), new Vector2(650, Items.oButton[6].location.Y - Items.oButton[0].frameHeight + 33), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, .86f);                  
                }
            }
            #region Trading Screen Drawing
            if (trading)
            {
                
                // The store picture is drawn at depth .7 with a black copy of the same rectangle
                // at .68 under it.
                spriteBatch.Draw(tradingPost, tradeRectangle, tradeRectangle, Color.White, 0, Vector2.Zero, SpriteEffects.None, .7f);
                spriteBatch.Draw(Items.black, tradeRectangle, tradeRectangle, Color.White, 0, Vector2.Zero, SpriteEffects.None, .68f);
                spriteBatch.DrawString(compFont, "Keys:  " + Items.keys, new Vector2(925, 555), Color.DarkGreen, 0, new Vector2(0, 0), 1.25f, SpriteEffects.None, .71f);
                spriteBatch.DrawString(compFont, "Weight:  " + Items.weight + " / " + Items.maxWeight, new Vector2(925, 590), Color.DarkGreen, 0, new Vector2(0, 0), 1.25f, SpriteEffects.None, .71f);
            }
            #endregion
            #region City DrawString
            if (inCity)
            {
                // The city name is drawn twice, 5 pixels apart, in dark red and black at adjacent
                // depths, both centred on their measured size.
                spriteBatch.DrawString(cityFont, cityName ?? "", new Vector2(900, 75), Color.DarkRed, 0, cityFont.MeasureString(cityName ?? "") / 2, 1, SpriteEffects.None, .411f);
                spriteBatch.DrawString(cityFont, cityName ?? "", new Vector2(905, 75), Color.Black, 0, cityFont.MeasureString(cityName ?? "") / 2, 1, SpriteEffects.None, .41f);
            }
            #endregion
        }

        /// <summary>
        /// Locks the trail screen: every object in Items.trailObjList whose exact type is Button
        /// becomes unusable, and so do all item discard buttons. The exit button (wButton[3]) and
        /// stepContinue are then turned back on, so those two stay usable after every step change.
        /// </summary>
        public void MakeAllButtonsUnusable()
        {
            foreach (Obj c in Items.trailObjList)
            {
                // GetType equality matches Button itself and not subclasses, so objects of derived
                // types keep their useable value.
                if (c.GetType() == typeof(Button))
                {
                    Button b = (Button)c;
                    b.useable = false;
                }
                // These statements sit inside the loop, so they run once per listed object and not
                // at all when Items.trailObjList is empty.
                foreach (Item i in Items.itemSlot)
                {
                    i.bDiscard.useable = false;
                }
                Items.wButton[3].useable = true;
                Items.wButton[3].color = Color.Red;
                Items.wButton[3].textColor = Color.Red;
                Items.stepContinue.textColor = Color.DarkGreen;
                Items.stepContinue.useable = true;
                Items.stepContinue.color = Color.DarkGreen;
            }

        }

        public void StepUpdate()
        {           
            // Each step shows its picture and waits for one event. On that event it advances step,
            // locks the buttons, swaps the picture and enables the next control. Steps 0, 6, 7,
            // 14, 15, 17 and 18 wait for stepContinue.
            if (step == 0)
            {
                Items.stepPic[0].alive = true;
                Items.stepContinue.alive = true;
                Items.stepContinue.location = new Vector2(640, 430);
                if (Items.stepContinue.clicked)
                {
                    step++;
                    MakeAllButtonsUnusable();
                    Items.stepPic[0].alive = false;
                    Items.stepContinue.alive = false;
                    Items.stepPic[1].alive = true;

                    // The options button (wButton[1]) is the next control. OptionsButton opens the
                    // menu when it is clicked, and step 1 advances on the same click.
                    Items.wButton[1].useable = true;
                    Items.wButton[1].color = Color.DarkGreen;
                    Items.wButton[1].textColor = Color.DarkGreen;
                }
            }
            else if (step == 1)
            {
                // The tutorial then walks through the options menu: Steady (oButton[1]) at step 2,
                // Sips water (oButton[8]) at step 3, and Back (oButton[10]) at step 4.
                if (Items.wButton[1].clicked)
                {
                    MakeAllButtonsUnusable();
                    Items.stepPic[1].alive = false;
                    Items.oButton[1].useable = true;
                    Items.oButton[1].color = Color.White;
                    Items.oButton[1].textColor = Color.Black;
                    Items.stepPic[2].alive = true;                    
                    step++;
                }
            }
            else if (step == 2)
            {
                if (Items.oButton[1].clicked)
                {
                    MakeAllButtonsUnusable();
                    Items.stepPic[2].alive = false;
                    Items.oButton[8].useable = true;
                    Items.oButton[8].color = Color.White;
                    Items.oButton[8].textColor = Color.Black;
                    Items.stepPic[3].alive = true;                     
                    step++;
                }
            }
            else if (step == 3)
            {
                if (Items.oButton[8].clicked)
                {
                    MakeAllButtonsUnusable();
                    Items.stepPic[3].alive = false;
                    Items.oButton[10].useable = true;
                    Items.oButton[10].color = Color.White;
                    Items.oButton[10].textColor = Color.Black;
                    Items.stepPic[4].alive = true;
                    step++;
                }
            }
            else if (step == 4)
            {
                // Back also closes the menu through OptionsButton in the same frame. The sky jumps
                // to 300 so the first day ends after about (360 - 300) / .7 = 86 moving frames.
                if (Items.oButton[10].clicked)
                {
                    Items.oButton[8].clicked = false;
                    MakeAllButtonsUnusable();
                    Items.walkSky.rotation = 300;
                    Items.stepPic[4].alive = false;
                    step++;
                }
            }
            else if (step == 5)
            {                
                // With Sips and a party of one, DayEnd uses 1 water a day and switches to
                // Dehydration once water drops below 1. That switch is what this step waits for.
                if (waterRationSize == "Dehydration")
                {
                    Items.stepPic[5].alive = true;
                    Items.stepContinue.alive = true;
                    Items.stepContinue.location = new Vector2(1107, 600);
                    step++;                    
                }
            }
            else if (step == 6)
            {
                if (Items.stepContinue.clicked)
                {
                    step++;
                    MakeAllButtonsUnusable();
                    Items.stepPic[5].alive = false;
                    Items.stepPic[6].alive = true;
                    Items.stepContinue.location = new Vector2(685, 505);
                }
            }
            else if (step == 7)
            {
                if (Items.stepContinue.clicked)
                {
                    step++;
                    MakeAllButtonsUnusable();
                    Items.stepPic[6].alive = false;
                    Items.stepContinue.alive = false;
                }
            }
            else if (step == 8)
            {
                // DayEnd wraps the sky at 360, so after the dehydration day the rotation is
                // counted from near 0 again. The next stop comes once it reaches 100.
                if (Items.walkSky.rotation >= 100)
                {
                    step++;
                    MakeAllButtonsUnusable();
                    Items.stepPic[7].alive = true;
                    // The inventory button (wButton[0]) is unlocked. Step 9 advances when it opens
                    // the inventory.
                    Items.wButton[0].useable = true;
                    Items.wButton[0].color = Color.DarkGreen;
                    Items.wButton[0].textColor = Color.DarkGreen;
                }
            }
            else if (step == 9)
            {
                if (Items.wButton[0].clicked)
                {
                    step++;
                    MakeAllButtonsUnusable();
                    Items.stepPic[7].alive = false;
                    Items.stepPic[8].alive = true;                    
                }
            }

            else if (step == 10)
            {
                // The use button of inventory slot 3 advances the tutorial and unlocks equip
                // button 2, which Equip labels for the tutorial character.
                if (Items.itemSlot[3].bUse.clicked) //bUse
                {
                    step++;
                    MakeAllButtonsUnusable();
                    Items.stepPic[8].alive = false;
                    Items.equipButton[2].useable = true;
                    Items.equipButton[2].color = Color.DarkGreen;                    
                    Items.stepPic[9].alive = true;
                }
            }
            else if (step == 11)
            {
                // EquipButtonUpdate runs earlier in the same Update and already equips the item on
                // this click. The step only unlocks the inventory's back button (iButton[2]).
                if (Items.equipButton[2].clicked) 
                {
                    step++;
                    MakeAllButtonsUnusable();
                    Items.stepPic[9].alive = false;
                    Items.stepPic[10].alive = true;
                    Items.iButton[2].useable = true;
                    Items.iButton[2].color = Color.DarkGreen;
                    Items.iButton[2].textColor = Color.DarkGreen;
                    
                }
            }
            else if (step == 12)
            {
                if (Items.iButton[2].clicked)
                {
                    step++;
                    MakeAllButtonsUnusable();
                    Items.stepPic[10].alive = false;
                    // After the inventory closes, the weapon is moved to 85 pixels right of and 55
                    // above the tutorial character and shrunk to .75.
                    Items.tutorialCharacter.weapon.location = new Vector2(Items.tutorialCharacter.location.X + 85, Items.tutorialCharacter.location.Y - 55);
                    Items.tutorialCharacter.weapon.scale = .75f;
                }
            }
            else if (step == 13)
            {
                if (Items.walkSky.rotation >= 200)
                {
                    step++;
                    MakeAllButtonsUnusable();
                    Items.stepPic[11].alive = true;
                    Items.stepContinue.alive = true;
                    Items.stepContinue.location = new Vector2(640, 450);
                }
            }
            else if (step == 14)
            {
                if (Items.stepContinue.clicked)
                {
                    step++;
                    MakeAllButtonsUnusable();
                    Items.stepPic[11].alive = false;
                    Items.stepContinue.alive = true;
                    Items.stepPic[13].alive = true;
                    Items.stepContinue.location = new Vector2(640, 450);
                    // Starts a fight with "Bandits" on enemy frame row 5, 0 damage, 0 HP, no slash
                    // and prize 1. Only the fight fields and startFight are set here; Resume
                    // restores the step pictures on return.
                    StartFight("Bandits", 5, 0, 0, false, 1);

                }
            }
            else if (step == 15)
            {
                if (Items.stepContinue.clicked)
                {
                    step++;
                    MakeAllButtonsUnusable();
                    Items.stepPic[13].alive = false;
                    Items.stepContinue.alive = false;
                    

                }
            }
            else if (step == 16)
            {
                // At sky 350 the tutorial character dies and the closing pictures follow. Steps 17
                // and 18 then lead to endTutorial.
                if (Items.walkSky.rotation >= 350)
                {
                    step++;
                    MakeAllButtonsUnusable();
                    Items.stepPic[14].alive = true;
                    Items.stepContinue.alive = true;
                    Items.stepContinue.location = new Vector2(640, 450);
                    Items.tutorialCharacter.Death();
                }
            }
            else if (step == 17)
            {
                if (Items.stepContinue.clicked)
                {
                    step++;
                    MakeAllButtonsUnusable();
                    Items.stepPic[14].alive = false;
                    Items.stepPic[15].alive = true;
                    Items.stepContinue.location = new Vector2(640, 575);
                    
                }
            }
            else if (step == 18)
            {
                if (Items.stepContinue.clicked)
                {
                    endTutorial = true;
                }
            }
        }

        /// <summary>
        /// Stores the enemy setup in the public fight fields and raises startFight. No fight runs
        /// here; the fields are read by code outside this method.
        /// </summary>
        public void StartFight(string enemyName, int whatEnemy, int enemyDamage, int enemyHP, bool willItSlash, int newPrize)
        {
            startFight = true;
            newEnemy = enemyName;
            newEnemyFrameRow = whatEnemy;
            newEnemyDmg = enemyDamage;
            newEnemyHp = enemyHP;
            newSlash = willItSlash;
            prize = newPrize;
        }

        /// <summary>
        /// Hands the prize to Items.events after a fight, but only when no event choice is active.
        /// fightWin decides between WonPrize and LostPrize, and the prize amount comes from the
        /// last StartFight.
        /// </summary>
        public void GivePrize(string enemyName)
        {
            if (Items.events.choice == EventClass.Choice.None)
            {
                if (fightWin)
                {
                    Items.events.WonPrize(enemyName, prize);
                }
                else
                {
                    Items.events.LostPrize(enemyName, prize);
                }
            }
        }

        public void FightEnd(bool winLose)
        {
        }

        /// <summary>
        /// Only raises the startGetAway flag; bbanditRun sets the same flag directly.
        /// </summary>
        public void StartGetAway()
        {

            startGetAway = true;

        }

        public void StartHunt()
        {
            huntStart = true;
        }

        /// <summary>
        /// Advances the trail by speed units. Distance and the event counter grow, the map marker,
        /// roach animation and wheel angles follow, and WalkBGUpdate scrolls the scenery by half
        /// the speed.
        /// </summary>
        public void MovementUpdate(int speed)
        {
            travelDistance += speed;
            rndmEventInterval += speed;

            // The map marker counts in steps of 20 km, using integer division: travelDistance
            // 5,000 is 100 km and gives marker value 5.
            Items.map.travelDistance = travelDistance / travelDistanceConverter / 20;

            // The roach animation interval shrinks as speed grows: 90 / 1 = 90, 90 / 2 = 45, 90 /
            // 4 = 22 and 90 / 6 = 15 with integer division. Speed 0 sets 0 to avoid dividing by
            // zero.
            if (speed != 0)
            {
                for (int i = 0; i < Items.roach.Length; i++)
                {
                    Items.roach[i].interval = 90 / speed;
                }
            }
            else
            {
                for (int i = 0; i < Items.roach.Length; i++)
                {
                    Items.roach[i].interval = 0;
                }
            }
            for (int i = 0; i < Items.wheel.Length; i++)
            {
                Items.wheel[i].rotation -= speed;
                // Wheels turn backwards by the speed each frame. Adding 360 once the angle reaches
                // 0 or less keeps it in (0, 360], e.g. 3 minus 4 gives 359.
                if (Items.wheel[i].rotation <= 0)
                {
                    Items.wheel[i].rotation += 360;
                }
            }
            WalkBGUpdate();
        }

        /// <summary>
        /// Opens the popup window: time and the trail stop, the screen darkens to alpha 225, the
        /// picture and text blocks appear, and TextBoxDraw starts typing the text. No buttons are
        /// added here; the overloads add them.
        /// </summary>
        public void PopUp(Texture2D picture, string text)
        {
            // daySpeed and trailSpeed are zeroed here. EndPopUp later restores daySpeed to 1 and
            // trailSpeed to spd.
            daySpeed = 0;
            popUp = true;
            Items.trailSpeed = 0;
            travelDistance++;
            popUp = true;


            Items.darkness.A = 225;
            Items.writeBlock.alive = true;


            Items.pictureBlock.alive = true;
            Items.pictureBlock.texture = picture;
            Items.pictureOutline.alive = true;
            

            TextBoxDraw(text);
        }

        public void PopUp(Texture2D picture, string text, ButtonState button1)
        {
            PopUp(picture, text);

            // A single button is centred at (640, 650). The fez is only laid over the sick and
            // lost pictures, which AddFez checks.
            ButtonShow(button1, Items.button[0], new Vector2(640, 650));

            if (fez)
            {
                AddFez();
            }
        }

        public void PopUp(Texture2D picture, string text, ButtonState button1, ButtonState button2)
        {
            PopUp(picture, text);

            // Two buttons are centred around x 640. The first sits half a frameWidth plus 20 to the
            // left, and the second a frameWidth plus 40 after it.
            Vector2 t1 = new Vector2(640 - (Items.button[0].frameWidth / 2 + 20), 650);
            ButtonShow(button1, Items.button[0], t1);
            // With a frameWidth of 200, the first button sits at x 520 and the second at 760. This
            // form does not call AddFez.
            t1.X += Items.button[0].frameWidth + 40;

            ButtonShow(button2, Items.button[1], t1);
        }

        /// <summary>
        /// Closes the popup: every popup button is killed, the darkness and picture blocks go away,
        /// the fez is hidden, daySpeed returns to 1 and the trail resumes at spd.
        /// </summary>
        public void EndPopUp()
        {
            daySpeed = 1;

            for (int i = 0; i < Items.button.Length; i++)
            {
                Items.button[i].Kill();
            }

            popUp = false;

            Items.darkness.A = 0;

            Items.writeBlock.alive = false;

            Items.pictureBlock.alive = false;
            Items.pictureOutline.alive = false;

            Items.trailSpeed = spd;

            Items.fez.alive = false;
        }

        /// <summary>
        /// Positions the fez over the current popup picture. The sick picture gets it at (700, 175)
        /// full size and the lost picture at (830, 115) at .7 scale; any other picture gets no fez.
        /// </summary>
        public void AddFez()
        {
            if (Items.pictureBlock.texture == sick)
            {
                Items.fez.location = new Vector2(700, 175);
                Items.fez.rotation = 0;
                Items.fez.scale = 1;
                Items.fez.alive = true;
            }
            else if (Items.pictureBlock.texture == lost)
            {
                Items.fez.location = new Vector2(830, 115);
                Items.fez.rotation = 0;
                Items.fez.scale = .7f;
                Items.fez.alive = true;
            }

        }

        /// <summary>
        /// Places a popup button, shows it, records its action in buttonState at the button's index
        /// in Items.button, and sets its label. A button not found in Items.button is shown but
        /// gets no recorded action.
        /// </summary>
        public void ButtonShow(ButtonState newButtonState, Button button, Vector2 newPosition)
        {
            button.location = newPosition;
            button.alive = true;

            for (int i = 0; i < Items.button.Length; i++)
            {
                if (button == Items.button[i])
                {
                    buttonState[i] = newButtonState;
                }
            }

            switch (newButtonState)
            {
                case ButtonState.continueOn:
                    button.text = "Continue On";
                    break;
                case ButtonState.caveEnter:
                    button.text = "Enter Cave";
                    break;
                case ButtonState.putBack:
                    button.text = "Put Back";
                    break;
                case ButtonState.screwOff:
                    button.text = "Screw Off!";
                    break;
                case ButtonState.caveEnterCult:
                    button.text = "Enter Cave";
                    break;
                case ButtonState.fightCultLeader:
                    button.text = "Fight";
                    break;
                case ButtonState.runCultLeader:
                    // PopUp sets the picture before calling ButtonShow, so this checks the new
                    // picture: the cave encounter's run button reads "Leave Her", and any other
                    // picture gets "Run".
                    if (Items.pictureBlock.texture == cave)
                    {
                        button.text = "Leave Her";
                    }
                    else
                    {
                        button.text = "Run";
                    }
                    break;
                case ButtonState.banditRun:
                    button.text = "Run!";
                    break;
            }
        }

        /// <summary>
        /// Each clicked popup button runs the handler recorded for its index by ButtonShow. putBack
        /// uses the continueOn handler, so it only closes the popup.
        /// </summary>
        public void ButtonUpdate()
        {
            for (int i = 0; i < Items.button.Length; i++)
            {
                if (Items.button[i].clicked)
                {
                    switch (buttonState[i])
                    {
                        case ButtonState.continueOn:
                            bContinueOn();
                            break;
                        case ButtonState.caveEnter:
                            bCaveEnter();
                            break;
                        case ButtonState.putBack:
                            bContinueOn();
                            break;
                        case ButtonState.screwOff:
                            bScrewOff();
                            break;
                        case ButtonState.caveEnterCult:
                            bcaveEnterCult();
                            break;
                        case ButtonState.fightCultLeader:
                            bfightCultLeader();
                            break;
                        case ButtonState.runCultLeader:
                            brunCultLeader();
                            break;
                        case ButtonState.banditRun:
                            bbanditRun();
                            break;

                    }
                }
            }
        }

        public void bContinueOn()
        {
            EndPopUp();
        }

        /// <summary>
        /// Every follow-up handler calls EndPopUp first to kill the old buttons and reset the
        /// window state; the next PopUp then reopens it with new content.
        /// </summary>
        public void bCaveEnter()
        {
            EndPopUp();
            // A roll of 0 shows scruffy and 1 the cult leader. Any other value leaves no popup
            // open after EndPopUp.
            roll = Items.Roll(0, 2);
            if (roll == 0)
            {
                PopUp(scruffy, scruffyString, ButtonState.continueOn);
            }
            if (roll == 1)
            {
                PopUp(cultLeader, "You have a pleasant conversation with the cult leader.", ButtonState.continueOn);
            }
        }

        /// <summary>
        /// The shopkeeper throws the player out. Items.steal drops by 25, another catch is counted,
        /// and BuyScreenEnd closes the store under the new popup, which leaves the pace Stopped.
        /// </summary>
        public void bScrewOff()
        {
            EndPopUp();

            PopUp(shopKeep, "Get out of here!", ButtonState.continueOn);
            Items.steal -= 25;
            stealingCaught++;
            BuyScreenEnd();
        }

        public void bcaveEnterCult()
        {
            EndPopUp();
            // The cult leader popup gets two buttons, fight and run, which ButtonUpdate routes to
            // bfightCultLeader and brunCultLeader.
            PopUp(cultLeader, Items.character[0].name + " belongs to me. You would be wise to leave her here with me.", ButtonState.fightCultLeader, ButtonState.runCultLeader);
        }

        public void bfightCultLeader()
        {
            EndPopUp();
            // Cult Leader fight: frame row 0, 10 damage, 250 HP, no slash, prize 1.
            StartFight("Cult Leader", 0, 10, 250, false, 1);
        }

        public void brunCultLeader()
        {
            EndPopUp();
            // Running from the cult leader leaves Items.character[0] behind, removing that
            // character through Death(false).
            Items.character[0].Death(false);
        }

        public void bbanditRun()
        {
            EndPopUp();
            startGetAway = true;
        }

        #region Text Writing / Parse Text,etc...

        /// <summary>
        /// Resets the typewriter for new text: nothing typed, not finished, 25 ms per character.
        /// The whole text is wrapped once here, so TextWriting only cuts substrings.
        /// </summary>
        public void TextBoxDraw(String newWrite)
        {
            parsedText = null;
            typedText = null;
            typedTextLength = 0;
            isDoneDrawing = false;
            TextBoxOn = true;
            delayInMilliseconds = 25;
            TextBoxText = newWrite;
            parsedText = ParseText(TextBoxText);
        }

        /// <summary>
        /// Greedy word wrap against TextRectangle.Width, measured with the popup font.
        /// </summary>
        public string ParseText(string write)
        {
            string line = string.Empty;
            string returnString = string.Empty;
            // The text is split on single spaces, so a double space gives an empty word and keeps
            // both spaces. A null argument throws here, which is why Draw checks the explanations
            // for null.
            string[] wordArray = write.Split(' ');

            foreach (string word in wordArray)
            {
                // The width test measures the line plus the next word without its trailing space.
                // If it is too wide, the current line is flushed and the word starts a new line. A
                // word wider than the box is never split, and if it comes first an empty line
                // precedes it.
                if (font.MeasureString(line + word).Length() > TextRectangle.Width)
                {
                    returnString = returnString + line + '\n';
                    line = string.Empty;
                }

                line = line + word + ' ';
            }
            // Every line keeps a trailing space, and the last line is returned unflushed; "" comes
            // back as " ".
            return returnString + line;
        } 

        /// <summary>
        /// Reveals parsedText a little per frame while a text box is active, based on elapsed game
        /// time, so the typing speed does not depend on frame rate.
        /// </summary>
        public void TextWriting(GameTime gameTime)
        {
            if (TextBoxOn)
            {
                if (!isDoneDrawing)
                {
                    if (delayInMilliseconds == 0)
                    {
                        typedText = parsedText;
                        isDoneDrawing = true;
                    }
                    else if (typedTextLength < parsedText.Length)
                    {
                        // At 25 ms per character and about 16.7 ms per frame, each frame adds
                        // about 0.67 characters. After three frames, 2.0 characters show, and a
                        // 100-character text takes about 2.5 seconds.
                        typedTextLength += (gameTime.ElapsedGameTime.TotalMilliseconds / delayInMilliseconds);

                        if (typedTextLength >= parsedText.Length)
                        {
                            // The length is clamped to the text length so Substring never reads
                            // past the end, and the text is marked done.
                            typedTextLength = parsedText.Length;
                            isDoneDrawing = true;
                        }

                        typedText = parsedText.Substring(0, (int)typedTextLength);
                    }
                }
            }
        } 

        #endregion
        #region Inventory Menu

        /// <summary>
        /// Closes the inventory: time and the trail resume at spd, slots and inventory buttons are
        /// hidden, the trail buttons return, and ItemUpdate recounts weight, food, water and
        /// roaches after any changes.
        /// </summary>
        public void ItemMenuEnd()
        {
            daySpeed = 1;
            Items.trailSpeed = spd;

            Items.ItemsBG.alive = false;

            for (int i = 0; i < Items.iButton.Length; i++)
            {
                Items.iButton[i].alive = false;
            }
            for (int i = 0; i < Items.itemSlot.Length; i++)
            {
                Items.itemSlot[i].alive = false;
            }

            for (int i = 0; i < Items.wButton.Length; i++)
            {
                Items.wButton[i].alive = true;
            }

            itemsMenu = false;

            ItemUpdate();
        }

        /// <summary>
        /// Runs only while the inventory is open. It handles equip mode, turns item equip requests
        /// into Equip calls, shows or hides the page arrows, and scrolls the camera between pages.
        /// </summary>
        public void ItemMenuUpdate()
        {
            if (itemsMenu)
            {
                // EquipButtonUpdate runs before the equip scan, so a choice made this frame is
                // applied before any new equip request starts.
                EquipButtonUpdate();
                #region EquipCheck
                foreach (Item c in Items.itemSlot)
                {
                    if (c.equip)
                    {
                        // A slot flagged for equipping hands its type to Equip, then calls
                        // Discard() and clears the flag, so the request is handled once.
                        Equip(c.type);
                        c.Discard();
                        c.equip = false;
                    }
                }
                #endregion

                #region iMoving Buttons
                // The up arrow (iButton[1]) shows only when the window is past the first slot and
                // not scrolling.
                if (itemsPage.X > 0 && !iMoving)
                {
                    Items.iButton[1].alive = true;
                }
                else
                {
                    Items.iButton[1].alive = false;
                }

                // The down arrow needs a filled slot after the window's last index. With 20 slots
                // and page (0, 9), slot 10 must hold an item and 10 < 19.
                if ((itemsPage.Y + 1) < Items.itemSlot.Length - 1 && Items.itemSlot[(int)itemsPage.Y + 1].type != Item.Type.none && !iMoving)
                {
                    Items.iButton[0].alive = true;
                }
                else
                {
                    Items.iButton[0].alive = false;
                }
                #endregion

                #region Button Functions
                if (Items.iButton[2].clicked) //Back Button
                {
                    ItemMenuEnd();
                    Items.Camera = Vector2.Zero;
                }

                // Paging moves the window by 5 slots and starts a camera scroll of 20 pixels per
                // frame, left for down and right for up.
                if (Items.iButton[0].clicked) //Down Arrow
                {
                    itemsPage.X += 5;
                    itemsPage.Y += 5;
                    iMoving = true;
                    iCamSpeed = -20;
                }
                else if (Items.iButton[1].clicked) //Up Arrow
                {
                    itemsPage.X -= 5;
                    itemsPage.Y -= 5;
                    iMoving = true;
                    iCamSpeed = 20;
                }
                #endregion


                #region iMoving Decider
                if (iMoving)
                {
                    Items.Camera.X += iCamSpeed;

                    // Scrolling stops once the new first slot (itemsPage.X) reaches x 300 or less
                    // going down, or x 250 or more going up. The arrows reappear on the next
                    // frame.
                    if ((iCamSpeed < 0 && Items.itemSlot[(int)itemsPage.X].position.X <= 300) || (iCamSpeed > 0 && Items.itemSlot[(int)itemsPage.X].position.X >= 250))
                    {
                        iCamSpeed = 0;
                        iMoving = false;
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Opens the inventory: items can be sold only inside a city, time and the trail stop, the
        /// window starts at slots 0 to 9, and the trail buttons are hidden while the inventory
        /// buttons and slots are shown.
        /// </summary>
        public void ItemMenuSart()
        {
            if (inCity)
            {
                foreach (Item c in Items.itemSlot)
                {
                    c.sellAllowed = true;
                }
            }
            else
            {
                foreach (Item c in Items.itemSlot)
                {
                    c.sellAllowed = false;
                }
            }
            itemsMenu = true;
            daySpeed = 0;
            Items.trailSpeed = 0;
            Items.ItemsBG.alive = true;
            itemsPage = new Vector2(0, 9);

            for (int i = 0; i < Items.iButton.Length; i++)
            {
                Items.iButton[i].alive = true;
            }
            for (int i = 0; i < Items.itemSlot.Length; i++)
            {
                Items.itemSlot[i].alive = true;
            }

            for (int i = 0; i < Items.wButton.Length; i++)
            {
                Items.wButton[i].alive = false;
            }
        }

        #endregion
        #region Items

        /// <summary>
        /// Rebuilds all inventory totals from scratch from the item slots: weight is the sum of
        /// weight times quantity, food and water are the summed quantities of flagged items, and
        /// roachNumber is the sum of roach quantities.
        /// </summary>
        public void ItemUpdate()
        {
            Items.weight = 0;
            water = 0;
            food = 0;

            fez = false;

            roachNumber = 0;

            // Medical and mechanical totals restart from the base values in Items before the slot
            // modifiers are added. luckItems and fightingItems are not reset here.
            medicalItems = Items.medical;
            mechanicalItems = Items.mechanical;
            foreach (Item c in Items.itemSlot)
            {
                mechanicalItems += c.mechanicModifier;
                medicalItems += c.medicModifier;
                luckItems += c.luckModifier;
                fightingItems += c.fightingModifier;

                if (c.type == Item.Type.roach)
                {
                    roachNumber += c.quantity;

                }

                if (c.type == Item.Type.fez)
                {
                    fez = true;
                }

                if (c.water)
                {
                    water += c.quantity;
                }
                if (c.food)
                {
                    food += c.quantity;
                }

                Items.weight += c.weight * c.quantity;
            }
            // Over the weight limit, the party stops with pace Over Encumbered and speed 0.
            // Getting back under the limit does not change the pace here; the player picks a new
            // one in options.
            if (Items.weight > Items.maxWeight)
            {
                pace = "Over Encumbered";
                Items.trailSpeed = 0;
                spd = 0;
            }

            // One roach sprite per roach owned, in order: with 2 roaches, roach[0] and roach[1]
            // show and the rest are hidden.
            for (int i = 0; i < Items.roach.Length; i++)
            {
                if (roachNumber >= i + 1)
                {
                    Items.roach[i].alive = true;
                }
                else
                {
                    Items.roach[i].alive = false;
                }
            }

        }

        /// <summary>
        /// Enters equip mode for an item type: the equip preview takes the type, the inventory
        /// buttons and the back button are hidden, and only equip buttons 2 and 5 are shown. Equip
        /// button 2 is labelled for the tutorial character.
        /// </summary>
        public void Equip(Item.Type type)
        {
            Items.wButton[0].clicked = false;
            equiping = true;
            equip.TypeUpdate(type);

            Items.iButton[2].alive = false;
            Items.tEquip.alive = true;
            Items.equipButton[2].alive = true; //tutorial
            Items.equipButton[5].alive = true;
            Items.equipButton[2].text = "Tutoria";
            Items.equipButton[2].textColor = Color.Black;
            Items.tutorialCharacter.EquipWeaponPosition();


            // Item slots stop taking clicks while a target is chosen; EndEquip turns them back on.
            foreach (Item c in Items.itemSlot)
            {
                c.clickAllowed = false;
            }
            foreach (Button c in Items.iButton)
            {
                c.alive = false;
            }
        }

        /// <summary>
        /// Equip button 2 gives the previewed item type to the tutorial character and leaves equip
        /// mode.
        /// </summary>
        public void EquipButtonUpdate()
        {
            if (Items.equipButton[2].clicked)
            {
                Items.tutorialCharacter.Equip(equip.type);
                EndEquip();
            }
        }

        /// <summary>
        /// Leaves equip mode: the inventory buttons come back, every character's weapon returns to
        /// its rest position, the equip buttons and their panel are hidden, and item slots take
        /// clicks again.
        /// </summary>
        public void EndEquip()
        {
            Items.wButton[0].clicked = false;
            Items.iButton[2].alive = true;
            foreach (Button c in Items.iButton)
            {
                c.alive = true;
            }
            equiping = false;
            foreach (Character c in Items.character)
            {
                c.ResetWeaponPosition();
            }

            foreach (Button c in Items.equipButton)
            {
                c.alive = false;
            }

            foreach (Item c in Items.itemSlot)
            {
                c.clickAllowed = true;
            }
            foreach (Button c in Items.iButton)
            {
                c.alive = true;
            }

            Items.tEquip.alive = false;
        }

        #endregion
        #region Vehicle Options

        /// <summary>
        /// While roach food is active the chosen speed is tripled when the menu closes. Example:
        /// Steady 2 becomes 6. A speed already tripled (3, 6 or 12; the paces are 1, 2 and 4) is
        /// kept, so closing the menu again without a new pace does not triple it again.
        /// </summary>
        public void OptionsMenuEnd()
        {
            if (Items.roachFoodTimer > 0 && spd % 3 != 0)
            {
                spd = spd * 3;
            }

            foreach (Button c in Items.wButton)
            {
                c.alive = true;
            }

            // Overweight wins over the chosen pace: the party stays at Over Encumbered and speed
            // 0.
            if (Items.weight > Items.maxWeight)
            {
                pace = "Over Encumbered";
                spd = 0;
            }


            optionsMenu = false;


            Items.darkness.A = 0;
            Items.trailSpeed = spd;
            Items.optionWindow.alive = false;

            for (int i = 0; i < Items.oButton.Length; i++)
            {
                Items.oButton[i].alive = false;
            }

            // Puts the text width back to the popup size set in LoadContent after the menu used
            // 600.
            TextRectangle.Width = Items.writeBlock.frameWidth - 60;

            daySpeed = 1;
        }

        public void OptionsButton()
        {
            #region Open And Close OptionsMenu
            if (Items.wButton[1].clicked && !popUp && !itemsMenu && !trading && !inBar && !Items.events.choosing && !optionsMenu)
            {
                if (!optionsMenu)
                {
                    // Opening the menu widens the wrap width to 600 for the explanations, darkens
                    // the screen, stops the trail and the clock, and swaps the trail buttons for
                    // the option buttons.
                    TextRectangle.Width = 600;
                    optionsMenu = true;


                    Items.darkness.A = 225;
                    Items.trailSpeed = 0;
                    Items.optionWindow.alive = true;

                    for (int i = 0; i < Items.oButton.Length; i++)
                    {
                        Items.oButton[i].alive = true;
                    }

                    daySpeed = 0;

                    foreach (Button c in Items.wButton)
                    {
                        c.alive = false;
                    }
                }
            }

            #endregion
            if (optionsMenu)
            {

                #region Update Configures Text

                // The explanation follows the current pace string. Waiting has no branch, so the
                // previous text stays.
                if (pace == "Crawling")
                {
                    paceExplanation = "The slowest speed to travel. Crawling will take you the most time to get where you are going but also the safest.";
                }
                else if (pace == "Steady")
                {
                    paceExplanation = "Slightly faster than crawling. A steady pace is the best for someone who wants a little bit of safety and speed.";
                }
                else if (pace == "Breakneck")
                {
                    paceExplanation = "Breakneck is the fastest speed. Throw safety to the curb and leave anyone behind who can't keep up.";
                }
                else if (pace == "Resting")
                {
                    paceExplanation = "You are currently resting. Resting increased you and your parties mood and health. To start moving again select new speed.";
                }
                else if (pace == "Over Encumbered")
                {
                    paceExplanation = "You have way to much stuff to fit inside your vehicle. You need to sell or discard items to start moving again.";
                }
                else if (pace == "Stopped")
                {
                    paceExplanation = "You are not moving right now. To start moving select a speed.";
                }

                if (waterRationSize == "Copious")
                {
                    waterExplanation = "You have plenty of water and everyone mood increases slightly. Everyone in the party drinks 3 gallons of water each.";
                }
                else if (waterRationSize == "Quenching")
                {
                    waterExplanation = "You have a descent amount of water and everyones mood doesn't change. Everyone in the party drinks 2 gallons of water each.";
                }
                else if (waterRationSize == "Sips")
                {
                    waterExplanation = "You have barely any water and everyones mood drops slightly. Everyone in your party drinks 1 gallons of water each.";
                }
                else if (waterRationSize == "Dehydration")
                {
                    waterExplanation = "You and your party dont have any water and everyone is getting frustrated. You need to find water soon or you will all die.";
                }
                if (foodRationSize == "Filling")
                {
                    foodExplanation = "You have plenty of food for everyone and their mood increases slightly. Everyone in the party eats 3 food items each.";
                }
                else if (foodRationSize == "Adequate")
                {
                    foodExplanation = "You have a descent amount of food and everyones mood doesn't change. Everyone in the party eats 2 food items each.";
                }
                else if (foodRationSize == "Crumbs")
                {
                    foodExplanation = "You have barely any food and everyones mood drops slightly. Everyone in your party eats 1 food items each.";
                }
                else if (foodRationSize == "Starving")
                {
                    foodExplanation = "You and your party dont have any food and everyone is getting frustrated. You need to find more food soon or you will all die.";
                }

                #endregion
                #region Pace Button Update

                // A larger spd means faster trail movement. Items labels oButton[0] Breakneck and
                // oButton[2] Crawling.
                if (Items.oButton[0].clicked) //Breakneck
                {
                    // The pace is taken from the button's own text, so the Crawling, Steady and
                    // Breakneck checks elsewhere depend on those labels.
                    pace = Items.oButton[0].text;
                    spd = 4;
                }
                if (Items.oButton[1].clicked) //Steady
                {
                    pace = Items.oButton[1].text;
                    spd = 2;
                }
                if (Items.oButton[2].clicked) //Crawling
                {
                    pace = Items.oButton[2].text;
                    spd = 1;
                }
                #endregion
                #region Food Button Update

                if (Items.oButton[3].clicked) //Filling
                {
                    foodRationSize = Items.oButton[3].text;
                }
                if (Items.oButton[4].clicked) //Adequate
                {
                    foodRationSize = Items.oButton[4].text;
                }
                if (Items.oButton[5].clicked) //Crumbs
                {
                    foodRationSize = Items.oButton[5].text;
                }
                #endregion
                #region Water Button Update

                if (Items.oButton[6].clicked) //Copious
                {
                    waterRationSize = Items.oButton[6].text;
                }
                if (Items.oButton[7].clicked) //Quenching
                {
                    waterRationSize = Items.oButton[7].text;
                }
                if (Items.oButton[8].clicked) //Sips
                {
                    waterRationSize = Items.oButton[8].text;
                }
                #endregion
                #region Extra Buttons
                // Rest stops the trail. Update then runs days at idleDaySpeed, and DayEnd raises
                // moods each day while resting.
                if (Items.oButton[9].clicked) //Rest
                {
                    pace = "Resting";
                    spd = 0;
                }

                // Back closes the menu through OptionsMenuEnd, which also applies the roach food
                // tripling and the weight check.
                if (Items.oButton[10].clicked) //Back
                {
                    OptionsMenuEnd();
                }
                #endregion
                // A button is highlighted in SteelBlue when its label matches the current pace,
                // food ration or water ration, or when it is Rest while resting; all others are
                // light blue.
                for (int i = 0; i < Items.oButton.Length; i++)
                {
                    if (Items.oButton[i].text == pace || Items.oButton[i].text == foodRationSize || Items.oButton[i].text == waterRationSize || (pace == "Resting" && Items.oButton[i].text == "Rest"))
                    {
                        Items.oButton[i].color = Color.SteelBlue;
                    }
                    else
                    {
                        Items.oButton[i].color = Color.LightBlue;
                    }
                }
            }
        }

        #endregion
        #region Bar Options
        /// <summary>
        /// Opens the bar unless another window is open. Bar buttons are laid out and shown only for
        /// Salt Lake City; in every case the bar picture shows and time and the trail stop.
        /// </summary>
        public void StartBar()
        {
            if (!popUp && !itemsMenu && !trading && !inBar && !Items.events.choosing && !optionsMenu)
            {
                if (city == City.SaltLakeCity)
                {
                    foreach (Button c in Items.barButton)
                    {
                        c.alive = true;
                    }
                    Items.barButton[0].location = new Vector2(100, 250);
                    Items.barButton[1].location = new Vector2(400, 225);
                    Items.barButton[2].location = new Vector2(575, 200);
                    Items.barButton[3].location = new Vector2(850, 300);
                    Items.barButton[4].location = new Vector2(1200, 175);

                    Items.barButton[5].location = new Vector2(640, 600);


                }


                daySpeed = 0;
                Items.trailSpeed = 0;
                Items.bar.alive = true;
                inBar = true;
            }
        }
        public void BarUpdate()
        {
            if (inBar)
            {
                if (city == City.SaltLakeCity)
                {
                    // Patron clicks open a one-button popup, and only while no popup or event
                    // choice is open. Button 5 leaves the bar through BarEnd.
                    if (!popUp && !Items.events.choosing)
                    {
                        if (Items.barButton[0].clicked)
                        {
                            PopUp(prostitute, "", ButtonState.continueOn);
                        }
                        if (Items.barButton[1].clicked)
                        {
                            PopUp(pinkGuy, "Hi there I can say whatever you want me too.", ButtonState.continueOn);
                        }
                        if (Items.barButton[2].clicked)
                        {
                            PopUp(bartender, "Hi there I can say whatever you want me too.", ButtonState.continueOn);
                        }
                        if (Items.barButton[3].clicked)
                        {
                            PopUp(spider, "Hi there I can say whatever you want me too.", ButtonState.continueOn);
                        }
                        if (Items.barButton[4].clicked)
                        {
                            PopUp(dib, "Hi there I can say whatever you want me too.", ButtonState.continueOn);
                        }
                    }
                }
                if (Items.barButton[5].clicked)
                {
                    BarEnd();
                }
            }
        }

        /// <summary>
        /// Closes the bar: daySpeed returns to 1, the bar buttons and picture are hidden, and
        /// Items.trailSpeed is left as it is.
        /// </summary>
        public void BarEnd()
        {

            daySpeed = 1;
            inBar = false;
            foreach (Button c in Items.barButton)
            {
                c.alive = false;
            }
            Items.bar.alive = false;

        }
        #endregion
        #region Trail Movement

        /// <summary>
        /// Scrolls the trail scenery at half the trail speed. The city sprites, road object and
        /// event marker all move right by trailSpeed * .5, and the two walk background tiles take
        /// turns leading.
        /// </summary>
        public void WalkBGUpdate()
        {
            Items.cityFG.location.X += Items.trailSpeed * .5f;
            Items.cityBG.location.X += Items.trailSpeed * .5f;
            Items.roadObj.location.X += Items.trailSpeed * .5f;
            Items.events.location.X += Items.trailSpeed * .5f;

            if (!walkScreenChange)
            {
                Items.walkBG[0].location.X += Items.trailSpeed * .5f;
                // The trailing tile stays exactly one scaled frame width to the left of the
                // leading one, so the two tiles join without a gap.
                Items.walkBG[1].location.X = Items.walkBG[0].location.X - Items.walkBG[0].frameWidth * Items.walkBG[1].scale;

                // location is the tile centre, so location minus half the scaled width is its left
                // edge. With a 1280-wide frame at scale 1, the switch happens when the centre
                // reaches 1920, i.e. the tile is fully off the right edge.
                if (Items.walkBG[0].location.X - Items.walkBG[0].frameWidth * Items.walkBG[0].scale / 2 >= 1280)
                {
                    walkScreenChange = true;
                }
            }
            else
            {
                // Mirror of the branch above, with tile 1 leading and tile 0 trailing behind it.
                Items.walkBG[1].location.X += Items.trailSpeed * .5f;
                Items.walkBG[0].location.X = Items.walkBG[1].location.X - Items.walkBG[1].frameWidth * Items.walkBG[1].scale;

                if (Items.walkBG[1].location.X - Items.walkBG[1].frameWidth * Items.walkBG[1].scale / 2 >= 1280)
                {
                    walkScreenChange = false;
                }
            }
        }

        public void DayEnd()
        {
            // The sky rotation works as the day clock: .7 * daySpeed degrees per call, so about
            // 515 calls make a day at speed 1 and 18 at idleDaySpeed 30.
            if (!timeStop)
            {
                Items.walkSky.rotation += .7f * daySpeed;
            }

            // At 360 a day passes: lost days count down, resting raises every mood, the day number
            // goes up, 360 is taken off the rotation, and food and water are consumed.
            if (Items.walkSky.rotation >= 360)
            {
                if (looseDays > 0)
                {
                    looseDays--;
                }
                if (pace == "Resting")
                {
                    foreach (Character c in Items.character)
                    {
                        c.ChangeMood(true, 0, 20, 80);
                    }
                }

                Items.day++;
                Items.walkSky.rotation -= 360f;

                waterUsage = 0;
                foodUsage = 0;
                // The ration levels cascade in one pass. If the stock cannot cover a level, the
                // next lower level is tried the same day. With Copious, a party of 1 and 2 water,
                // the need is 3, so the ration drops to Quenching and 2 water are used.
                if (waterRationSize == "Copious")
                {
                    waterUsage = 3 * Items.partyMembers;

                    if (water < waterUsage)
                    {
                        waterUsage = 0;
                        waterRationSize = "Quenching";
                    }
                    else
                    {
                        foreach (Character c in Items.character)
                        {
                            c.ChangeMood(true, 0, 15, 10);
                        }
                    }


                }
                // Quenching needs 2 per member. Without enough water it drops to Sips, which is
                // checked next.
                if (waterRationSize == "Quenching")
                {
                    waterUsage = 2 * Items.partyMembers;
                    if (water < waterUsage)
                    {
                        waterUsage = 0;
                        waterRationSize = "Sips";
                    }
                }
                if (waterRationSize == "Sips")
                {
                    waterUsage = 1 * Items.partyMembers;
                    if (water < waterUsage)
                    {
                        waterUsage = 0;
                        waterRationSize = "Dehydration";
                    }
                    else
                    {
                        foreach (Character c in Items.character)
                        {
                            c.ChangeMood(false, 0, 15, 5);
                        }
                    }
                }
                // Dehydration uses no water but applies the larger mood penalty every day. Nothing
                // here raises the ration again; the player has to pick one in options.
                if (waterRationSize == "Dehydration")
                {
                    foreach (Character c in Items.character)
                    {
                        c.ChangeMood(false, 0, 30, 10);
                    }
                }

                // Food follows the same cascade: Filling 3, Adequate 2 and Crumbs 1 per member,
                // then Starving, which uses nothing and penalises moods.
                if (foodRationSize == "Filling")
                {
                    foodUsage = 3 * Items.partyMembers;
                    if (food < foodUsage)
                    {
                        foodUsage = 0;
                        foodRationSize = "Adequate";
                    }
                    else
                    {
                        foreach (Character c in Items.character)
                        {
                            c.ChangeMood(true, 0, 15, 10);
                        }
                    }
                }
                if (foodRationSize == "Adequate")
                {
                    foodUsage = 2 * Items.partyMembers;
                    if (food < foodUsage)
                    {
                        foodUsage = 0;
                        foodRationSize = "Crumbs";
                    }
                }
                if (foodRationSize == "Crumbs")
                {
                    foodUsage = 1 * Items.partyMembers;
                    if (food < foodUsage)
                    {
                        foodUsage = 0;
                        foodRationSize = "Starving";
                    }
                    else
                    {
                        foreach (Character c in Items.character)
                        {
                            c.ChangeMood(false, 0, 15, 5);
                        }
                    }
                }
                if (foodRationSize == "Starving")
                {
                    foreach (Character c in Items.character)
                    {
                        c.ChangeMood(false, 0, 30, 10);
                    }
                }

                // Empty slots are collected first and discarded after the loop, so the whole pass
                // runs on the slots as they were.
                bool[] discard = new bool[Items.itemSlot.Length];


                for (int i = 0; i < Items.itemSlot.Length; i++)
                {
                    Item c = Items.itemSlot[i];
                    if (c.food)
                    {
                        // Usage is taken from the food slots in order. A slot that covers the rest
                        // keeps the remainder. One that does not is emptied and the shortfall
                        // carries on: with a need of 4 and slots of 3 and 5, the first is emptied,
                        // 1 is carried, and the second keeps 4.
                        foodUsage = c.quantity - foodUsage;
                        if (foodUsage > 0)
                        {
                            c.quantity = foodUsage;
                            foodUsage = 0;
                        }
                        else
                        {
                            discard[i] = true;
                            foodUsage = System.Math.Abs(foodUsage);
                        }
                    }
                    if (c.water)
                    {
                        waterUsage = c.quantity - waterUsage;
                        if (waterUsage > 0)
                        {
                            c.quantity = waterUsage;
                            waterUsage = 0;
                        }
                        else //discard
                        {
                            discard[i] = true;
                            waterUsage = System.Math.Abs(waterUsage);
                        }
                    }
                }
                // A marked slot is discarded in full, including a slot drained exactly to 0.
                for (int i = 0; i < discard.Length; i++)
                {
                    if (discard[i])
                    {
                        Items.itemSlot[i].Discard(Items.itemSlot[i].quantity);
                    }
                }

                // ItemUpdate recounts food, water, weight and roaches after the day's consumption.
                ItemUpdate();
            }
        }

        /// <summary>
        /// Places route features by kilometre. Each test uses integer kilometres, so it holds for
        /// the 50 units of that kilometre, and the objects are placed again on every call until the
        /// next kilometre starts.
        /// </summary>
        public void TravelingEncounters()
        {
            if (travelDistance / travelDistanceConverter == 1)
            {
                // At kilometre 1 the road object is parked off screen at x -500 with a new sprite,
                // and the trail scroll brings it in.
                Items.roadObj.location = new Vector2(-500, 140);
                Items.roadObj.UpdateSprite(200, 110, 170, 0, Items.roadObj.color, 0, 0, Items.roadObj.effect);
            }
            else if (travelDistance / travelDistanceConverter == 150)
            {
                Items.roadObj.location = new Vector2(-500, 117);
                // Kilometre 150 arms the cave encounter that EncounterUpdate opens when the road
                // object reaches x 1000.
                enterCave = EnterCave.CultLeader;
                encounter = true;
                Items.roadObj.UpdateSprite(160, 80, 0, 0, Items.roadObj.color, 0, 0, Items.roadObj.effect);
            }
            else if (travelDistance / travelDistanceConverter == 800)
            {
                // Cities start at x -500 off the left edge and set city, which selects the store,
                // name and sprite row.
                Items.cityBG.location.X = -500;
                Items.cityFG.location.X = -500;
                city = City.Denver;

            }
            else if (travelDistance / travelDistanceConverter == 900)
            {
                Items.roadObj.UpdateSprite(300, 80, 81, 0, Items.roadObj.color, 0, 0, Items.roadObj.effect);
                Items.roadObj.location = new Vector2(-539, 241);
                Items.cityBG.location.X = -500;
                Items.cityFG.location.X = -500;
                city = City.Elevator;
            }
            else if (travelDistance / travelDistanceConverter == 1400)
            {
                // Kilometre 1,400 sets up the second elevator without moving the city sprites.
                Items.roadObj.UpdateSprite(300, 80, 81, 0, Items.roadObj.color, 0, 0, Items.roadObj.effect);
                Items.roadObj.location = new Vector2(-539, 241);
                city = City.Elevator;
            }
            else if (travelDistance / travelDistanceConverter == 1950)
            {
                Items.cityBG.location.X = -500;
                Items.cityFG.location.X = -500;
                city = City.Springfield;
            }
            else if (travelDistance / travelDistanceConverter == 2425)
            {
                Items.cityBG.location.X = -500;
                Items.cityFG.location.X = -500;
                city = City.Memphis;
            }
            else if (travelDistance / travelDistanceConverter == 2575)
            {
                Items.cityBG.location.X = -500;
                Items.cityFG.location.X = -500;
                city = City.Tupelo;
            }
            else if (travelDistance / travelDistanceConverter == 2975)
            {
                Items.cityBG.location.X = -500;
                Items.cityFG.location.X = -500;
                city = City.Troy;
            }
            else if (travelDistance / travelDistanceConverter == 3200)
            {
                Items.cityBG.location.X = -500;
                Items.cityFG.location.X = -500;
                city = City.Bainbridge;
            }
            else if (travelDistance / travelDistanceConverter == 3300)
            {
                Items.cityBG.location.X = -500;
                Items.cityFG.location.X = -500;
                city = City.Tallahassee;
            }
            else if (travelDistance / travelDistanceConverter == 3600)
            {
                Items.cityBG.location.X = -500;
                Items.cityFG.location.X = -500;
                city = City.Jacksonville;
            }
            else if (travelDistance / travelDistanceConverter == 3900)
            {
                Items.cityBG.location.X = -500;
                Items.cityFG.location.X = -500;
                city = City.CapeCanaveral;
            }

        }

        /// <summary>
        /// Runs the placed encounters: the cave popup, the city or elevator sprite rows, and the
        /// elevator state machine.
        /// </summary>
        public void EncounterUpdate()
        {
            // The cave popup fires once, when the armed road object (frame row 0) reaches x 1000.
            // Its two buttons are the leave button (labelled "Leave Her" for this picture) and
            // enter.
            if (Items.roadObj.location.X >= 1000 && Items.roadObj.frameRow == 0 && encounter)
            {
                encounter = false;
                PopUp(cave, "You come across a cave and suddenly without saying anything " + Items.character[0].name + " ran inside the cavern. You stop the car and hear talking inside the cave.", ButtonState.runCultLeader, ButtonState.caveEnterCult);
                enterCave = EnterCave.None;
            }

            // Real cities use sprite row 0 and elevators row 180. The rows are only written when
            // they differ.
            if (IsCity() && Items.cityBG.frameRow != 0)
            {
                Items.cityBG.frameRow = 0;
                Items.cityFG.frameRow = 0;
            }
            else if (city == City.Elevator && Items.cityBG.frameRow != 180)
            {
                Items.cityBG.frameRow = 180;
                Items.cityFG.frameRow = 180;
            }

            // Elevator states: 0 waits for the first elevator, 1 goes down, 2 arrives below, 3 is
            // underground, 4 goes up, 5 arrives above and 6 is done. Reaching x 1010 at an
            // elevator starts a descent from 0 or an ascent from 3.
            if (Items.roadObj.location.X >= 1010 && elevator == 0 && city == City.Elevator)
            {
                elevator = 1;
            }
            if (Items.roadObj.location.X >= 1010 && elevator == 3 && city == City.Elevator)
            {
                elevator = 4;
            }

            // ElevatorUpdate runs only in the moving states 1, 2, 4 and 5.
            if (elevator != 0 && elevator != 3 && elevator != 6)
            {
                ElevatorUpdate();
            }
        }

        /// <summary>
        /// Triggers route events and relays their results: elevator and random events start here,
        /// and event flags become trail speed, day speed, fights, lost days or a store.
        /// </summary>
        public void EventUpdate()
        {
            // At kilometre 890 the elevator event starts, unless Items.events has already shown
            // it. The random event counter restarts, so no random event lands right after it.
            if (travelDistance / travelDistanceConverter == 890 && !Items.events.elevatorShown)
            {
                Items.events.StartEvent(EventClass.Choice.Elevator);
                rndmEventInterval = 0;
            }

            // Underground, the random events come from the underground set.
            if (rndmEventInterval > 75 * travelDistanceConverter)
            {
                if (Items.cityBG.location.X < 0 || Items.cityBG.location.X > Items.car.location.X)  //dont want events to start inside the city
                {
                    if (Items.underground)
                    {
                        rndmEventInterval = 0;
                        Items.events.UGStartRandomEvent();
                    }
                    else
                    {
                        rndmEventInterval = 0;
                        Items.events.StartRandomEvent();
                    }
                }
            }

            // When an event ends, the trail resumes at spd, the inventory is recounted for any
            // item changes, and the clock runs again.
            if (Items.events.end)
            {
                Items.trailSpeed = spd;
                Items.events.end = false;
                ItemUpdate();
                daySpeed = 1;
            }
            if (Items.events.choosing && daySpeed != 0)
            {
                daySpeed = 0;
            }
            // A fight requested by an event is copied into the fight fields through StartFight,
            // and the request flag is cleared so it starts once.
            if (Items.events.fightStart)
            {
                StartFight(Items.events.enemyName, Items.events.whatEnemy, Items.events.enemyDamage, Items.events.enemyHP, Items.events.willItSlash, Items.events.prize);
                Items.events.fightStart = false;
            }

            // Lost days from an event replace the current count instead of adding to it.
            if (Items.events.looseDays > 0)
            {
                looseDays = Items.events.looseDays;
                Items.events.looseDays = 0;
            }

            // An event store uses city None, so BuyScreenStart stocks NoneStore and IsCity treats
            // the stop as a city.
            if (Items.events.openStore)
            {
                Items.events.openStore = false;
                city = City.None;
                BuyScreenStart();
            }
        }

        /// <summary>
        /// Moves the car and its parts through the elevator shaft, one state per call. The party is
        /// held at pace Stopped and speed 0 on every call.
        /// </summary>
        public void ElevatorUpdate()
        {
            pace = "Stopped";
            spd = 0;
            Items.trailSpeed = spd;

            float cSpeed = .4f;

            // State 1, going down: the car, road object, roaches and wheels sink .4 per call while
            // the scene drifts left .3. From the car's usual y of 210, reaching 335 takes about
            // 313 calls.
            if (elevator == 1)
            {
                Items.underground = true;
                MoveWalkWindow(-.3f);
                Items.roadObj.location.Y += cSpeed;
                Items.car.location.Y += cSpeed;

                foreach (Obj c in Items.roach)
                {
                    c.location.Y += cSpeed;
                }
                foreach (Obj c in Items.wheel)
                {
                    c.location.Y += cSpeed;
                }

                if (Items.car.location.Y >= 335)
                {
                    Sounds.SongChangeStart("cave4");
                    elevator = 2;
                    // At the bottom everything jumps up by 330 (car y about 5) to enter from the
                    // top of the cave screen. The walk backgrounds switch to row 360, which Resume
                    // reads as underground.
                    cSpeed = -330;
                    Items.roadObj.location.Y += cSpeed;
                    Items.car.location.Y += cSpeed;

                    foreach (Obj c in Items.roach)
                    {
                        c.location.Y += cSpeed;
                    }
                    foreach (Obj c in Items.wheel)
                    {
                        c.location.Y += cSpeed;
                    }

                    // City is set to SaltLakeCity with the city sprites parked at x 3000 off
                    // screen, and IsCity returns false for it, so no city is active below ground.
                    city = City.SaltLakeCity;
                    Items.cityBG.location.X = 3000;
                    Items.cityFG.location.X = 3000;
                    foreach (Obj c in Items.walkBG)
                    {
                        c.frameRow = 360;
                    }
                }
            }
            else if (elevator == 2)
            {
                // State 2: the car drops .8 per call, with cSpeed back at .4, until y 210. The
                // scene slides right only while the car is at x 1100 or less.
                if (Items.car.location.X <= 1100)
                {
                    MoveWalkWindow(.5f);
                }

                Items.roadObj.location.Y += cSpeed * 2;
                Items.car.location.Y += cSpeed * 2;

                foreach (Obj c in Items.roach)
                {
                    c.location.Y += cSpeed * 2;
                }
                foreach (Obj c in Items.wheel)
                {
                    c.location.Y += cSpeed * 2;
                }

                if (Items.car.location.Y >= 210)
                {
                    elevator = 3;
                }
            }
            else if (elevator == 4)
            {
                // State 4, going up: the car and its parts rise .8 per call while the road object
                // rises .4. From y 210, reaching 50 takes about 200 calls.
                cSpeed = -.4f;
                MoveWalkWindow(-.3f);
                Items.roadObj.location.Y += cSpeed;
                Items.car.location.Y += cSpeed * 2;

                foreach (Obj c in Items.roach)
                {
                    c.location.Y += cSpeed * 2;
                }
                foreach (Obj c in Items.wheel)
                {
                    c.location.Y += cSpeed * 2;
                }

                if (Items.car.location.Y <= 50)
                {
                    Sounds.SongChangeStart("trailwalking");
                    elevator = 5;
                    // At the top everything drops by 290, the trail music and background row 0
                    // return, and the city sprites are lined up 39 pixels right of the road
                    // object.
                    cSpeed = 290;
                    Items.roadObj.location.Y += cSpeed;
                    Items.car.location.Y += cSpeed;

                    foreach (Obj c in Items.roach)
                    {
                        c.location.Y += cSpeed;
                    }
                    foreach (Obj c in Items.wheel)
                    {
                        c.location.Y += cSpeed;
                    }
                    foreach (Obj c in Items.walkBG)
                    {
                        c.frameRow = 0;
                    }

                    Items.cityFG.location.X = Items.roadObj.location.X + 39;
                    Items.cityBG.location.X = Items.roadObj.location.X + 39;
                }
            }
            else if (elevator == 5)
            {
                // State 5: the party is above ground again and rises .4 per call until the road
                // object is back at y 241. The city foreground then switches to row 360 and the
                // elevator rests at state 6.
                Items.underground = false;
                cSpeed = -.4f;
                if (Items.car.location.X <= 1100)
                {
                    MoveWalkWindow(.5f);
                }
                Items.roadObj.location.Y += cSpeed;
                Items.car.location.Y += cSpeed;

                foreach (Obj c in Items.roach)
                {
                    c.location.Y += cSpeed;
                }
                foreach (Obj c in Items.wheel)
                {
                    c.location.Y += cSpeed;
                }

                if (Items.roadObj.location.Y <= 241)
                {
                    elevator = 6;
                    Items.cityFG.frameRow = 360;
                }
            }
        }

        /// <summary>
        /// Tracks whether the car is in a city. Stealing odds and the scavenge count reset outside
        /// a city, the city buttons and name appear inside, and then the encounters and kilometre
        /// placements run.
        /// </summary>
        public void CityUpdate()
        {
            // Outside a city, the steal chance resets to 55 for a thief and 40 for others, and the
            // catch count is cleared. A value of exactly 50 is left alone.
            if (!inCity && Items.steal != 50)
            {
                if (Items.profession == "thief")
                {
                    Items.steal = 55;
                }
                else
                {
                    Items.steal = 40;
                }
                stealingCaught = 0;
            }
            if (!inCity && scavenge > 0)
            {
                scavenge = 0;
            }

            // The car counts as in a city when its collision box lies fully inside the city
            // background's box and the current stop is a real city by IsCity.
            if (Items.cityBG.collisionBox.Contains(Items.car.collisionBox) && IsCity())
            {
                inCity = true;
            }
            else
            {
                inCity = false;
            }

            if (inCity)
            {
                foreach (Button c in Items.cButton)
                {
                    c.alive = true;
                }

                // The store opens only after fewer than 2 catches in this city; from 2 on, the
                // button throws the player out instead.
                if (Items.cButton[0].clicked && !popUp && !optionsMenu && !trading && !itemsMenu && !inBar && !Items.events.choosing)
                {
                    if (stealingCaught < 2)
                    {
                        BuyScreenStart();
                    }
                    else
                    {
                        bScrewOff();
                    }
                }
                if (city == City.Bainbridge)
                {
                    cityName = "Bainbridge, GA";
                }
                else if (city == City.Denver)
                {
                    cityName = "Denver, CO";
                }
                else if (city == City.Memphis)
                {
                    cityName = "Memphis, TN";
                }
                else if (city == City.SaltLakeCity)
                {
                    cityName = "Salt Lake City, UT";
                }
                else if (city == City.Springfield)
                {
                    cityName = "Springfield, MO";
                }
                else if (city == City.Tallahassee)
                {
                    cityName = "Tallahassee, FL";
                }
                else if (city == City.Troy)
                {
                    cityName = "Troy, AL";
                }
                else if (city == City.Tupelo)
                {
                    cityName = "Tupelo, MS";
                }
                else if (city == City.Jacksonville)
                {
                    cityName = "Jacksonville, FL";
                }
                else if (city == City.CapeCanaveral)
                {
                    cityName = "Cape Canaveral, FL";
                }
            }
            else
            {
                foreach (Button c in Items.cButton)
                {
                    c.alive = false;
                }
            }

            EncounterUpdate();
            TravelingEncounters();
        }

        /// <summary>
        /// Named cities and None count as cities; SaltLakeCity and Elevator do not, so CityUpdate
        /// never sets inCity at those stops.
        /// </summary>
        public bool IsCity()
        {
            if (city == City.Bainbridge || city == City.CapeCanaveral || city == City.Denver || city == City.Jacksonville || city == City.Memphis || city == City.None || city == City.Springfield ||
                city == City.Tallahassee || city == City.Troy || city == City.Tupelo)
            {
                return true;
            }
            else return false;
        }
        #endregion
        #region Trading

        /// <summary>
        /// Opens the store: time and the trail stop, the page shows sell slots 0 to 5, the trade
        /// buttons appear, the city buttons are disabled, and the sell slots are restocked for the
        /// current city.
        /// </summary>
        public void BuyScreenStart()
        {
            daySpeed = 0;
            trading = true;
            Items.trailSpeed = 0;
            tradingPage = new Vector2(0, 5);

            foreach (Button c in Items.tButton)
            {
                c.alive = true;
            }
            foreach (Button c in Items.cButton)
            {
                c.disabled = true;
            }


            // Only Salt Lake City, Denver, Springfield and None have stock lists; at other stops
            // the sell slots keep whatever they last held.
            switch (city)
            {
                case City.SaltLakeCity:
                    SaltLakeCityStore();
                    break;
                case City.Denver:
                    DenverCityStore();
                    break;
                case City.Springfield:
                    SpringfieldStore();
                    break;
                case City.None:
                    NoneStore();
                    break;
            }
            foreach (Item c in Items.sellSlot)
            {
                c.alive = true;
            }


        }

        /// <summary>
        /// Stock for a store opened by an event. TypeUpdate receives the item type followed by one
        /// or two numbers for each sell slot.
        /// </summary>
        public void NoneStore()
        {
            Items.sellSlot[0].TypeUpdate(Item.Type.bat, 15);
            Items.sellSlot[1].TypeUpdate(Item.Type.beans, 15, 10);
            Items.sellSlot[2].TypeUpdate(Item.Type.water, 15, 10);
            Items.sellSlot[3].TypeUpdate(Item.Type.wheel, 20);
            Items.sellSlot[4].TypeUpdate(Item.Type.harness, 10);
            Items.sellSlot[5].TypeUpdate(Item.Type.roach, 75);
            Items.sellSlot[6].TypeUpdate(Item.Type.wrench, 10);
            Items.sellSlot[7].TypeUpdate(Item.Type.bandages, 10);
            Items.sellSlot[8].TypeUpdate(Item.Type.cards, 10);
            Items.sellSlot[9].TypeUpdate(Item.Type.bullet, 10);
            Items.sellSlot[10].TypeUpdate(Item.Type.truck, 100);
            Items.sellSlot[11].TypeUpdate(Item.Type.fez, 30);
        }
        public void SaltLakeCityStore()
        {
            Items.sellSlot[0].TypeUpdate(Item.Type.bat, 15);
            Items.sellSlot[1].TypeUpdate(Item.Type.beans, 25, 25);
            Items.sellSlot[2].TypeUpdate(Item.Type.water, 25, 25);
            Items.sellSlot[3].TypeUpdate(Item.Type.wheel, 20);
            Items.sellSlot[4].TypeUpdate(Item.Type.harness, 10);
            Items.sellSlot[5].TypeUpdate(Item.Type.roach, 75);
            Items.sellSlot[6].TypeUpdate(Item.Type.wrench, 10);
            Items.sellSlot[7].TypeUpdate(Item.Type.bandages, 10);
            Items.sellSlot[8].TypeUpdate(Item.Type.dog, 25);
            Items.sellSlot[9].TypeUpdate(Item.Type.cards, 10);
            Items.sellSlot[10].TypeUpdate(Item.Type.bullet, 10);            
            Items.sellSlot[11].TypeUpdate(Item.Type.fez, 50);
        }

        public void DenverCityStore()
        {
            Items.sellSlot[0].TypeUpdate(Item.Type.bat, 15);
            Items.sellSlot[1].TypeUpdate(Item.Type.beans, 25, 25);
            Items.sellSlot[2].TypeUpdate(Item.Type.water, 25, 25);
            Items.sellSlot[3].TypeUpdate(Item.Type.wheel, 20);
            Items.sellSlot[4].TypeUpdate(Item.Type.harness, 10);
            Items.sellSlot[5].TypeUpdate(Item.Type.roach, 75);
            Items.sellSlot[6].TypeUpdate(Item.Type.wrench, 10);
            Items.sellSlot[7].TypeUpdate(Item.Type.bandages, 10);
            Items.sellSlot[8].TypeUpdate(Item.Type.dog, 25);
            Items.sellSlot[9].TypeUpdate(Item.Type.cards, 10);
            Items.sellSlot[10].TypeUpdate(Item.Type.bullet, 10);
            Items.sellSlot[11].TypeUpdate(Item.Type.smoke, 30);
            Items.sellSlot[12].TypeUpdate(Item.Type.roachFood, 10);
            Items.sellSlot[13].TypeUpdate(Item.Type.twinky, 50);
            // Later calls on the same slot replace earlier ones, so slot 13 ends as the truck and
            // slot 11 as the fez.
            Items.sellSlot[13].TypeUpdate(Item.Type.truck, 200);
            Items.sellSlot[11].TypeUpdate(Item.Type.fez, 50);
        }

        public void SpringfieldStore()
        {
            Items.sellSlot[0].TypeUpdate(Item.Type.cards, 2);
            Items.sellSlot[1].TypeUpdate(Item.Type.flashlight, 5);
            Items.sellSlot[2].TypeUpdate(Item.Type.battery, 25);
            Items.sellSlot[3].TypeUpdate(Item.Type.purifier, 50);
            Items.sellSlot[4].TypeUpdate(Item.Type.water, 40, 20);
            Items.sellSlot[5].TypeUpdate(Item.Type.wheel, 30);
            Items.sellSlot[6].TypeUpdate(Item.Type.wrench, 5);
            Items.sellSlot[7].TypeUpdate(Item.Type.beans, 40, 20);
            Items.sellSlot[8].TypeUpdate(Item.Type.dogFood, 40, 20);
            Items.sellSlot[9].TypeUpdate(Item.Type.bandages, 5);
            Items.sellSlot[10].TypeUpdate(Item.Type.harness, 30);
            Items.sellSlot[11].TypeUpdate(Item.Type.roach, 75);
            Items.sellSlot[12].TypeUpdate(Item.Type.bat, 25);
            Items.sellSlot[13].TypeUpdate(Item.Type.fez, 50);
        }

        /// <summary>
        /// Runs the open store: it keeps the weight current, shows the page arrows, scrolls the
        /// camera vertically between pages, handles the inventory and back buttons, and reacts to
        /// stolen items.
        /// </summary>
        public void TradingUpdate()
        {
            if (trading)
            {
                // Weight is recounted every frame so the store readout follows purchases at once.
                Items.weight = 0;
                foreach (Item c in Items.itemSlot)
                {
                    Items.weight += c.weight * c.quantity;
                }


                if (tradingPage.X > 0 && !iMoving)
                {
                    Items.tButton[0].alive = true;
                }
                else
                {
                    Items.tButton[0].alive = false;
                }

                // The down arrow (tButton[3]) needs a stocked sell slot after the page's last
                // index. From page (0, 5), slot 6 must be filled.
                if ((tradingPage.Y + 1) < Items.sellSlot.Length - 1 && Items.sellSlot[(int)tradingPage.Y + 1].type != Item.Type.none && !iMoving)
                {
                    Items.tButton[3].alive = true;
                }
                else
                {
                    Items.tButton[3].alive = false;
                }

                // Pages move by 6 slots; the camera then scrolls 20 pixels per frame, up for the
                // next page and down for the previous one.
                if (Items.tButton[0].clicked)
                {
                    tradingPage.X -= 6;
                    tradingPage.Y -= 6;
                    iMoving = true;
                    iCamSpeed = 20;
                }
                else if (Items.tButton[3].clicked)
                {
                    tradingPage.X += 6;
                    tradingPage.Y += 6;
                    iMoving = true;
                    iCamSpeed = -20;
                }

                #region iMoving Decider
                if (iMoving)
                {
                    Items.Camera.Y += iCamSpeed;

                    // Scrolling stops when the new first slot reaches y 125 or less going down, or
                    // the new last slot reaches y 575 or more going up.
                    if ((iCamSpeed < 0 && Items.sellSlot[(int)tradingPage.X].position.Y <= 125) || (iCamSpeed > 0 && Items.sellSlot[(int)tradingPage.Y].position.Y >= 575))
                    {
                        iCamSpeed = 0;
                        iMoving = false;
                    }
                }
                #endregion

                // The inventory button closes the store and opens the inventory, where items can
                // be sold because the party is in a city.
                if (Items.tButton[1].clicked)
                {
                    BuyScreenEnd();
                    ItemMenuSart();
                }

                if (Items.tButton[2].clicked) //Back
                {
                    BuyScreenEnd();
                }
                foreach (Item c in Items.sellSlot)
                {
                    if (c.stolen)
                    {
                        // The first theft in a city gets a warning popup with put-back and
                        // screw-off buttons and costs 25 steal chance. Any later theft runs
                        // bScrewOff, which closes the store.
                        if (stealingCaught == 0)
                        {
                            PopUp(shopKeep, "You better put that back or I will hurt you...", ButtonState.putBack, ButtonState.screwOff);
                            Items.steal -= 25;
                            stealingCaught++;
                            c.stolen = false;

                        }
                        else
                        {
                            bScrewOff();
                            c.stolen = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Closes the store: it leaves the party stopped with pace Stopped, hides the store,
        /// re-enables the city buttons, resets the camera and recounts the inventory.
        /// </summary>
        public void BuyScreenEnd()
        {
            daySpeed = 1;
            trading = false;
            Items.trailSpeed = 0;
            pace = "Stopped";
            foreach (Button c in Items.tButton)
            {
                c.alive = false;
            }
            foreach (Item c in Items.sellSlot)
            {
                c.alive = false;
            }
            foreach (Button c in Items.cButton)
            {
                c.disabled = false;
            }
            Items.Camera = Vector2.Zero;
            ItemUpdate();
        }
        #endregion
        #region Popup Events Trail

        /// <summary>
        /// Rolls for random misfortune: one health check and one vehicle check. Each needs (100 -
        /// items) + Items.Roll(0, 50) + badPopUp above 150 and no open window.
        /// </summary>
        public void EventRoll()
        {
            // Items.moral is the integer average of the moods over 4: moods 255, 0, 0, 0, 0 give
            // 63.
            Items.moral = 0;
            foreach (Character c in Items.character)
            {
                Items.moral += c.mood;
            }
            Items.moral /= 4;
            badPopUp++;
            // With 10 medical items and badPopUp at 20, the base is 90 + 20 = 110, so the roll
            // must exceed 40. A roll that matches no case opens nothing.
            if ((100 - medicalItems) + Items.Roll(0, 50) + badPopUp > 150 && !popUp && !Items.events.choosing)
            {
                roll = Items.Roll(0, 7);
                if (roll == 0)
                {
                    GetDysentery();
                }
                else if (roll == 1)
                {
                    BrokenLeg();
                }
                else if (roll == 2)
                {
                    RadiationPoisoning();
                }
                else if (roll == 3)
                {
                    Impaled();
                }
                else if (roll == 4)
                {
                    SnakeBite();
                }
                else if (roll == 5)
                {
                    Influenza();
                }
                else if (roll == 6)
                {
                    RoachDeath();
                }
            }
            // If the health check opened a popup, popUp is now true, so this check cannot fire in
            // the same call.
            if ((100 - mechanicalItems) + Items.Roll(0, 50) + badPopUp > 150 && !popUp && !Items.events.choosing)
            {
                // Only the vehicle check clears the pressure counter.
                badPopUp = 0;

                roll = Items.Roll(0, 7);
                if (roll == 0)
                {
                    CarBrokenDown();
                }
                else if (roll == 1)
                {
                    LostAxel();
                }
                else if (roll == 2)
                {
                    FlatTire();
                }
                else if (roll == 3)
                {
                    CarFire();
                }
                else if (roll == 4)
                {
                    BrokenHarness();
                }
                else if (roll == 5)
                {
                    TrunkLeftOpen();
                }
            }
        }

        #region Encounters
        /// <summary>
        /// The fixed encounters are popups with preset pictures and text; only Cave offers a second
        /// button, which leads to bCaveEnter.
        /// </summary>
        public void Cave()
        {
            PopUp(cave, caveString, ButtonState.continueOn, ButtonState.caveEnter);
        }
        public void Lost()
        {
            PopUp(lost, lostString, ButtonState.continueOn);
        }
        public void Bandits()
        {
            PopUp(bandits, banditEncounter, ButtonState.banditRun);
        }
        public void Stranger()
        {
            PopUp(none, "You come across a stranger", ButtonState.continueOn);
        }
        public void LakeEncounter()
        {
            PopUp(none, "You come across a lake", ButtonState.continueOn);
        }
        #endregion
        #region Random Events

        /// <summary>
        /// The chosen member loses 100 plus a roll of up to 50 mood directly and is flagged with
        /// dysentery. CharacterUpdate advances the dysentery timer while the flag is set.
        /// </summary>
        public void GetDysentery()
        {
            Character c = RandomPartyMember();
            dysentery = c.name + " has dysentery";
            PopUp(sick, dysentery, ButtonState.continueOn);
            c.mood -= 100 + Items.Roll(0, 50);
            c.dysentery = true;
        }
        public void BrokenLeg()
        {
            Character c = RandomPartyMember();
            c.ChangeMood(false, 0, 20, 50);
            PopUp(limbBroken, c.name + " breaks " + c.hisHer + " leg", ButtonState.continueOn);
        }
        public void RadiationPoisoning()
        {
            Character c = RandomPartyMember();
            c.ChangeMood(false, 0, 20, 50);
            PopUp(poison, c.name + " contracts radiation poisoning", ButtonState.continueOn);
        }
        public void Impaled()
        {
            Character c = RandomPartyMember();
            // Medical items add to the roll: with 20 medical items, a roll of 30 or more saves the
            // member, and anything lower kills them.
            roll = Items.Roll(0, 100) + medicalItems;
            if (roll >= 50)
            {
                PopUp(impaled, c.name + " got impaled by a tree but you had enough medical supplies and skill to remove it and save " + c.himHer + ".", ButtonState.continueOn);
                c.ChangeMood(false, 0, 50, 50);
            }
            else
            {
                PopUp(impaled, c.name + " got impaled by a tree and you tried to remove it but you could not save " + c.himHer + ".", ButtonState.continueOn);
                c.Death();
            }

        }
        public void SnakeBite()
        {
            // The event runs only if one of the first four characters is alive. A failed roll
            // makes the bitten member hurt a different member.
            if (Items.character[0].alive || Items.character[1].alive || Items.character[2].alive || Items.character[3].alive)
            {
                Character c = RandomPartyMember();

                roll = Items.Roll(0, 100) + medicalItems;
                if (roll >= 50)
                {
                    PopUp(poison, c.name + " got bitten by a snake but you were able to heal the poison before anything major happened", ButtonState.continueOn);
                    c.ChangeMood(false, 0, 0, 25);
                }
                else
                {
                    // The victim is drawn with the bitten member excluded; if no other of the four
                    // is living, character 4 is used.
                    Character c2 = RandomPartyMember(c);
                    PopUp(poison, c.name + " got bitten by a snake and was poisoned and went mentally insane for a short period and stabbed " + c2.name, ButtonState.continueOn);

                    c2.ChangeMood(false, 0, 50, 50);
                    c.ChangeMood(false, 0, 0, 25);
                }
            }
        }
        public void Influenza()
        {
            Character c = RandomPartyMember();

            c.ChangeMood(false, 0, 0, 40);
            // The influenza flag drives the timers in CharacterUpdate and lets it spread to others
            // there.
            c.influenza = true;
            PopUp(sick, c.name + " has caught influenza", ButtonState.continueOn);

        }
        public void RoachDeath()
        {
            if (roachNumber > 0)
            {
                PopUp(roachDeath, "One of your roachs has died", ButtonState.continueOn);
                // Discard() is called on every roach slot, then the roaches are recounted, which
                // also hides their sprites.
                foreach (Item c in Items.itemSlot)
                {
                    if (c.type == Item.Type.roach)
                    {
                        c.Discard();
                    }
                }
                ItemUpdate();
            }
        }

        public void CarBrokenDown()
        {
            roll = Items.Roll(0, 2) + 1;
            PopUp(trunk, "Your car is broken and it will take " + roll + " days to get back on the road.", ButtonState.continueOn);
            // The repair days go into looseDays, and Update holds the party at Waiting with fast
            // days until DayEnd counts them down.
            looseDays = roll;
        }
        public void LostAxel()
        {
            Character c = RandomPartyMember();
            c.ChangeMood(false, 0, 20, 50);
            PopUp(limbBroken, "An axel fell off the car and " + c.name + " broke " + c.hisHer + " leg.", ButtonState.continueOn);

        }
        public void FlatTire()
        {
            bool wheel = false;
            // Discard() is called on every slot holding wheels, and finding any counts as having a
            // spare.
            foreach (Item c in Items.itemSlot)
            {
                if (c.type == Item.Type.wheel)
                {
                    c.Discard();
                    wheel = true;
                }
            }
            ItemUpdate();
            if (wheel)
            {
                PopUp(trunk, "Your car had a flat tire but you had a spare tire and changed it out.", ButtonState.continueOn);

            }
            else
            {
                PopUp(trunk, "Your car had a flat tire and you dont have a spare. Everyone in your party has started scavenging for a new tire. ", ButtonState.continueOn);
                // A bigger party finds a tire sooner: a roll of 1 with 4 members gives 1 + 6 - 4 =
                // 3 days.
                looseDays = Items.Roll(0, 2) + 6 - Items.partyMembers;
            }

        }
        public void CarFire()
        {
            Character c = RandomPartyMember();

            c.ChangeMood(false, 0, 50, 50);
            PopUp(trunk, "Your car caught fire and " + c.name + " was burned trying to put it out.", ButtonState.continueOn);
        }

        public void BrokenHarness()
        {
            if (roachNumber > 0)
            {
                // Half of the outcomes try to save the roach with a spare harness; the other loses
                // it outright. Either way, Discard() runs on the relevant slots and the inventory
                // is recounted.
                roll = Items.Roll(0, 2);
                if (roll == 0)
                {
                    bool spare = false;
                    foreach (Item c in Items.itemSlot)
                    {
                        if (c.type == Item.Type.harness)
                        {
                            c.Discard();
                            spare = true;
                        }
                    }
                    ItemUpdate();
                    if (spare)
                    {
                        PopUp(roachRun, "One of your roach harnesses broke but " + RandomPartyMember().name + " was able to rangle it and you used one of your spare roach harnesses.", ButtonState.continueOn);
                    }
                    else
                    {
                        foreach (Item c in Items.itemSlot)
                        {
                            if (c.type == Item.Type.roach)
                            {
                                c.Discard();
                            }
                        }
                        ItemUpdate();
                        PopUp(roachRun, "One of your roach harnesses broke but " + RandomPartyMember().name + " was able to rangle it. You do not have a spare harness so it escaped anyway.", ButtonState.continueOn);
                    }
                }
                else if (roll == 1)
                {
                    foreach (Item c in Items.itemSlot)
                    {
                        if (c.type == Item.Type.roach)
                        {
                            c.Discard();
                        }
                    }
                    ItemUpdate();
                    PopUp(roachRun, "One of your roach harnesses broke off and the roach ran off.", ButtonState.continueOn);
                }
            }
        }

        public void TrunkLeftOpen()
        {
            // Counts the filled slots, then picks an index below that count. If the filled slots
            // are not all at the front, an empty slot can be picked, which reports that nothing
            // was lost.
            int temp = 0;
            foreach (Item c in Items.itemSlot)
            {
                if (c.type != Item.Type.none)
                {
                    temp++;
                }
            }


            Item tempItem = Items.itemSlot[Items.Roll(0, temp - 1)];
            int discardAmount = Items.Roll(1, 10);
            // Roaches are never lost this way. A single item is lost outright; otherwise the
            // message names the smaller of the rolled amount and the quantity held.
            if (tempItem.type == Item.Type.none || tempItem.type == Item.Type.roach)
            {
                PopUp(trunk, "Someone left your trunk open but you did not seem to lose anything.", ButtonState.continueOn);
            }
            else if (tempItem.quantity == 1)
            {
                PopUp(trunk, "Someone left your trunk open and you lost your " + tempItem.text + ".", ButtonState.continueOn);
                tempItem.Discard();
            }
            else
            {
                if (tempItem.quantity > discardAmount)
                {
                    PopUp(trunk, "Someone left your trunk open and you lost " + discardAmount + " " + tempItem.plural + ".", ButtonState.continueOn);
                    tempItem.Discard(discardAmount);
                }
                else
                {
                    PopUp(trunk, "Someone left your trunk open and you lost " + tempItem.quantity + " " + tempItem.plural + ".", ButtonState.continueOn);
                    tempItem.Discard(discardAmount);
                }
            }
            ItemUpdate();
        }

        /// <summary>
        /// Picks a living character among the first four at random, retrying recursively until the
        /// roll lands on one. With none of the four living, character 4 is returned.
        /// </summary>
        public Character RandomPartyMember()
        {
            if (!Items.character[0].living && !Items.character[1].living && !Items.character[2].living && !Items.character[3].living)
            {
                return Items.character[4];
            }
            else
            {
                // Each retry is a new roll, so the result is evenly spread over the living
                // members, and the loop ends as soon as a living one is hit.
                int temp = Items.Roll(0, 4);
                if (Items.character[temp].living)
                {
                    return Items.character[temp];
                }
                else return RandomPartyMember();
            }
        }

        /// <summary>
        /// Retries until a member other than notChar is found. When no one of the four but notChar
        /// is alive, character 4 is returned.
        /// </summary>
        public Character RandomPartyMember(Character notChar)
        {
            Character tIn = RandomPartyMember();
            if (tIn != notChar)
            {
                return tIn;
            }
            else if (Items.character.Take(4).Count(c => c.living) <= 1)
            {
                return Items.character[4];
            }
            else return RandomPartyMember(notChar);
        }

        /// <summary>
        /// Per-frame character upkeep, paused while a popup, a menu or an event choice is open. It
        /// handles mood outbursts, illness timers, influenza spread, and the recovery and death
        /// notices raised by characters.
        /// </summary>
        public void CharacterUpdate()
        {
            if (!popUp && !itemsMenu && !optionsMenu && !Items.events.choosing)
            {
                if (characterAngryBuffer > 0)
                {
                    characterAngryBuffer--;
                }

                foreach (Character c in Items.character)
                {

                    // A living member under 50 mood can have an outburst once the cooldown is
                    // over, when Items.Roll(0, 10) returns 5 or more. The cooldown then blocks
                    // outbursts for 200 unpaused calls.
                    if (c.mood < 50 && c.living && characterAngryBuffer <= 0)
                    {
                        int temp = Items.Roll(0, 10);
                        if (temp >= 5)
                        {
                            CharacterAngry(c);
                            characterAngryBuffer = 200;
                        }
                    }

                    if (c.dysentery)
                    {
                        c.dysenteryTimer++;
                    }
                    if (c.influenza)
                    {
                        c.influenzaTimer++;
                        c.influenzaInterval++;
                    }
                    // When a character signals a spread, medical items count against it: the
                    // infection passes on if the roll plus medicalItems stays under 50. A member
                    // who already has influenza is skipped.
                    if (c.influenzaSpread)
                    {
                        c.influenzaSpread = false;
                        roll = Items.Roll(0, 100) + medicalItems;
                        if (roll < 50)
                        {
                            Character temp = RandomPartyMember(c);
                            if (!temp.influenza)
                            {
                                PopUp(sick, temp.name + " has caught influenza from " + c.name, ButtonState.continueOn);
                                temp.influenza = true;
                                temp.ChangeMood(false, 0, 0, 40);
                            }
                        }
                    }

                    // The recovery and death flags are cleared once their popup is opened, so each
                    // notice is shown once.
                    if (c.dysenteryCured)
                    {
                        PopUp(sick, c.name + " has recovered from dysentery", ButtonState.continueOn);
                        c.dysenteryCured = false;
                    }

                    if (c.obituary)
                    {
                        PopUp(death, c.name + " has died.", ButtonState.continueOn);
                        c.obituary = false;
                    }
                }
            }
        }

        /// <summary>
        /// Applies a low-mood outburst for a character other than character 4. The outcome roll
        /// chooses between item loss, deadly fights, a minor fight, giving up, leaving, and a raid
        /// on food and water.
        /// </summary>
        public void CharacterAngry(Character c)
        {
            if (c != Items.character[4])
            {
                int temp = Items.Roll(0, 7);
                if (temp == 0)
                {
                    int temp2 = 0;
                    foreach (Item a in Items.itemSlot)
                    {
                        if (a.type != Item.Type.none)
                        {
                            temp2++;
                        }
                    }


                    // The item loss works like TrunkLeftOpen, then the outburst eases the
                    // character's mood.
                    Item tempItem = Items.itemSlot[Items.Roll(0, temp2 - 1)];
                    int discardAmount = Items.Roll(1, 10);
                    if (tempItem.type == Item.Type.none || tempItem.type == Item.Type.roach)
                    {
                        PopUp(lost, c.name + " morale is so low that " + c.heShe + " freaks out but luckily nothing happened.", ButtonState.continueOn);
                    }
                    else if (tempItem.quantity == 1)
                    {
                        PopUp(trunk, c.name + " morale is so low that " + c.heShe + " started freaking out and destroyed your " + tempItem.text + ".", ButtonState.continueOn);
                        tempItem.Discard();
                    }
                    else
                    {
                        if (tempItem.quantity > discardAmount)
                        {
                            PopUp(trunk, c.name + " moral is so low that " + c.heShe + " started freaking out and you lost " + discardAmount + " " + tempItem.plural + ".", ButtonState.continueOn);
                            tempItem.Discard(discardAmount);
                        }
                        else
                        {
                            PopUp(trunk, c.name + " morale is so low that " + c.heShe + " started freaking out and you lost " + tempItem.quantity + " " + tempItem.plural + ".", ButtonState.continueOn);
                            tempItem.Discard(discardAmount);
                        }
                    }
                    ItemUpdate();
                    c.ChangeMood(true, 50, 100, 50);
                }
                else if (temp == 1)
                {
                    // The fights need more than 2 party members; a smaller party gets a harmless
                    // freak-out message instead.
                    if (Items.partyMembers > 2)
                    {
                        Character c2 = RandomPartyMember(c);
                        PopUp(death, c.name + " is sick of everything and has given up. Eventually " + c.heShe + " started a fight with " + c2.name + " and died during the fight.", ButtonState.continueOn);
                        c2.ChangeMood(false, 25, 50, 50);
                        c.Death(false);
                    }
                    else
                    {
                        PopUp(lost, c.name + " moral is so low that " + c.heShe + " freaks out but luckily nothing happened.", ButtonState.continueOn);
                    }
                }
                else if (temp == 2)
                {
                    if (Items.partyMembers > 2)
                    {
                        Character c2 = RandomPartyMember(c);
                        PopUp(death, c.name + " is sick of everything and has given up. Eventually " + c.heShe + " started a fight with " + c2.name +
                            ". They fought for a while but eventually " + c2.name + " died after the fight.", ButtonState.continueOn);
                        c.ChangeMood(true, 50, 100, 50);
                        c2.Death(false);
                    }
                    else
                    {
                        PopUp(lost, c.name + " moral is so low that " + c.heShe + " freaks out but luckily nothing happened.", ButtonState.continueOn);
                    }
                }
                else if (temp == 3)
                {
                    if (Items.partyMembers > 2)
                    {
                        Character c2 = RandomPartyMember(c);
                        PopUp(limbBroken, c.name + " is sick of everything and has given up. Eventually " + c.heShe + " started a fight with " + c2.name +
                            ". They fought for a while but eventually they got tired and stopped.", ButtonState.continueOn);
                        c.ChangeMood(true, 25, 50, 25);
                        c2.ChangeMood(false, 25, 50, 50);
                    }
                    else
                    {
                        PopUp(lost, c.name + " moral is so low that " + c.heShe + " freaks out but luckily nothing happened.", ButtonState.continueOn);
                    }

                }
                else if (temp == 4)
                {
                    // Giving up and walking away both remove the character through Death(false).
                    PopUp(death, c.name + " moral is so low that " + c.heShe + " has given up. During your travels " + c.heShe + " got sick and didn't try to fight the infection and died.", ButtonState.continueOn);
                    c.Death(false);
                }
                else if (temp == 5)
                {
                    PopUp(lost, c.name + " is sick of your poor leadership and " + c.heShe + " left and walked away aimlessly until you couldn't see " + c.himHer + " anymore.", ButtonState.continueOn);
                    c.Death(false);
                }
                else
                {
                    c.ChangeMood(true, 50, 100, 50);
                    PopUp(lost, c.name + " is sick of your poor leadership and went behind your back and ate 15 food and drank 15 litres of water.", ButtonState.continueOn);

                    // The raid takes 15 food and 15 water with the same slot-by-slot pass DayEnd
                    // uses, carrying any shortfall into the next slot.
                    foodUsage = 15;
                    waterUsage = 15;
                    bool[] discard = new bool[Items.itemSlot.Length];


                    for (int i = 0; i < Items.itemSlot.Length; i++)
                    {
                        Item d = Items.itemSlot[i];
                        if (d.food)
                        {
                            foodUsage = d.quantity - foodUsage;
                            if (foodUsage > 0)
                            {
                                d.quantity = foodUsage;
                                foodUsage = 0;
                            }
                            else
                            {
                                discard[i] = true;
                                foodUsage = System.Math.Abs(foodUsage);
                            }
                        }
                        if (d.water)
                        {
                            waterUsage = d.quantity - waterUsage;
                            if (waterUsage > 0)
                            {
                                d.quantity = waterUsage;
                                waterUsage = 0;
                            }
                            else //discard
                            {
                                discard[i] = true;
                                waterUsage = System.Math.Abs(waterUsage);
                            }
                        }
                    }
                    for (int i = 0; i < discard.Length; i++)
                    {
                        if (discard[i])
                        {
                            Items.itemSlot[i].Discard(Items.itemSlot[i].quantity);
                        }
                    }
                    ItemUpdate();
                }
            }
        }

        #endregion
        #endregion

        #region Vehicle Updates

        /// <summary>
        /// Adds quantity of a type to the first slot that already holds it, or to the first empty
        /// slot if that comes first. Setting i to the length ends the loop after one placement.
        /// With no match and no empty slot, nothing is added.
        /// </summary>
        public void AddItem(Item.Type add, int quantity)
        {
            for (int i = 0; i < Items.itemSlot.Length; i++)
            {
                if (Items.itemSlot[i].type == add)
                {
                    Items.itemSlot[i].quantity += quantity;
                    i = Items.itemSlot.Length;
                }
                else if (Items.itemSlot[i].type == Item.Type.none)
                {
                    Items.itemSlot[i].TypeUpdate(add);
                    Items.itemSlot[i].quantity = quantity;
                    i = Items.itemSlot.Length;
                }
            }
        }

        /// <summary>
        /// Switches the vehicle sprite and capacity: a car carries 150 and uses frame row 0 at
        /// scale 1.5, and a truck carries 250 and uses row 76 at scale 1.875. The wheels are placed
        /// from the car's new location.
        /// </summary>
        public void VehicleChange(string type)
        {
            if (type == "car")
            {
                Items.maxWeight = 150;
                Items.car.frameRow = 0;
                Items.car.scale = 1.5f;
                foreach (Obj c in Items.wheel)
                {
                    c.scale = 1.25f;
                }
                // The car is moved first, as the truck is, so its wheels are placed from there.
                Items.car.location = new Vector2(1100, 210);
                Items.wheel[0].location = new Vector2(Items.car.location.X - 59, Items.car.location.Y + 41);
                Items.wheel[1].location = new Vector2(Items.car.location.X + 72, Items.car.location.Y + 41);
            }
            if (type == "truck")
            {
                Items.maxWeight = 250;
                Items.car.frameRow = 76;
                Items.car.scale = 1.875f;
                foreach (Obj c in Items.wheel)
                {
                    c.scale = 1.5625f;
                }
                Items.car.location = new Vector2(1110, 200);
                Items.wheel[0].location = new Vector2(Items.car.location.X - 74, Items.car.location.Y + 50);
                Items.wheel[1].location = new Vector2(Items.car.location.X + 90, Items.car.location.Y + 50);
            }
            Items.vehicle = type;
        }

        /// <summary>
        /// Shifts the whole trail scene sideways by cSpeed: road object, car, roaches, wheels, city
        /// sprites and walk backgrounds. ElevatorUpdate uses it to slide the view as the car enters
        /// and leaves the shaft.
        /// </summary>
        public void MoveWalkWindow(float cSpeed)
        {
            Items.roadObj.location.X += cSpeed;
            Items.car.location.X += cSpeed;

            foreach (Obj c in Items.roach)
            {
                c.location.X += cSpeed;
            }
            foreach (Obj c in Items.wheel)
            {
                c.location.X += cSpeed;
            }

            Items.cityBG.location.X += cSpeed;
            Items.cityFG.location.X += cSpeed;

            foreach (Obj c in Items.walkBG)
            {
                c.location.X += cSpeed;
            }

        }

        #endregion

        #region Scavenging

        /// <summary>
        /// Starts a scavenging fight whose strength grows with each scavenge in the current city,
        /// up to 5. CityUpdate resets the count after leaving.
        /// </summary>
        public void Scavenge()
        {
            if (scavenge < 5)
            {
                scavenge++;
            }
            string enemyName = "";
            int whatEnemy = 0;
            int enemyDamage = 0;
            int enemyHp = 0;
            bool willSlash = false;
            int prize = 1;
            // The local roll and prize hide the fields of the same names, so those fields stay
            // untouched until StartFight copies the prize across.
            int roll = Items.Roll(0, 4);
            if (roll == 0)
            {
                enemyName = "Cultist";
                whatEnemy = 0;
                // At scavenge 3, any enemy gets 10 + 6 = 16 damage, 100 + 90 = 190 HP and a prize
                // of 3. Only the Large Rat slashes.
                enemyDamage = 10 + (2 * scavenge);
                enemyHp = 100 + (scavenge * 30);
                willSlash = false;
                prize = scavenge;
            }
            else if (roll == 1)
            {
                enemyName = "Large Rat";
                whatEnemy = 1;
                enemyDamage = 10 + (2 * scavenge);
                enemyHp = 100 + (scavenge * 30);
                willSlash = true;
                prize = scavenge;
            }
            else if (roll == 2)
            {
                enemyName = "Mutated Ant";
                whatEnemy = 2;
                enemyDamage = 10 + (2 * scavenge);
                enemyHp = 100 + (scavenge * 30);
                willSlash = false;
                prize = scavenge;
            }
            else if (roll == 3)
            {
                enemyName = "Crazed Lunatic";
                whatEnemy = 3;
                enemyDamage = 10 + (2 * scavenge);
                enemyHp = 100 + (scavenge * 30);
                willSlash = false;
                prize = scavenge;
            }
            else if (roll == 4)
            {
                enemyName = "Scavenger";
                whatEnemy = 4;
                enemyDamage = 10 + (2 * scavenge);
                enemyHp = 100 + (scavenge * 30);
                willSlash = false;
                prize = scavenge;
            }
            StartFight(enemyName, whatEnemy, enemyDamage, enemyHp, willSlash, prize);
        }

        #endregion
        #region Loading

        /// <summary>
        /// Rebuilds the route state after loading: distance is rewound by 100 km and replayed one
        /// kilometre at a time, so events and kilometre placements fire and the scenery moves as it
        /// would have.
        /// </summary>
        public void LoadPlacement()
        {
            int addDistance = 100;
            travelDistance -= travelDistanceConverter * addDistance;
            for (int i = 0; i < addDistance; i++)
            {
                // Each step adds exactly one kilometre of units, so every kilometre test sees each
                // value once. From 200 km, the replay runs 101 to 200.
                travelDistance += travelDistanceConverter;
                EventUpdate();
                TravelingEncounters();

                // Scenery moves 25 pixels per kilometre, the same half-speed scroll that
                // WalkBGUpdate applies to 50 units.
                Items.cityBG.location.X += travelDistanceConverter * .5f;
                Items.cityFG.location.X += travelDistanceConverter * .5f;
                Items.roadObj.location.X += travelDistanceConverter * .5f;
                Items.events.location.X += travelDistanceConverter * .5f;

            }
            // An event marker already past the car is cancelled. A road object already past x 1000
            // disarms the cave encounter, so neither fires late.
            if (Items.events.location.X >= Items.car.location.X)
            {
                Items.events.on = false;
                Items.events.choice = EventClass.Choice.None;
            }
            if (Items.roadObj.location.X >= 1000)
            {
                encounter = false;
                enterCave = EnterCave.None;
            }

        }

        #endregion

    }
}
