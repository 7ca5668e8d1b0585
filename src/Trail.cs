/*
 * Runs the travel screen of a road-trip survival game. Each frame, Update moves the party along a
 * distance counter, scrolls the background layers, turns the day clock, and passes control to
 * menus, pop-ups, bars, stores and events. Those screens block one another through a shared set of
 * open flags: popUp, itemsMenu, optionsMenu, trading, inBar and Items.events.choosing. Scene
 * objects and inventory live in the static Items class, so this class mostly changes that shared
 * state and rebuilds totals from it through ItemUpdate, which has to be rerun after every
 * inventory change. Checkpoints at whole kilometres of travelDistance place the cities, a cult
 * cave and two elevator rides. Start begins a new trip, Load rebuilds the scene for a saved
 * distance by replaying the last 100 km, and Resume shows the walk scene again.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace TrailOfFearsPC
{
    /// <summary>
    /// Keeps the per-trip state that Items does not hold: pace and rations, distance counters,
    /// pop-up and typewriter state, the elevator stage and cooldown timers. Its methods are called
    /// from Update each frame, in the order Update fixes, or from pop-up button handlers.
    /// </summary>
    class Trail
    {
        /// <summary>
        /// Says what the next cave object (roadObj frame row 0) leads to. CultLeader is set only by
        /// the 200 km checkpoint and makes EncounterUpdate open the cult-leader scene. None gives
        /// the ordinary Cave prompt.
        /// </summary>
        enum EnterCave
        {
            None,
            CultLeader,
        }
        /// <summary>
        /// Names the backdrop and store stock the scene refers to. The six real cities count for
        /// IsCity, bars and stores. Elevator marks the elevator backdrop placed at 900 and 1400 km.
        /// None is used between towns and for a roadside store opened by an event, where
        /// BuyScreenStart falls through to NoneStore.
        /// </summary>
        enum City
        {
            SaltLakeCity,
            Denver,
            Springfield,
            Memphis,
            Tallahassee,
            CapeCanaveral,
            Elevator,
            None,
        }
        /// <summary>
        /// Action tied to a pop-up button. ButtonShow stores it in buttonState at that button's
        /// index in Items.button and sets the caption, and ButtonUpdate turns a click back into the
        /// matching b-prefixed handler. putBack runs the same handler as continueOn, while
        /// caveEnter and caveEnterCult share a caption but lead to different handlers.
        /// </summary>
        public enum ButtonState
        {
            continueOn,
            caveEnter,
            putBack,
            screwOff,
            caveEnterCult,
            fightCultLeader,
            runCultLeader,
            banditRun,
            gameOver,
        }
        public bool endGame;

        /// <summary>
        /// getAwayPrompt is raised when the End event starts at 3900 km. While it is set, Update
        /// shows the end card if getAwayWin is set, or zeroes partyMembers if getAwayLose is set.
        /// With no party left, CharacterUpdate opens the game-over pop-up.
        /// </summary>
        public bool getAwayLose;
        public bool getAwayWin;
        public bool getAwayPrompt;
        public bool win;

        public bool shownPurchase;
        /// <summary>
        /// Name of the illness the player caught while travelling alone; an empty string means none
        /// is pending. CharacterAngry sets it together with a 400-frame yourDeathTimer, and
        /// CharacterUpdate settles it, by the player's mood, once that timer has run out.
        /// </summary>
        string deathOf = "";   
        EnterCave enterCave;

        /// <summary>
        /// Number of buckets carried, summed by ItemUpdate. RandomBGObject turns it into 20 water
        /// per bucket each time bucketInterval reaches 300.
        /// </summary>
        int buckets;
        /// <summary>
        /// Counts frames spent moving while the car overlaps a weather object, and restarts from 0
        /// after each payout at 300.
        /// </summary>
        int bucketInterval;
        /// <summary>
        /// Number of maps, counted by ItemUpdate and capped at 3. Every 50 km, MovementUpdate pays
        /// 5 keys per map.
        /// </summary>
        int maps;
        /// <summary>
        /// Set when the player chooses to fight the cult leader. EncounterUpdate then checks
        /// fightWin and clears the flag.
        /// </summary>
        bool cultLeaderFight;
        /// <summary>
        /// Travel units since the last map payout. It is compared with 50 km, which is 2500 units
        /// at the default converter.
        /// </summary>
        int mapUsed;
        public bool lose;
        /// <summary>
        /// Frames left before a pending illness of the lone player is settled. It counts down only
        /// while no pop-up, menu or event choice is open.
        /// </summary>
        int yourDeathTimer;
        /// <summary>
        /// Makes the Springfield bar's key gift pay out once. Later clicks on the same patron get a
        /// short farewell instead.
        /// </summary>
        bool sMoneyGive;

        /// <summary>
        /// Set by ItemUpdate when a flashlight is carried. Cave offers the Enter Cave button only
        /// when it is true.
        /// </summary>
        bool flashlight;
        /// <summary>
        /// Travel units since the last random event. EventUpdate fires one when this passes 75 km
        /// worth (3750 units), and zeroes it at the 890 km elevator event.
        /// </summary>
        int rndmEventInterval;
        City city = City.SaltLakeCity;
        /// <summary>
        /// Cooldown in frames after a morale outburst, set to 200. One buffer is shared by all
        /// characters, so any two outbursts are at least 200 unblocked CharacterUpdate calls apart.
        /// </summary>
        int characterAngryBuffer;

        bool timeStop = false;
        /// <summary>
        /// Multiplies the sky rotation in DayEnd: 0 stops the clock while a screen is open, 1 is
        /// normal, and idleDaySpeed (15) applies while waiting or resting. At 0.2 degrees per
        /// frame, a day lasts 1800 frames at 1 and 120 frames at 15. timeStop skips the rotation
        /// entirely.
        /// </summary>
        float daySpeed = 1;

        #region Text Writing
        /// <summary>
        /// Typewriter state for pop-up text. TextBoxDraw puts the wrapped message in parsedText and
        /// resets the counters, TextWriting grows typedText with elapsed time, and Draw prints
        /// typedText at the top-left of TextRectangle. TextRectangle.Width is also the wrap width
        /// used by ParseText.
        /// </summary>
        bool TextBoxOn;
        string TextBoxText;
        Rectangle TextRectangle;
        string parsedText;
        string typedText;
        double typedTextLength;
        int delayInMilliseconds;
        bool isDoneDrawing;
        #endregion

        #region Fight Stuffs
        /// <summary>
        /// Result of the last fight. GivePrize and EncounterUpdate read it, and Resume copies it to
        /// Items.events while an event choice is open.
        /// </summary>
        public bool fightWin;
        #endregion

        #region Counters
        int buttonIntCounter;

        #endregion

        #region Picture n stuff

        /// <summary>
        /// Raised by StartHunt when the Hunt button is clicked. This class does not clear it.
        /// </summary>
        public bool huntStart;
        #endregion

        #region items n stuff
        /// <summary>
        /// Distance in travel units. Dividing by travelDistanceConverter (50) gives the kilometres
        /// shown and tested by checkpoints, so 10000 units is 200 km. Every moving frame adds
        /// Items.trailSpeed to it.
        /// </summary>
        public int travelDistance;
        #endregion

        #region Drawings
        Texture2D background;
        Rectangle backgroundRectangle;
        Rectangle backgroundRectangle2;
        SpriteFont font;
        SpriteFont compFont;
        /// <summary>
        /// The status panel is a black 800x400 patch drawn from (520, 400) at the lowest depth used
        /// here, 0.001, behind the status text.
        /// </summary>
        Vector2 statBackground = new Vector2(520, 400);
        Rectangle statRectangle = new Rectangle(0, 0, 800, 400);
        #endregion

        #region Characters Name n shit
        /// <summary>
        /// Centres of the four name tags: 75 px below each character backdrop, with tags 0 and 2
        /// moved 40 px left and tags 1 and 3 moved 40 px right. Draw also puts a 130x25 black box
        /// under each one.
        /// </summary>
        public Vector2[] namePosition = new Vector2[4];
        Rectangle nameBox;
        #endregion

        #region Location n stuff
        /// <summary>
        /// Recomputed by CityUpdate every frame. It is true when the car's box lies wholly inside
        /// the city backdrop and city is one of the six real cities. It enables the town buttons
        /// and selling, and disables Hunt.
        /// </summary>
        bool inCity;
        /// <summary>
        /// True while the current roadside object still holds an event (a cave or weather). It is
        /// cleared when that event fires or when the object overlaps a city backdrop.
        /// </summary>
        bool encounter;
        /// <summary>
        /// Label picked by CityUpdate for the current city. Draw falls back to an empty string
        /// while it is null.
        /// </summary>
        string cityName;
        SpriteFont cityFont;
        #endregion

        #region Trading
        /// <summary>
        /// True while the store screen is open. It stops travel, stops the clock and blocks the
        /// other action buttons.
        /// </summary>
        public bool trading;
        Texture2D tradingPost;
        Rectangle tradeRectangle;
        /// <summary>
        /// X is the first and Y the last sell-slot index in view. BuyScreenStart sets (0, 5), and
        /// each page step moves both by 6.
        /// </summary>
        Vector2 tradingPage;
        #endregion

        #region Random Events
        /// <summary>
        /// Flags set by ItemUpdate. When a pop-up opens, PopUp lays a fez or top hat sprite over
        /// some pictures; the fez wins when both are carried.
        /// </summary>
        bool fez;
        bool topHat;
        /// <summary>
        /// Daily consumption worked out by DayEnd and then paid out across the food and water
        /// slots. CharacterAngry reuses both for its 15-and-15 raid.
        /// </summary>
        int foodUsage;
        int waterUsage;
        int randomPopUp;
        /// <summary>
        /// Grows by one each EventRoll and raises the odds in both the medical and the mechanical
        /// check. It drops to 0 when either check fires.
        /// </summary>
        int badPopUp;
        /// <summary>
        /// Medical and mechanical scores start from Items.medical and Items.mechanical, and
        /// ItemUpdate adds each slot's modifier. The medical score lowers event odds and raises
        /// survival rolls in Impaled, SnakeBite and influenza spread; the mechanical score lowers
        /// the odds of car events.
        /// </summary>
        int medicalItems;
        int mechanicalItems;
        int luckItems;
        int fightingItems;
        int moralItems;
        /// <summary>
        /// Total roach quantity, counted by ItemUpdate. It sets how many roach sprites show, and 0
        /// forces the Crawling pace in Update.
        /// </summary>
        int roachNumber;

        /// <summary>
        /// Raised by bbanditRun and StartGetAway. This class does not clear it.
        /// </summary>
        public bool startGetAway;
        #endregion
        #region Bar
        /// <summary>
        /// Times the player was caught stealing in the current town's store. CityUpdate zeroes it
        /// outside town. At 2, the store button throws the player out instead of opening the store.
        /// </summary>
        public int stealingCaught;
        public bool inBar;



        #endregion
        #region Event
        /// <summary>
        /// True while a pop-up is open. Update and most action buttons check it, and
        /// CharacterUpdate and EventRoll do not open another pop-up while it is set.
        /// </summary>
        public bool popUp;
        #region Pics
        //For Events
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
        //for Dungeons
        Texture2D cultLeader;
        Texture2D limbBroken;
        Texture2D weatherEvent;
        Texture2D trunk;
        Texture2D roachDeath;
        Texture2D poison;
        Texture2D none;
        Texture2D impaled;
        Texture2D roachRun;
        Texture2D death;
        Texture2D gameOver;
        Texture2D carEvent;
        #endregion
        #endregion
        #region Initialization
        #region Equip
        /// <summary>
        /// equip is a display Item that Equip retypes to the item being handed out, and Draw uses
        /// its text in the prompt. equiping is true while the choose-a-character prompt is open.
        /// </summary>
        Item equip;
        bool equiping;
        #endregion
        #region Underground
        /// <summary>
        /// 0 is do Nothing
        /// 1 is Going Down
        /// 2 is End Going Down
        /// 3 is Stop At Top
        /// 4 is Goinng UP
        /// 5 is End Going Up
        /// 6 is do nothing
        /// </summary>
        public int elevator = 0;
        #endregion
        #region Buttons
        /// <summary>
        /// Runs parallel to Items.button: entry i holds the action of button i, written by
        /// ButtonShow and read by ButtonUpdate.
        /// </summary>
        public ButtonState[] buttonState;
        #endregion
        #region ItemMenu
        /// <summary>
        /// First (X) and last (Y) inventory slot in view. ItemMenuSart sets (0, 9), and each page
        /// step moves both by 5.
        /// </summary>
        Vector2 itemsPage;
        public bool itemsMenu;
        public bool optionsMenu;

        //Counters
        bool iMoving;
        /// <summary>
        /// Scroll animation shared by the inventory, which moves camera X, and the store, which
        /// moves camera Y. iCamSpeed is plus or minus 20 px per frame until the target slot reaches
        /// its stop line, and the page buttons stay hidden while iMoving is set.
        /// </summary>
        int iCamSpeed;
        #endregion
        #region Walk-BG
        /// <summary>
        /// Says which of the two walkBG tiles leads. The leader moves, the other is placed one tile
        /// width behind it, and the roles swap when the leader leaves the screen.
        /// </summary>
        bool walkScreenChange;
        #endregion
        #region Update
        /// <summary>
        /// Sets up the shared Items state before LoadContent reads from it.
        /// </summary>
        public void Initialize()
        {
            Items.Initialize();
        }
        /// <summary>
        /// Loads fonts, textures and pop-up strings, then lays out the text area and name tags from
        /// objects in Items. Items must already hold writeBlock, button and charBG.
        /// </summary>
        public void LoadContent(ContentManager Content)
        {
            // A detached Item used only to show the name of the item being equipped, using the
            // shared item sheet.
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
            death = Content.Load<Texture2D>("Trail/death");
            gameOver = Content.Load<Texture2D>("Trail/gameOver");
            carEvent = Content.Load<Texture2D>("Trail/carEvent");


            Obj objTXT = Items.writeBlock;
            // The text area is the writeBlock frame, measured from its centre, shrunk by 30 px on
            // every side. For a 700x300 block at (640, 500): X = 640 - 350 + 30 = 320, Y = 500 -
            // 150 + 30 = 380, width 640, height 240.
            TextRectangle = new Rectangle((int)(objTXT.location.X - objTXT.frameWidth / 2) + 30, (int)(objTXT.location.Y - objTXT.frameHeight / 2) + 30,
                objTXT.frameWidth - 60, objTXT.frameHeight - 60);

            //Button
            buttonState = new ButtonState[Items.button.Length];

            // Each tag sits 75 px below its character backdrop, and the four fixed offsets below
            // then spread the pairs 80 px apart.
            for (int i = 0; i < Items.charBG.Length; i++)
            { namePosition[i] = new Vector2(Items.charBG[i].location.X, Items.charBG[i].location.Y + 75); }
            namePosition[0].X -= 40;
            namePosition[2].X -= 40;
            namePosition[1].X += 40;
            namePosition[3].X += 40;
            nameBox = new Rectangle(0, 0, 130, 25);
        }
        /// <summary>
        /// Resets everything for a new trip: the elevator and underground flags, the walk, road and
        /// city objects, every character (mood 255, stat 25, no illness or weapon), the day and
        /// distance counters, pace and rations. It then calls Resume and recomputes inventory
        /// totals. partyMembers is set to 5 first, and ItemUpdate later recounts it from the living
        /// flags.
        /// </summary>
        public void Start()
        {
            Items.underground = false;
            elevator = 0;
            getAwayWin = false;
            getAwayLose = false;
            getAwayPrompt = false;
            Items.weightIncrease = 0;
            Items.roachFoodTimer = 0;
            // Clears any pop-up left open from the last trip before the scene is rebuilt.
            EndPopUp();
            yourDeathTimer = 0;
            deathOf = "";
            // The exact type test matches plain Button objects only, not subclasses. It makes
            // those buttons clickable again and puts back their default colours.
            foreach (Obj o in Items.trailObjList)
            {
                if (o.GetType() == typeof(Button))
                {
                    Button button = (Button)o;
                    button.useable = true;
                    button.color = Color.White;
                    button.textColor = Color.Black;
                }

            }
            foreach (Obj o in Items.walkBG)
            {
                o.alive = true;
            }
            foreach (Button b in Items.wButton)
            {
                b.color = Color.DarkGreen;
                b.textColor = Color.DarkGreen;
            }
            foreach (Button b in Items.iButton)
            {
                b.color = Color.DarkGreen;
                b.textColor = Color.DarkGreen;
            }
            foreach (Button b in Items.tButton)
            {
                b.color = Color.DarkGreen;
                b.textColor = Color.DarkGreen;
            }


            // Tile 0 starts at x 900 and tile 1 at x 0. On the first moving frame, WalkBGUpdate
            // places tile 1 one tile width to the left of tile 0.
            Items.walkBG[0].location = new Vector2(900, 215);
            Items.walkBG[1].location = new Vector2(0, Items.walkBG[0].location.Y);

            Items.roadObj.location = new Vector2(-500, 140);
            Items.roadObj.UpdateSprite(200, 110, 170, 0, Items.roadObj.color, 0,0, Items.roadObj.effect);

            foreach (Character c in Items.character)
            {
                c.mood = 255;
                c.Equip(Item.Type.none);
                c.living = true;
                c.dysentery = false;
                c.dysenteryTimer = 0;
                c.dysenteryCured = false;
                c.influenza = false;
                c.influenzaTimer = 0;
                c.influenzaInterval = 0;
                c.influenzaSpread = false;
                c.stat = 25;
            }
            city = City.SaltLakeCity;
                        // Row 360 of the city sheets is the start-town art. EncounterUpdate
                        // switches both to row 0 once IsCity holds.
                        Items.cityFG.frameRow = 360;
            Items.cityBG.frameRow = 360;
            // The random event counter starts at 50 km's worth, so the first random event comes 25
            // km into the trip instead of after the usual 75.
            rndmEventInterval = travelDistanceConverter * 50;
            looseDays = 0;
            Items.day = 0;
            travelDistance = 0;
            Items.eventIntervalTimer = 0;

            // Salt Lake City's backdrop starts on screen at x 700, so CityUpdate can find the car
            // inside it and show the town buttons right away.
            Items.cityBG.location = new Vector2(700, 215);
            Items.cityFG.location = Items.cityBG.location;
            // The road object is moved far to the right. RandomBGObject's respawn test can then
            // roll a new roadside object once the city backdrop has also scrolled past the right
            // edge.
            Items.roadObj.location.X = 2000;
            Items.events.location.X = 1500;

            Items.events.choice = EventClass.Choice.None;
            Items.events.on = false;

            // Starts from a full party of five. ItemUpdate recounts from the living flags, which
            // the loop above set to true for every character.
            Items.partyMembers = 5;
            Resume();
            pace = "Stopped";
            spd = 0;
            Items.trailSpeed = 0;
            // A new trip starts on middle rations. DayEnd steps these down when supplies run
            // short.
            foodRationSize = "Adequate";
            waterRationSize = "Quenching";

            ItemUpdate();

            // Re-enables every inventory discard button in its green colour.
            foreach (Item i in Items.itemSlot)
            {
                i.bDiscard.useable = true;
                i.bDiscard.color = Color.DarkGreen;
                i.bDiscard.textColor = Color.DarkGreen;
            }
        }

        /// <summary>
        /// Rebuilds the scene for a saved game. It keeps the loaded inventory and character states,
        /// recounts the living party, places the vehicle, and replays the last 100 km with
        /// LoadPlacement to restore checkpoint objects. It then chooses the walk backdrop row from
        /// the saved distance and calls Resume. Load-only fields such as travelDistance and
        /// Items.vehicle must be set before it runs.
        /// </summary>
        public void Load()
        {
            Items.character[4].mood = 255;
            yourDeathTimer = 0;
            deathOf = "";
            getAwayPrompt = false;
            Items.roachFoodTimer = 0;
            foreach (Obj o in Items.walkBG)
            {
                o.alive = true;
            }
            yourDeathTimer = 0;
            deathOf = "";
            Items.roadObj.location = new Vector2(-500, 140);
            Items.roadObj.UpdateSprite(200, 110, 170, 0, Items.roadObj.color, 0, 0, Items.roadObj.effect);

            looseDays = 0;
            Items.eventIntervalTimer = 0;

            // The city backdrop is parked far off to the right. The replay in LoadPlacement moves
            // it to x -500 if a city checkpoint lies within the last 100 km.
            Items.cityBG.location = new Vector2(20000, 215);
            Items.cityFG.location = Items.cityBG.location;
            Items.roadObj.location.X = 1500;
            Items.events.location.X = 1500;

            Items.events.choice = EventClass.Choice.None;
            Items.events.on = false;

            // Counts living characters so the game-over check does not fire on a party that has
            // already lost members.
            Items.partyMembers = 0;
            foreach (Character c in Items.character)
            {
                if (c.living)
                { Items.partyMembers++; }
            }
            // The vehicle is placed for the replay below; Resume runs once the rows are set, as it
            // picks the song and the still background from them.
            VehicleChange(Items.vehicle);
            pace = "Stopped";
            spd = 0;
            Items.trailSpeed = 0;

            ItemUpdate();


            
            LoadPlacement();
            // Picks the walk backdrop from the saved kilometre: 960 or less uses row 180 (before
            // the elevator), 962 to 1460 uses row 360 underground, and 961 or 1461 and beyond use
            // row 0. The underground range matches the ride timing: an elevator object placed at x
            // -539 needs 1549 px at 0.5 px per unit, about 62 km, to reach x 1010, so each ride
            // starts about 62 km after its checkpoint.
            if (travelDistance / travelDistanceConverter > 960)
            {
                if (travelDistance / travelDistanceConverter > 961 && travelDistance / travelDistanceConverter < 1461)
                {
                    // Underground, the city backdrop is pushed off to x 3000, and the elevator is
                    // parked at stage 3 so the 1400 km elevator object starts the ride up.
                    // elevatorShown stops the 890 km elevator event from replaying.
                    Items.cityBG.location.X = 3000;
                    Items.cityFG.location.X = 3000;
                    Items.underground = true;
                    foreach (Obj o in Items.walkBG)
                    {
                        o.frameRow = 360;
                    }
                    elevator = 3;
                    city = City.None;
                    Items.events.elevatorShown = true;
                }
                else
                {
                    foreach (Obj o in Items.walkBG)
                    {
                        o.frameRow = 0;
                    }
                }
            }
            else
            {
                foreach (Obj o in Items.walkBG)
                {
                    o.frameRow = 180;
                }
            }

            // The tiles are placed again after the replay because LoadPlacement's calls can move
            // the walk scene.
            Items.walkBG[0].location = new Vector2(900, 215);
            Items.walkBG[1].location = new Vector2(0, Items.walkBG[0].location.Y);
            Resume();
           
            
        }
        #endregion
        #region Start / Resume / Load
        /// <summary>
        /// Shows the walk scene again after another screen has hidden it. It picks the music from
        /// the walk backdrop row (360 is the underground row), applies the vehicle again, zeroes
        /// the camera and revives every walk-scene object. It also restores an open event box with
        /// the last fight result and refreshes inventory totals.
        /// </summary>
        public void Resume()
        {
            shownPurchase = false;
            Items.wButton[2].color = Color.DarkGreen;
            if (Items.walkBG[0].frameRow == 360)
            { Sounds.SongChangeStart("cave4"); }
            else { Sounds.SongChangeStart("trailwalking"); }


            // Places the car and wheels for the current vehicle and sets the weight limit, before
            // anything reads Items.maxWeight.
            VehicleChange(Items.vehicle);

            Items.Camera = Vector2.Zero;
            Items.car.alive = true;
            Items.walkSky.alive = true;
            
            for (int i = 0; i < Items.walkBG.Length; i++)
            { Items.walkBG[i].alive = true; }
            for (int i = 0; i < Items.wheel.Length; i++)
            { Items.wheel[i].alive = true; }
            for (int i = 0; i < Items.charBG.Length; i++)
            { Items.charBG[i].alive = true; }
            for (int i = 0; i < Items.character.Length; i++)
            { Items.character[i].alive = true; }
            for (int i = 0; i < Items.roach.Length; i++)
            { Items.roach[i].alive = true; }
            for (int i = 0; i < Items.wButton.Length; i++)
            { Items.wButton[i].alive = true; }
            for (int i = 0; i < Items.character.Length; i++)
            { Items.character[i].alive = true; }
            Items.cityBG.alive = true;
            Items.cityFG.alive = true;

            Items.map.alive = true;

            Items.roadObj.alive = true;
            Items.events.alive = true;
            // An event that was waiting on a choice before this screen was left gets its box back,
            // along with the fight result it may be waiting for.
            if (Items.events.choosing)
            {
                Items.events.eventBox.alive = true;
                Items.events.fightWin = fightWin;
            }
            Items.wButton[3].text = "Hunt";

            Items.staticWalkBG.alive = true;
            // The static backdrop copies tile 0's row, so the surface, pre-elevator or underground
            // art matches the scrolling tiles.
            Items.staticWalkBG.frameRow = Items.walkBG[0].frameRow;
            ItemUpdate();
        }
        #endregion

        #region Standard Methods

        /// <summary>
        /// Runs one frame of the travel screen. Once the end card is up, nothing below it runs. The
        /// order matters: input and pace come first, then the roach-food boost, movement and the
        /// day clock's speed, then Items.TrailUpdate and the typewriter, then the menus, the city
        /// (which also runs encounters and checkpoints), trading, the day end, characters, the bar,
        /// events and finally pop-up button clicks. Most action buttons are ignored while any other
        /// screen's flag is set.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (getAwayPrompt)
            {
                // On a won getaway the end card and its button are shown, and Items.TrailUpdate is
                // called here because the block below is skipped while the card is alive.
                if (getAwayWin)
                {
                    if (Items.endCardButton.clicked)
                    {
                        lose = true;
                    }
                    Items.endCard.alive = true;
                    Items.endCardButton.alive = true;
                    Items.endCardButton.color = Color.DarkGreen;
                    Items.endCardButton.textColor = Color.DarkGreen;
                    Items.TrailUpdate(gameTime);
                }
                else if (getAwayLose)
                {
                    Items.partyMembers = 0;
                }
              }

            if (!Items.endCard.alive)
            {
                if (!popUp && !itemsMenu && !trading && !inBar && !Items.events.choosing && !optionsMenu && pace != "Waiting")
                { BumperUpdate(); }

                if (Items.cButton[2].clicked && !popUp && !itemsMenu && !trading && !inBar && !Items.events.choosing && !optionsMenu)
                { Scavenge(); }
                if (Items.cButton[1].clicked && !popUp && !itemsMenu && !trading && !inBar && !Items.events.choosing && !optionsMenu)
                { StartBar(); }
                // Hunting is disabled underground and in town, and enabled everywhere else. Each
                // branch fires only on a change, so the colour is not set again every frame.
                if ((Items.underground && Items.wButton[3].useable) || (inCity && Items.wButton[3].useable))
                {
                    Items.wButton[3].useable = false;
                    Items.wButton[3].color = Color.Gray;
                }
                else if (!Items.underground && !Items.wButton[3].useable && !inCity)
                {
                    Items.wButton[3].useable = true;
                    Items.wButton[3].color = Color.DarkGreen;
                }

                if (Items.wButton[3].clicked && !popUp && !itemsMenu && !trading && !inBar && !Items.events.choosing && !optionsMenu)
                { StartHunt(); }

                // A pop-up stops the car each frame, even if something else restored the speed
                // during the frame.
                if (popUp) { Items.trailSpeed = 0; }

                 // With no roaches, the car can only crawl at speed 1, unless it is waiting,
                 // resting or over encumbered, which each hold their own speed.
                 if (roachNumber <= 0 && pace != "Waiting" && pace != "Resting" && pace != "Over Encumbered")
                {
                    pace = "Crawling";
                    spd = 1;
                }

                if (trading) { Items.trailSpeed = 0; daySpeed = 0; }

                // Roach food triples speed while the car is moving and the timer lasts. With spd 2
                // and a timer of 100, trailSpeed is 6 for 99 moving frames, then drops back to 2
                // when the timer reaches 0. The timer does not run down while the car is stopped.
                if (Items.trailSpeed > 0 && Items.roachFoodTimer > 0)
                {
                    Items.roachFoodTimer--;
                    if (Items.roachFoodTimer == 0)
                    { Items.trailSpeed = spd; }
                    else
                    { Items.trailSpeed = spd * 3; }
                }
                // Applies the vehicle layout again whenever the car's frame row does not match
                // Items.vehicle, for example after a truck is bought. Row 76 is the truck and row
                // 0 the car.
                if (Items.vehicle == "truck" && Items.car.frameRow != 76) { VehicleChange("truck"); }
                else if (Items.vehicle == "car" && Items.car.frameRow != 0) { VehicleChange("car"); }

                if (Items.EventInterval()) { EventRoll(); }

                MovementUpdate(Items.trailSpeed);

                // Clock speed, in order of precedence. An open screen freezes it. Lost days force
                // Waiting at idle speed with the car stopped. When the lost days run out, the pace
                // goes back to Steady at speed 2. Resting runs at idle speed, and any other case
                // keeps the last value.
                if (popUp || itemsMenu || optionsMenu || Items.events.choosing) { daySpeed = 0; }
                else if (looseDays > 0)
                {
                    pace = "Waiting";
                    daySpeed = idleDaySpeed;
                    Items.trailSpeed = 0;
                }
                else if (pace == "Waiting" && looseDays <= 0)
                {
                    pace = "Steady";
                    spd = 2;
                    Items.trailSpeed = spd;
                    daySpeed = 1;
                }
                else if (pace == "Resting") { daySpeed = idleDaySpeed; }

                Items.TrailUpdate(gameTime);
                TextWriting(gameTime);


                // The Items button opens the inventory only when no other screen is open.
                if (Items.wButton[0].clicked && !popUp && !optionsMenu && !trading && !inBar && !Items.events.choosing) 
                {
                    ItemMenuSart();
                }
                ItemMenuUpdate();
                OptionsButton();
                CityUpdate();
                TradingUpdate();
                DayEnd();
                CharacterUpdate();
                BarUpdate();



                EventUpdate();
                ButtonUpdate();
            }


        }

        /// <summary>
        /// Draws the travel screen. Every call passes its own layer depth, from 0.001 for the
        /// status panel up to 1 for the DEAD labels, and stacking follows those depths when the
        /// batch is begun in a depth-sorting mode.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {

            // A 520x720 black area at depth 0.485 sits just under the window frame at 0.5.
            spriteBatch.Draw(Items.black, Vector2.Zero, backgroundRectangle2, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, .485f);
            spriteBatch.Draw(background, Vector2.Zero, backgroundRectangle, Color.White, 0, Vector2.Zero, 1,
                SpriteEffects.None, .5f);

            Items.Draw(spriteBatch);
            // The typewriter text is drawn only while a pop-up is up and no event choice is open,
            // because event choices draw their own box.
            if (popUp && typedText != null && !Items.events.choosing)
            {
                spriteBatch.DrawString(font, typedText,
                    new Vector2(TextRectangle.X, TextRectangle.Y),
                    Color.Black, 0, Vector2.Zero, 1, SpriteEffects.None, .91f);
            }

            spriteBatch.DrawString(font, "", new Vector2(650, 400), Color.Black, 0, Vector2.Zero, 1, SpriteEffects.None, 1f);





            // The status block divides by the converter to show kilometres, so 20000 units reads
            // "400 Km". It also lists pace, food and water with their ration names, the weight
            // limit, keys, day and profession.
            spriteBatch.DrawString(compFont, "Travel Distance: " + travelDistance / travelDistanceConverter + " Km" +
                "\nPace:     " + pace + 
           " \nFood:     " + food +
                " / " + foodRationSize +
                "\nWater:  " + water +
                " / " + waterRationSize +
                "\nWeight: " + Items.weight + " / " + Items.maxWeight +
                "KG\nKeys:  " + Items.keys +
                "           Day:  " + Items.day +
                "\nProfession: " + Items.profession,
                new Vector2(545, 425), Color.DarkGreen, 0, Vector2.Zero, 1, SpriteEffects.None, .6f);
            

            #region Draw Name Tags
            // Each name is drawn centred on its tag position, using half its measured size as the
            // origin.
            for (int i = 0; i < Items.charBG.Length; i++)
            {
                spriteBatch.DrawString(compFont, Items.character[i].name, namePosition[i], Color.DarkGreen, 0,
                    compFont.MeasureString(Items.character[i].name) / 2, 1, SpriteEffects.None, .5001f);
            }
            #endregion
            #region Draw Status Bars
            spriteBatch.Draw(Items.black, statBackground, new Rectangle(statRectangle.X, statRectangle.Y, statRectangle.Width, statRectangle.Height),
                    Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, .001f);
            // Black 130x25 boxes are centred under the four name tags, just behind the text depth.
            for (int i = 0; i < namePosition.Length; i++)
            {
                spriteBatch.Draw(Items.black, namePosition[i], nameBox,
                Color.White, 0, new Vector2(nameBox.Width / 2, nameBox.Height / 2), 1, SpriteEffects.None, .50001f);
            }
            #endregion

            if (itemsMenu)
            {
                spriteBatch.DrawString(compFont, "INVENTORY", new Vector2(640, 50), Color.White, 0,
            font.MeasureString("INVENTORY") / 2, 2, SpriteEffects.None, .71f);
                spriteBatch.DrawString(compFont, "Keys:   " + Items.keys + "\nWeight: " + Items.weight + " / " + Items.maxWeight, new Vector2(850, 30), Color.DarkGreen, 0,
           Vector2.Zero, 1, SpriteEffects.None, .72f);

                // While equiping, a DEAD label is drawn under the equip button of each dead
                // character. The mapping matches EquipButtonUpdate: character 0 uses button 4, 1
                // uses button 3, 2 uses button 1, 3 uses button 0, and 4 uses button 2. Indexes
                // above 4, such as the cancel button, get no label.
                if (equiping)
                {
                    spriteBatch.DrawString(compFont, "CHOOSE WHO GETS THE " + equip.text, new Vector2(640, 100), Color.Orange, 0,
compFont.MeasureString("CHOOSE WHO GETS THE " + equip.text) / 2, 2, SpriteEffects.None, .75f);

                    for (int i = 0; i < Items.equipButton.Length; i++)
                    {
                        if (i <= 4)
                        {
                            if (Items.character[i].living == false)
                            {
                                if (i == 0)
                                {
                                    spriteBatch.DrawString(compFont, "DEAD", new Vector2(Items.equipButton[4].location.X, 500), Color.Red, 0,
                                        compFont.MeasureString("DEAD") / 2, 2, SpriteEffects.None, 1f);
                                }
                                if (i == 1)
                                {
                                   
                                    spriteBatch.DrawString(compFont, "DEAD", new Vector2(Items.equipButton[3].location.X, 500), Color.Red, 0,
                                        compFont.MeasureString("DEAD") / 2, 2, SpriteEffects.None, 1f);
                                }
                                if (i == 2)
                                {
                                    spriteBatch.DrawString(compFont, "DEAD", new Vector2(Items.equipButton[1].location.X, 500), Color.Red, 0,
                                        compFont.MeasureString("DEAD") / 2, 2, SpriteEffects.None, 1f);
                                }
                                if (i == 3)
                                {
                                    spriteBatch.DrawString(compFont, "DEAD",new Vector2(Items.equipButton[0].location.X, 500), Color.Red, 0,
                                        compFont.MeasureString("DEAD") / 2, 2, SpriteEffects.None, 1f);
                                }
                                if (i == 4)
                                {
                                    spriteBatch.DrawString(compFont, "DEAD", new Vector2(Items.equipButton[2].location.X, 500), Color.Red, 0,
                                        compFont.MeasureString("DEAD") / 2, 2, SpriteEffects.None, 1f);
                                }
                            }
                        }
                    }
                

                }
            }
            // The options screen draws the current pace and rations next to the first button of
            // each group of three. Each explanation is wrapped by ParseText at the 600 px width
            // that OptionsButton sets while this screen is open.
            if (optionsMenu)
            {
                spriteBatch.DrawString(compFont, "REGULATE", new Vector2(640, 75), Color.DarkGreen, 0, 
             font.MeasureString("REGULATE")/2, 2, SpriteEffects.None, .86f);


                spriteBatch.DrawString(compFont, "Pace:  " + pace, new Vector2(100, Items.oButton[0].location.Y - Items.oButton[0].frameHeight - 15), Color.DarkGreen, 0,
              Vector2.Zero, 1.5f, SpriteEffects.None, .86f);

                spriteBatch.DrawString(compFont, "Rations:  " + foodRationSize, new Vector2(100, Items.oButton[3].location.Y - Items.oButton[0].frameHeight - 15), Color.DarkGreen, 0,
              Vector2.Zero, 1.5f, SpriteEffects.None, .86f);
                
                spriteBatch.DrawString(compFont, "Water:  " + waterRationSize, new Vector2(100, Items.oButton[6].location.Y - Items.oButton[0].frameHeight - 15), Color.DarkGreen, 0,
              Vector2.Zero, 1.5f, SpriteEffects.None, .86f);



                if (paceExplanation != null)
                {
                    spriteBatch.DrawString(compFont, ParseText(paceExplanation), new Vector2(650, Items.oButton[0].location.Y - Items.oButton[0].frameHeight + 33), Color.White, 0, 
                      Vector2.Zero, 1f, SpriteEffects.None, .86f);
                }
                if (foodExplanation != null)
                {
                    spriteBatch.DrawString(compFont, ParseText(foodExplanation), new Vector2(650, Items.oButton[3].location.Y - Items.oButton[0].frameHeight + 33), Color.White, 0, 
                      Vector2.Zero, 1f, SpriteEffects.None, .86f);
                }
                if (waterExplanation != null)
                {
                    spriteBatch.DrawString(compFont, ParseText(waterExplanation), new Vector2(650, Items.oButton[6].location.Y - Items.oButton[0].frameHeight + 33), Color.White, 0, 
                      Vector2.Zero, 1f, SpriteEffects.None, .86f);
                }

            }
            // The store picture and a black sheet are drawn over the same rectangle at depths 0.7
            // and 0.68, with the player's keys and weight shown on top.
            if (trading)
            {
                spriteBatch.Draw(tradingPost, tradeRectangle,tradeRectangle, Color.White, 0, Vector2.Zero,
                    SpriteEffects.None, .7f);
                spriteBatch.Draw(Items.black, tradeRectangle, tradeRectangle, Color.White, 0, Vector2.Zero, SpriteEffects.None, .68f);
                spriteBatch.DrawString(compFont, "Keys:  " + Items.keys, new Vector2(925, 555), Color.DarkGreen, 0,
                    Vector2.Zero, 1.25f, SpriteEffects.None, .71f);

                spriteBatch.DrawString(compFont, "Weight:  " + Items.weight + " / " + Items.maxWeight, new Vector2(925, 590), Color.DarkGreen, 0,
                   Vector2.Zero, 1.25f, SpriteEffects.None, .71f);
            }

            // The city name is drawn twice 5 px apart, dark red over black, which gives the label
            // a drop shadow.
            if (inCity)
            {
                spriteBatch.DrawString(cityFont, cityName ?? "", new Vector2(900, 75), Color.DarkRed, 0, cityFont.MeasureString(cityName ?? "") / 2,
                    1, SpriteEffects.None, .411f);
                spriteBatch.DrawString(cityFont, cityName ?? "", new Vector2(905, 75), Color.Black, 0, cityFont.MeasureString(cityName ?? "") / 2,
                    1, SpriteEffects.None, .41f);
            }

        }



        #endregion

        /// <summary>
        /// Stores the enemy's name, sheet row, damage, hit points, slash flag and prize in the
        /// public fields and raises startFight. Cave rolls, scavenging, events and the cult leader
        /// all start fights through here.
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
        /// Passes the stored prize to Items.events as won or lost depending on fightWin. Nothing is
        /// passed while an event choice is set.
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
        public void StartGetAway()
        {
            startGetAway = true;
        }

        public void StartHunt()
        {
            huntStart = true;
        }



        #region Movement
        /// <summary>
        /// Travel units per kilometre. Checkpoints, event intervals, map payouts and the display
        /// all divide or multiply by it, so changing it rescales every distance together while the
        /// per-frame speeds stay the same. At Steady speed 2, one kilometre takes 25 frames.
        /// </summary>
        public int travelDistanceConverter = 50;

        public int prize;
        /// <summary>
        /// Scavenges made in the current town, from 0 to 5. It sets the strength of the next
        /// scavenge fight, and CityUpdate zeroes it once the car leaves town.
        /// </summary>
        public int scavenge;
        /// <summary>
        /// Advances the distance, map and random-event counters by the frame's speed, then updates
        /// the map marker, roach animation, wheel spin, scrolling backdrop and map key payouts.
        /// </summary>
        public void MovementUpdate(int speed)
        {
            mapUsed += speed;
            travelDistance += speed;
            rndmEventInterval += speed;

            // The map counts in steps of 20 km: 100000 units is 2000 km, which gives 100.
            Items.map.travelDistance = travelDistance / travelDistanceConverter / 20;

            // Roach animation interval is 90 divided by speed using integer division: 90 at 1, 45
            // at 2 and 22 at 4. When stopped it is set to 0, which also avoids a division by zero.
            if (speed != 0)
            {
                for (int i = 0; i < Items.roach.Length; i++)
                { Items.roach[i].interval = 90 / speed; }
            }
            else
            {
                for (int i = 0; i < Items.roach.Length; i++)
                { Items.roach[i].interval = 0; }
            }
            // Wheels turn backwards by the speed each frame and wrap into the 0 to 360 range.
            for (int i = 0; i < Items.wheel.Length; i++)
            {
                Items.wheel[i].rotation -= speed;
                if (Items.wheel[i].rotation <= 0)
                {
                    Items.wheel[i].rotation += 360;
                }
            }

            WalkBGUpdate();
            // Every 50 km, maps pay 5 keys each, and each character holding a metal detector pays
            // the same again. With 3 maps and one detector, that is 15 + 15 = 30 keys.
            if (mapUsed >= 50 * travelDistanceConverter)
            {
                foreach (Character c in Items.character)
                {
                    if (c.weapon.type == Item.Type.metalDetector)
                    {
                        Items.keys += 5 * maps;
                    }
                }
                Items.keys += 5 * maps;
                mapUsed = 0;
            }
        }

        #endregion
        #region PopUp
        /// <summary>
        /// Opens a pop-up. It stops travel and the clock, dims the screen to alpha 225, shows the
        /// picture, outline and text boxes, and starts the typewriter on the text. Buttons come
        /// from the overloads below. When a fez or top hat is carried, a hat sprite is laid over
        /// some pictures, and the fez wins when both are carried.
        /// </summary>
        public void PopUp(Texture2D picture, string text)
        {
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
            
            if (fez)
            {
                AddFez();
            }
            else if (topHat)
            {
                AddTopHat();
            }

        }
        /// <summary>
        /// One button, centred at (640, 650), with its action stored in buttonState[0].
        /// </summary>
        public void PopUp(Texture2D picture, string text, ButtonState button1)
        {
            PopUp(picture, text);
            ButtonShow(button1, Items.button[0], new Vector2(640, 650));

        }

        /// <summary>
        /// Two buttons placed around x 640, with their centres one button width plus 40 px apart.
        /// For a 200 px button: first at 640 - 120 = 520, second at 520 + 240 = 760, which leaves a
        /// 40 px gap.
        /// </summary>
        public void PopUp(Texture2D picture, string text, ButtonState button1, ButtonState button2)
        {   
            PopUp(picture, text);
            Vector2 v = new Vector2(640 - (Items.button[0].frameWidth / 2 + 20), 650);
            ButtonShow(button1, Items.button[0], v);
            v.X += (Items.button[0].frameWidth +40);
            ButtonShow(button2, Items.button[1], v);
        }
        /// <summary>
        /// Closes any pop-up. It kills every pop-up button, removes the dimming and boxes, hides
        /// the hat, and restores the car to spd and the clock to 1. Handlers that chain into a
        /// second pop-up call it first so the new one starts clean.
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
        /// Places the hat sprite, from source x 0, over six event pictures, each with its own
        /// position, rotation and scale. For any other picture, alive is left as it was.
        /// </summary>
        public void AddFez()
        {
            Items.fez.UpdateSprite(83, 82, 0, 0, Color.White, 0, 0, SpriteEffects.None);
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
            else if (Items.pictureBlock.texture == death)
            {
                Items.fez.location = new Vector2(640, 70);
                Items.fez.rotation = 50;
                Items.fez.scale = 1.2f;
                Items.fez.alive = true;
            }
            else if (Items.pictureBlock.texture == weatherEvent)
            {
                Items.fez.location = new Vector2(600, 115);
                Items.fez.rotation = 300;
                Items.fez.scale = .5f;
                Items.fez.alive = true;
            }
            else if (Items.pictureBlock.texture == trunk)
            {
                Items.fez.location = new Vector2(590, 200);
                Items.fez.rotation = 20;
                Items.fez.scale = 1.3f;
                Items.fez.alive = true;
            }
            else if (Items.pictureBlock.texture == poison)
            {
                Items.fez.location = new Vector2(700, 175);
                Items.fez.rotation = 0;
                Items.fez.scale = 1f;
                Items.fez.alive = true;
            }
    
        }
        /// <summary>
        /// Same table as AddFez but with source x 82 and a few shifted positions. The final step
        /// tilts the hat 15 units less than the table value, and it applies to every picture.
        /// </summary>
        public void AddTopHat()
        {
            Items.fez.UpdateSprite(83, 82, 82, 0, Color.White, 0, 0, SpriteEffects.None);
            if (Items.pictureBlock.texture == sick)
            {
                Items.fez.location = new Vector2(690, 175);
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
            else if (Items.pictureBlock.texture == death)
            {
                Items.fez.location = new Vector2(640, 70);
                Items.fez.rotation = 50;
                Items.fez.scale = 1.2f;
                Items.fez.alive = true;
            }
            else if (Items.pictureBlock.texture == weatherEvent)
            {
                Items.fez.location = new Vector2(600, 115);
                Items.fez.rotation = 300;
                Items.fez.scale = .5f;
                Items.fez.alive = true;
            }
            else if (Items.pictureBlock.texture == trunk)
            {
                Items.fez.location = new Vector2(610, 210);
                Items.fez.rotation = 40;
                Items.fez.scale = 1.3f;
                Items.fez.alive = true;
            }
            else if (Items.pictureBlock.texture == poison)
            {
                Items.fez.location = new Vector2(690, 175);
                Items.fez.rotation = 0;
                Items.fez.scale = 1f;
                Items.fez.alive = true;
            }
            Items.fez.rotation -= 15;
        }
        #endregion




        #region Button
        /// <summary>
        /// Moves and shows the given button, finds its index in Items.button by reference so
        /// buttonState records its action, and sets the caption. A button that is not in
        /// Items.button gets a caption but no stored action.
        /// </summary>
        public void ButtonShow(ButtonState newButtonState, Button button, Vector2 newPosition)
        {
            button.location = newPosition;
            button.alive = true;
            for (int i = 0; i < Items.button.Length; i++)
            {
                if (button == Items.button[i])
                { buttonState[i] = newButtonState; }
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
                    // On the first cult prompt the picture is the cave, so the button reads "Leave
                    // Her". Over the cult leader's own picture it reads "Run".
                    if (Items.pictureBlock.texture == cave)
                    { button.text = "Leave Her"; }
                    else
                    { button.text = "Run"; }
                    break;
                case ButtonState.banditRun:
                    button.text = "Run!";
                    break;
                case ButtonState.gameOver:
                    button.text = "End Game";
                    break;
            }
        }
        /// <summary>
        /// Each clicked pop-up button runs the handler stored for its index. A handler that opens a
        /// new pop-up refills buttonState, and the loop then goes on to the next index.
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
                        case ButtonState.gameOver:
                            bgameOver();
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
        /// Closes the cave prompt and rolls Items.Roll(0, 12) for loot. 0 rolls again: 15 gives the
        /// rare sword, anything else a bat and a smoke grenade. 1 and 5 both give 15 dogFood and 15
        /// water. 2 finds nothing. 3, 4, 6, 7 and 8 give fixed items. 9 starts a Large Rat fight
        /// and anything higher a Giant Ant fight, both with prize 2. ItemUpdate then refreshes the
        /// totals.
        /// </summary>
        public void bCaveEnter()
        {
            EndPopUp();
            roll = Items.Roll(0, 12);
            if (roll == 0)
            {
                roll = Items.Roll(0, 25);
                if (roll == 15)
                {
                    PopUp(cave, "You have found Ralem's Sword. The sword is vibrant with massive power. This is truly a rare find.", ButtonState.continueOn);
                    AddItem(Item.Type.RalemsSword, 1);
                }
                else
                {
                    PopUp(cave, "You search the cave and find a rat stick and a smoke gernade.", ButtonState.continueOn);
                    AddItem(Item.Type.bat, 1);
                    AddItem(Item.Type.smoke, 1);
                }
            }
            else if (roll == 1)
            {
                PopUp(cave, "You search the cave and find 15 beans and 15 water.", ButtonState.continueOn);
                AddItem(Item.Type.dogFood, 15);
                AddItem(Item.Type.water, 15);
            }
            else if (roll == 2)
            {
                PopUp(scruffy, "You don't find any items, but you do find a skeleton that looks like he used to be a janitor with porno mags lying around him.", ButtonState.continueOn);
            }
            else if (roll == 3)
            {

                PopUp(cave, "You search the cave and find 5 wrenches.", ButtonState.continueOn);
                AddItem(Item.Type.wrench, 5);
            }
            else if (roll == 4)
            {

                PopUp(cave, "You search the cave and find 5 bandages.", ButtonState.continueOn);
                AddItem(Item.Type.bandages, 5);
            }
            else if (roll == 5)
            {

                PopUp(cave, "You search the cave and find 15 beans and 15 water.", ButtonState.continueOn);
                AddItem(Item.Type.dogFood, 15);
                AddItem(Item.Type.water, 15);
            }
            else if (roll == 6)
            {

                PopUp(cave, "You search the cave and find 2 bowls of lunar sugar.", ButtonState.continueOn);
                AddItem(Item.Type.lunarSugar, 2);
            }
            else if (roll == 7)
            {
                PopUp(cave, "You search the cave and find 20 water.", ButtonState.continueOn);
                AddItem(Item.Type.water, 20);
            }
            else if (roll == 8)
            {
                PopUp(cave, "You search the cave and find a magic wand.", ButtonState.continueOn);
                AddItem(Item.Type.wand, 1);
            }
            else if (roll == 9)
            {
                PopUp(cave, "You search the cave but you dont find anything. While you leave the cave you come across a large rat.", ButtonState.continueOn);
                StartFight("Large Rat", 1, 10, 100, true, 2);
            }
            else
            {
                PopUp(cave, "You search the cave but you dont find anything. While you leave the cave you come across a giant ant.", ButtonState.continueOn);
                StartFight("Giant Ant", 2, 10, 100, true, 2);
            }
            ItemUpdate();
        }

        /// <summary>
        /// Throws the player out of the store. Reached from the warning pop-up, from a second catch
        /// in TradingUpdate, and from the store button after two catches. It lowers Items.steal by
        /// 25, counts one more catch and closes the store.
        /// </summary>
        public void bScrewOff()
        {
            EndPopUp();
            PopUp(shopKeep, "Get out of here!", ButtonState.continueOn);
            Items.steal -= 25;
            stealingCaught++;
            BuyScreenEnd();

        }

        /// <summary>
        /// Inside the cave, the cult leader claims character 0, and the player is offered Fight or
        /// Run.
        /// </summary>
        public void bcaveEnterCult()
        {
            EndPopUp();
            PopUp(cultLeader, Items.character[0].name + " pledged her life to me years ago. She is mine to practice my mystical dark magic on.", ButtonState.fightCultLeader, ButtonState.runCultLeader);
        }

        /// <summary>
        /// Starts the cult leader fight: 3 damage, 50 hit points, no slash, prize 1.
        /// cultLeaderFight makes EncounterUpdate kill character 0 and record the loss when fightWin
        /// is false.
        /// </summary>
        public void bfightCultLeader()
        {
            EndPopUp();
            cultLeaderFight = true;
            StartFight("Cult Leader", 0, 3, 50, false, 1);
        }

        /// <summary>
        /// Running away gives up character 0, who dies through Death(false).
        /// </summary>
        public void brunCultLeader()
        {
            EndPopUp();
            Items.character[0].Death(false);
        }

        public void bbanditRun()
        {
            EndPopUp();
            startGetAway = true;
        }
        public void bgameOver()
        {
            EndPopUp();
            lose = true;
        }
        #endregion


        #region Writing
        /// <summary>
        /// Resets the typewriter for a new message at 25 ms per character and wraps it once up
        /// front, so TextWriting only cuts substrings.
        /// </summary>
        public void TextBoxDraw(string newWrite)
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
        /// Wraps greedily at TextRectangle.Width, measured with font. A word is moved to a new line
        /// when the current line plus that word is too wide, and each word keeps a trailing space.
        /// With a 100 px width and 40 px words, "aa bb cc" gives "aa bb " then "cc ".
        /// </summary>
        public string ParseText(string write)
        {
            string line = String.Empty;
            string returnString = String.Empty;
            string[] wordArray = write.Split(' ');

            foreach (string word in wordArray)
            {
                if (font.MeasureString(line + word).Length() > TextRectangle.Width)
                {
                    returnString = returnString + line + '\n';
                    line = String.Empty;
                }
                line = line + word + ' ';
            }
            return returnString + line;
        }
        /// <summary>
        /// Reveals elapsed milliseconds divided by 25 characters each frame, so a 16.7 ms frame
        /// shows about 0.67 more characters. The fraction builds up in typedTextLength, and it is
        /// clamped at the full length, which marks the text done. A delay of 0 shows the whole text
        /// at once.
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
                    else
                    {
                        if (typedTextLength < parsedText.Length)
                        {
                            typedTextLength += gameTime.ElapsedGameTime.TotalMilliseconds / delayInMilliseconds;
                            if (typedTextLength >= parsedText.Length)
                            {
                                typedTextLength = parsedText.Length;
                                isDoneDrawing = true;
                            }
                            typedText = parsedText.Substring(0, (int)typedTextLength);
                        }
                    }
                }
            }
        }

        #endregion


        #region ItemMenu
        /// <summary>
        /// Closes the inventory: restores the car to spd and the clock to 1, hides the inventory
        /// buttons and slots, shows the walk buttons, and recomputes totals after any discards.
        /// </summary>
        public void ItemMenuEnd()
        {
            daySpeed = 1;
            Items.trailSpeed = spd;
            Items.ItemsBG.alive = false;
            for (int i = 0; i < Items.iButton.Length; i++)
            { Items.iButton[i].alive = false; }
            for (int i = 0; i < Items.itemSlot.Length; i++)
            { Items.itemSlot[i].alive = false; }
            for (int i = 0; i < Items.wButton.Length; i++)
            { Items.wButton[i].alive = true; }
            itemsMenu = false;
            ItemUpdate();
        }
        
        /// <summary>
        /// Handles one inventory frame: the equip prompt, items flagged for equipping, the page
        /// buttons, closing, and the sliding camera.
        /// </summary>
        public void ItemMenuUpdate()
        {
            if (itemsMenu)
            {
                EquipButtonUpdate();
                // A slot flagged for equipping opens the character prompt, and one unit leaves the
                // inventory at once. Cancelling in EquipButtonUpdate adds it back through AddItem.
                foreach (Item i in Items.itemSlot)
                {
                    if (i.equip)
                    {
                        Equip(i.type);
                        i.Discard(1);
                        i.equip = false;
                    }
                }
                // The back button shows on any page after the first, and both page buttons hide
                // while the camera is sliding.
                if (itemsPage.X > 0 && !iMoving)
                { Items.iButton[1].alive = true; }
                else { Items.iButton[1].alive = false; }

                // The forward button needs the slot after the last visible one to exist and be
                // filled. From (0, 9), slot 10 must be below Length - 1 and not empty.
                if (itemsPage.Y + 1 < Items.itemSlot.Length - 1 && Items.itemSlot[(int)itemsPage.Y + 1].type != Item.Type.none && !iMoving)
                { Items.iButton[0].alive = true; }
                else { Items.iButton[0].alive = false; }


                // Closing also zeroes the camera, which paging has moved sideways.
                if (Items.iButton[2].clicked)
                { ItemMenuEnd(); 
                    Items.Camera = Vector2.Zero;
                
                }

                if (Items.iButton[0].clicked)
                {
                    itemsPage.X += 5;
                    itemsPage.Y += 5;
                    iMoving = true;
                    iCamSpeed = -20;
                }
                else if (Items.iButton[1].clicked)
                {
                    itemsPage.X -= 5;
                    itemsPage.Y -= 5;
                    iMoving = true;
                    iCamSpeed = 20;
                }
                // The camera slides 20 px per frame. Going forward it stops when the new first
                // slot's screen position reaches x 300 or less; going back, when it reaches 250 or
                // more.
                if (iMoving)
                {
                    Items.Camera.X += iCamSpeed;
                    if ((iCamSpeed < 0 && Items.itemSlot[(int)itemsPage.X].position.X <= 300)
                        || (iCamSpeed > 0 && Items.itemSlot[(int)itemsPage.X].position.X >= 250))
                    {
                        iCamSpeed = 0;
                        iMoving = false;
                    }
                }
            }
            }

        /// <summary>
        /// Opens the inventory. Selling is allowed only in a city, and the view starts at slots 0
        /// to 9. Travel, the clock and the walk buttons are switched off until ItemMenuEnd.
        /// </summary>
        public void ItemMenuSart()
        {

            if (inCity)
            {
                foreach (Item i in Items.itemSlot)
                {
                    i.sellAllowed = true;
                }
            }
            else
            {
                foreach (Item i in Items.itemSlot)
                {
                    i.sellAllowed = false;
                }
            }



            itemsMenu = true;
            daySpeed = 0;
            Items.trailSpeed = 0;
            Items.ItemsBG.alive = true;
            itemsPage = new Vector2(0, 9);
          
            for (int i = 0; i < Items.iButton.Length; i++)
            { Items.iButton[i].alive = true; }
            for (int i = 0; i < Items.itemSlot.Length; i++)
            { Items.itemSlot[i].alive = true; }
            for (int i = 0; i < Items.wButton.Length; i++)
            { Items.wButton[i].alive = false; }
        }

        /// <summary>
        /// Recomputes every inventory-based total from Items.itemSlot: weight, food and water
        /// counts, roach, map and bucket counts, the hat and flashlight flags, and the medical and
        /// mechanical scores on top of their Items bases. Call it after any change to inventory or
        /// party. It also forces Over Encumbered when too heavy, shows one roach sprite per roach
        /// carried, and recounts living party members.
        /// </summary>
        public void ItemUpdate()
        {

            Items.weight = 0;
            maps = 0;
            buckets = 0;
            water = 0;
            food = 0;
            fez = false;
            topHat = false;
            flashlight = false;
            roachNumber = 0;
            medicalItems = Items.medical;
            mechanicalItems = Items.mechanical;
            foreach (Item i in Items.itemSlot)
            {
                mechanicalItems += i.mechanicModifier;
                medicalItems += i.medicModifier;
                luckItems += i.luckModifier;
                fightingItems += i.fightingModifier;
                if (i.type == Item.Type.roach) { roachNumber += i.quantity; }
                if (i.type == Item.Type.fez) { fez = true; }
                if (i.type == Item.Type.topHat) { topHat = true; }
                
                if (i.type == Item.Type.flashlight) { flashlight = true; }
                if (i.type == Item.Type.map) { maps += i.quantity; }
                if (i.type == Item.Type.bucket) { buckets += i.quantity; }
                if (i.water) { water += i.quantity; }
                if (i.food) { food += i.quantity; }
                // Weight is item weight times quantity, so ten items of weight 2 add 20.
                Items.weight += (i.weight * i.quantity);
            }
            // Too much weight stops the car until items are sold or discarded. BumperUpdate and
            // OptionsMenuEnd apply the same rule.
            if (Items.weight > Items.maxWeight)
            {
                pace = "Over Encumbered";
                Items.trailSpeed = 0;
                spd = 0;

            }
            // Roach sprite i shows while at least i + 1 roaches are carried. With 2 roaches,
            // sprites 0 and 1 show and the rest hide.
            for (int i = 0; i < Items.roach.Length; i++)
            {
                if (roachNumber >= i + 1)
                { Items.roach[i].alive = true; }
                else { Items.roach[i].alive = false; }
            }
            // Key payouts count at most three maps.
            if (maps > 3)
            { maps = 3; }

            Items.partyMembers = 0;
            foreach (Character c in Items.character)
            {
                
                if (c.living)
                {
                    Items.partyMembers++;
                }
            }
        }
        #endregion
        #region Equipping
        /// <summary>
        /// Opens the choose-a-character prompt for the given item type. It zeroes the camera, shows
        /// the equip box and buttons, moves each character's weapon to its prompt position, and
        /// locks the item slots and inventory buttons until EndEquip. Button 2 carries the player's
        /// name.
        /// </summary>
        public void Equip(Item.Type type)
        {
            Items.Camera = Vector2.Zero;
            equiping = true;
            equip.TypeUpdate(type);
            Items.equipBox.alive = true;
            foreach (Button b in Items.equipButton)
            {
                b.alive = true;
            }
            foreach (Character c in Items.character)
            {
                c.EquipWeaponPosition();
            }
            foreach (Item i in Items.itemSlot)
            {
                i.clickAllowed = false;
            }
            foreach (Button b in Items.iButton)
            {
                b.alive = false;
            }

            Items.equipButton[2].text = Items.character[4].name;

        }
        /// <summary>
        /// Gives the item to the character behind the clicked button: button 0 is character 3, 1 is
        /// 2, 2 is 4, 3 is 1 and 4 is 0. A weapon the character already held goes back to the
        /// inventory. A click on a dead character does nothing and the prompt stays open. Button 5
        /// cancels and puts the item back.
        /// </summary>
        public void EquipButtonUpdate()
        {
            if (Items.equipButton[0].clicked)
            {
                if (Items.character[3].living)
                {
                    if (Items.character[3].weapon.type != Item.Type.none)
                    { AddItem(Items.character[3].weapon.type, 1); }

                    Items.character[3].Equip(equip.type);
                    EndEquip();
                }
            }
            if (Items.equipButton[1].clicked)
            {
                if (Items.character[2].living)
                {
                    if (Items.character[2].weapon.type != Item.Type.none)
                    { AddItem(Items.character[2].weapon.type, 1); }

                    Items.character[2].Equip(equip.type);
                    EndEquip();
                }
            }
            if (Items.equipButton[2].clicked)
            {
                if (Items.character[4].living)
                {
                    if (Items.character[4].weapon.type != Item.Type.none)
                    { AddItem(Items.character[4].weapon.type, 1); }

                    Items.character[4].Equip(equip.type);
                    EndEquip();
                }
            }
            if (Items.equipButton[3].clicked)
            {
                if (Items.character[1].living)
                {
                    if (Items.character[1].weapon.type != Item.Type.none)
                    { AddItem(Items.character[1].weapon.type, 1); }

                    Items.character[1].Equip(equip.type);
                    EndEquip();
                }
            }
            if (Items.equipButton[4].clicked)
            {
                if (Items.character[0].living)
                {
                    if (Items.character[0].weapon.type != Item.Type.none)
                    { AddItem(Items.character[0].weapon.type, 1); }

                    Items.character[0].Equip(equip.type);
                    EndEquip();
                }
            }
            if (Items.equipButton[5].clicked)
            {
                AddItem(equip.type, 1);
                EndEquip();
            }
        }
        /// <summary>
        /// Closes the prompt, puts the weapons back, unlocks the slots, and restarts the inventory
        /// through ItemMenuEnd and ItemMenuSart. Equip zeroed the camera, so the restart also sets
        /// the page back to (0, 9) to match.
        /// </summary>
        public void EndEquip()
        {

            equiping = false;
            foreach (Character c in Items.character)
            {
                c.ResetWeaponPosition();
            }
            foreach (Button b in Items.equipButton)
            {
                b.alive = false;
            }
            foreach (Item i in Items.itemSlot)
            {
                i.clickAllowed = true;
            }
            foreach (Button b in Items.iButton)
            {
                b.alive = true;
            }
            Items.equipBox.alive = false;
            ItemMenuEnd();
            ItemMenuSart();
        }
        #endregion

        #region Pace

        /// <summary>
        /// pace is both displayed text and state. The values compared across this class are
        /// Stopped, Crawling, Steady, Breakneck, Resting, Waiting and Over Encumbered, with
        /// Crawling, Steady and Breakneck getting spd 1, 2 and 4. Rations go Filling, Adequate,
        /// Crumbs, Starving for food and Copious, Quenching, Sips, Dehydration for water, and must
        /// match the option button captions.
        /// </summary>
        public string foodRationSize = "Adequate";
        public string waterRationSize = "Quenching";
        public string pace = "Stopped";
        public int spd = 0;
        public string temperature = "Warm";
        public string Weather = "Sunny";

        /// <summary>
        /// Food and water totals counted by ItemUpdate. DayEnd compares them with the day's ration.
        /// </summary>
        public int food;
        public int water;
        public string foodExplanation;
        public string waterExplanation;
        public string paceExplanation;
        /// <summary>
        /// The left bumper steps the pace up and the right bumper steps it down, one step per frame
        /// the input reads true. From Steady, LB gives Breakneck at speed 4 and RB gives Crawling
        /// at speed 1. Leaving Stopped, Resting or Over Encumbered starts Crawling with the clock
        /// back at 1. Either way, too much weight forces Over Encumbered at speed 0.
        /// </summary>
        public void BumperUpdate()
        {
            if (Items.player.LB)
            {
                if (pace == "Stopped" || pace == "Resting" || pace == "Over Encumbered")
                { spd = 1; pace = "Crawling";
                    daySpeed = 1;
                }
                else if (pace == "Crawling")
                { spd = 2; pace = "Steady"; }
                else if (pace == "Steady")
                { spd = 4; pace = "Breakneck"; }

                if (Items.weight > Items.maxWeight)
                {
                    pace = "Over Encumbered";
                    spd = 0;
                }
                Items.trailSpeed = spd;
            }
            else if (Items.player.RB)
            {
                if (pace == "Breakneck")
                { spd = 2; pace = "Steady"; }
                else if (pace == "Steady")
                { spd = 1; pace = "Crawling"; }
                else if (pace == "Crawling")
                { spd = 0; pace = "Stopped"; }

                if (Items.weight > Items.maxWeight)
                {
                    pace = "Over Encumbered";
                    spd = 0;
                }
                Items.trailSpeed = spd;
            }
        }
        #endregion
        #region Options
        /// <summary>
        /// Closes the options screen: shows the walk buttons, forces Over Encumbered if too heavy,
        /// applies the chosen speed, hides the options objects, and puts back the pop-up wrap width
        /// that OptionsButton narrowed.
        /// </summary>
        public void OptionsMenuEnd()
        {  
            
           
            foreach (Button b in Items.wButton)
            { b.alive = true; }
            if (Items.weight > Items.maxWeight)
            {
                pace = "Over Encumbered";
                spd = 0;
            }
            optionsMenu = false;
            Items.darkness.A = 0;
            Items.trailSpeed = spd;
            Items.optionWindow.alive = false;
            Items.rbLB.alive = false;
            for (int i = 0; i < Items.oButton.Length; i++)
            {
                Items.oButton[i].alive = false;
            }
            TextRectangle.Width = Items.writeBlock.frameWidth - 60;
            daySpeed = 1;

        }

        /// <summary>
        /// Clock multiplier while waiting out lost days or resting: 15 times normal, so 120 frames
        /// per day.
        /// </summary>
        public int idleDaySpeed = 15;
        /// <summary>
        /// Opens the options screen from walk button 1 when nothing else is open, then handles it
        /// each frame. It sets the explanation texts for the current choices, applies clicks, and
        /// highlights the chosen buttons.
        /// </summary>
        public void OptionsButton()
        {
            if (Items.wButton[1].clicked && !popUp && !itemsMenu && !trading && !inBar && !Items.events.choosing && !optionsMenu)
            {

                if (!optionsMenu)
                {
                    // Narrows wrapping to 600 px so ParseText fits the explanations in the
                    // right-hand column. OptionsMenuEnd puts the width back.
                    TextRectangle.Width = 600;
                    optionsMenu = true;
                    Items.darkness.A = 225;
                    Items.trailSpeed = 0;
                    Items.optionWindow.alive = true;
                    Items.rbLB.alive = true;
                    for (int i = 0; i < Items.oButton.Length; i++)
                    {
                        Items.oButton[i].alive = true;
                    }
                    daySpeed = 0;

                    foreach (Button b in Items.wButton)
                    { b.alive = false; }
                }
            }
            if (optionsMenu)
            {
                if (pace == "Crawling")
                { paceExplanation = "The slowest speed to travel. Crawling will take you the most time to get where you are going but, also the safest."; }
                else if (pace == "Steady")
                { paceExplanation = "Slightly faster than crawling. A steady pace is the best for someone who wants a little bit of safety and speed."; }
                else if (pace == "Breakneck")
                { paceExplanation = "Breakneck is the fastest speed. Throw safety to the wind and leave anyone behind who can't keep up."; }
                else if (pace == "Resting")
                { paceExplanation = "You are currently resting. Resting increased you and your parties mood and health. To start moving again select new speed."; }
                else if (pace == "Over Encumbered")
                { paceExplanation = "You have way to much stuff to fit inside your vehicle. You need to sell or discard items to start moving again."; }
                else if (pace == "Stopped")
                { paceExplanation = "You are not moving right now. To start moving select a speed."; }

                if (waterRationSize == "Copious")
                { waterExplanation = "You have plenty of water and everyone's mood increases slightly. Everyone in the party drinks 3 gallons of water each."; }
                else if (waterRationSize == "Quenching")
                { waterExplanation = "You have a decent amount of water and everyone's mood doesn't change. Everyone in the party drinks 2 gallons of water each."; }
                else if (waterRationSize == "Sips")
                { waterExplanation = "You have barely any water and everyone's mood drops slightly. Everyone in your party drinks 1 gallons of water each."; }
                else if (waterRationSize == "Dehydration")
                { waterExplanation = "You and your party dont have any water and everyone is getting frustrated. You need to find water soon or you will all die."; }

                if (foodRationSize == "Filling")
                { foodExplanation= "You have plenty of food for everyone and their mood increases slightly. Everyone in the party eats 3 food items each."; }
                else if (foodRationSize == "Adequate")
                { foodExplanation= "You have a decent amount of food and everyone's mood doesn't change. Everyone in the party eats 2 food items each."; }
                else if (foodRationSize == "Crumbs")
                { foodExplanation = "You have barely any food and everyone's mood drops slightly. Everyone in your party eats 1 food item each."; }
                else if (foodRationSize == "Starving")
                { foodExplanation = "You and your party dont have any food and everyone is getting frustrated. You need to find more food soon or you will all die."; }
            
                // Buttons 0 to 2 set the pace to their caption with speed 4, 2 or 1. Buttons 3 to
                // 5 set the food ration, 6 to 8 the water ration, 9 rests at speed 0, and 10
                // closes the screen. The speed takes effect on closing.
                if (Items.oButton[0].clicked)
                { pace = Items.oButton[0].text; spd = 4; }
                if (Items.oButton[1].clicked)
                { pace = Items.oButton[1].text; spd = 2; }
                if (Items.oButton[2].clicked)
                { pace = Items.oButton[2].text; spd = 1; }
                if (Items.oButton[3].clicked)
                { foodRationSize = Items.oButton[3].text; }
                if (Items.oButton[4].clicked)
                { foodRationSize = Items.oButton[4].text; }
                if (Items.oButton[5].clicked)
                { foodRationSize = Items.oButton[5].text; }
                if (Items.oButton[6].clicked)
                { waterRationSize = Items.oButton[6].text; }
                if (Items.oButton[7].clicked)
                { waterRationSize = Items.oButton[7].text; }
                if (Items.oButton[8].clicked)
                { waterRationSize = Items.oButton[8].text; }
                if (Items.oButton[9].clicked)
                { pace = "Resting"; spd = 0; }
                if (Items.oButton[10].clicked)
                { OptionsMenuEnd(); }

                // A button is highlighted steel blue when its caption matches the pace or either
                // ration, or when it is the Rest button while Resting. Every other button is light
                // blue.
                for (int i = 0; i < Items.oButton.Length; i++)
                {
                    if (Items.oButton[i].text == pace || Items.oButton[i].text == foodRationSize
                        || Items.oButton[i].text == waterRationSize || (pace == "Resting" && Items.oButton[i].text == "Rest"))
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
        #endregion
        #region Bar
        /// <summary>
        /// Opens the current city's bar when nothing else is open. It stops the car and clock and
        /// picks the bar art row from the city. Row 0 shows six buttons. Row 720 hides button 0,
        /// and its city handlers give button 0 no text. Cape Canaveral and None keep the row from
        /// the last bar.
        /// </summary>
        public void StartBar()
        {
            if (!popUp && !itemsMenu && !trading && !inBar && !Items.events.choosing && !optionsMenu)
            {
                Items.trailSpeed = 0;
                pace = "Stopped";



                if (city == City.SaltLakeCity)
                {
                    Items.bar.frameRow = 0;
                }
                else if (city == City.Denver)
                {
                    Items.bar.frameRow = 720;
                }
                else if (city == City.Springfield)
                {
                    Items.bar.frameRow = 0;
                }
                else if (city == City.Memphis)
                {
                    Items.bar.frameRow = 720;
                }
                else if (city == City.Tallahassee)
                {
                    Items.bar.frameRow = 0;
                }

                if (Items.bar.frameRow == 0)
                {
                    foreach (Button b in Items.barButton)
                    { b.alive = true; }

                    Items.barButton[0].location = new Vector2(100, 250);
                    Items.barButton[1].location = new Vector2(400, 225);
                    Items.barButton[2].location = new Vector2(575, 200);
                    Items.barButton[3].location = new Vector2(850, 300);
                    Items.barButton[4].location = new Vector2(1200, 175);
                    Items.barButton[5].location = new Vector2(640, 600);
                }
                else
                {
                    foreach (Button b in Items.barButton)
                    { b.alive = true; }
                    Items.barButton[0].alive = false;
                    Items.barButton[1].location = new Vector2(250, 240);
                    Items.barButton[2].location = new Vector2(575, 200);
                    Items.barButton[3].location = new Vector2(850, 300);
                    Items.barButton[4].location = new Vector2(1200, 225);
                    Items.barButton[5].location = new Vector2(640, 600);
                }


                daySpeed = 0;
                Items.trailSpeed = 0;
                Items.bar.alive = true;
                inBar = true;
            }
        }

        /// <summary>
        /// Each frame, every city's bar handler is called, and each one checks city itself, so only
        /// the current city's patrons answer. Clicks wait while a pop-up or event choice is open,
        /// and button 5 leaves the bar.
        /// </summary>
        public void BarUpdate()
        {
            if (inBar)
            {
                if (!popUp && !Items.events.choosing)
                {
                    SaltLakeCityBar();
                    DenverBar();
                    SpringfieldBar();
                    MemphisBar();
                    TallahasseeBar();
                }
                if (!Items.events.choosing)
                {
                    if (Items.barButton[5].clicked)
                    { BarEnd(); }
                }
            }
        }
        public void SaltLakeCityBar()
        {
            if (city == City.SaltLakeCity)
            {
                if (Items.barButton[0].clicked)
                {
                    Items.events.Talk("Hey there, you are traveling to Cape Canaveral. Good luck out there. I knew this guy who used to travel outside the city a lot. He used to tell me about all the random items he would find in caves and something about how important it was to keep a flashlight on you if you plan on scavenging.");
                }
                if (Items.barButton[1].clicked)
                {
                    Items.events.Talk("HI! I guess you are off to the ol' Cape. I've been traveling these roads for many years now. If you plan on making it out of this city, you need to make sure you have a healthy balance of weapons, food and water. Everything on the path is a little strange. For instance, rad snakes don't just poison you. Their poison glands were some how affected by the radiation and now they make you go mental for a short period of time.");
                }
                if (Items.barButton[2].clicked)
                {
                    Items.events.Talk("Welcome to the bar. If you're looking for advice, here is the place to get it. Oh, you're asking me for tips? Ok well, if you decide to hunt, make sure you do it wisely. Bullets are hard to come by and you will also waste a whole day hunting. ");
                }
                if (Items.barButton[3].clicked)
                {
                    Items.events.Talk("I wouldn't even consider leaving this city without a map. You might know your way without it, but it also has locations on it where you can find extra keys. If you plan on leaving, you're gonna need keys and the more you can get the better off you'll be. Well, what are you still listening to me for? Head over to the store and buy yourself a map.");
                }
                if (Items.barButton[4].clicked)
                {
                    Items.events.Talk("Hey, I know you. You were one of the test subjects for those crazy cultists. You better watch out. If the Cult Leader senses you anywhere near her, she will cast one of her spells on you. I hear she can force her old test subjects into her lair by just spouting out some crazy magical jibberish.");
                }
            }
        }
        public void DenverBar()
        {
            if (city == City.Denver)
            {
                if (Items.barButton[1].clicked)
                {
                    Items.events.Talk("What? You want some advice from me? Fine. Be careful when scavenging. The enemies get stronger the more you scavenge. Also, the farther down the Trail Of Fears you go, the harder the enemies get, as well.");
                }
                if (Items.barButton[2].clicked)
                {
                    Items.events.Talk("Hi there. What?! You mean you dont know about the old underground shelter? The path to Springfield was nuked so hard that a cloud of radiation covers the entire road. It's impossible to get there without going down in the catacombs of the shelters the upper class used to survive their genius plan. Little did they know their own plan is what would kill them. Now the world is filled with the people they tried to destroy.");
                }
                if (Items.barButton[3].clicked)
                {
                    Items.events.Talk("I've figured out that if you go at a crawling pace in a rain storm you can collect more water with buckets. I tried to exploit the buckets and rested in a rain storm to collect massive amounts of water, but it didn't work. Damn user! That's a Tron reference, by the way.");
                }
                if (Items.barButton[4].clicked)
                {
                    Items.events.Talk("One time, I was out far away from any city. I was out so far there was nothing but rad snakes and bandits. I was traveling and my sweet Julia died in my arms. She was the best roach I've ever rode. If you're out there and all your roaches die you will have no choice but to go at a crawling pace. Don't let that happen to you. Make sure you have spare roaches.");
                }
            }
        }
        public void SpringfieldBar()
        {
            if (city == City.Springfield)
            {
                if (Items.barButton[0].clicked)
                {
                    Items.events.Talk("Hey there, I hear you're traveling to Cape Canaveral. You really think they found an untainted paradise there? I think I might head there myself. I just wish the path wasn't so dangerous. One of my best friends went out on the road alone and never came back.");
                }
                if (Items.barButton[1].clicked)
                {
                    Items.events.Talk("Hello. You're on your way to the Cape. I met some others on their way there. They said the stories they heard about the Cape were out of this world. Good luck on your travels. I hope at least one of you can make it without perishing on the path.");
                }
                if (Items.barButton[2].clicked)
                {
                    Items.events.Talk("Welcome. If you're interested in buying any items head to the store. The store owner isn't very friendly, but he has excellent items. Why do we use keys as currency you ask? To be honest, I'm not really sure. The only thing I know is when paper money was no longer valuable, everyone started collecting keys as a hobby. Next thing you now they were trading keys around and it just caught on.");
                }
                // The first click here gives 50 keys, and sMoneyGive makes later clicks give the
                // short farewell instead.
                if (Items.barButton[3].clicked)
                {
                    if (!sMoneyGive)
                    {
                        Items.events.Talk("When I was a younger I used to leave this city and go out and slay bandits. I used to go out and act like some kind of super hero and burn their camps and free their slaves. But now I'm too old, so I just sit here in the bar and drink. I wish I was still able to go out there and kill those degenerates. Anyway, thanks for listening to my story. Here is 50 keys. I have too many.");
                        Items.keys += 50;
                        sMoneyGive = true;
                    }
                    else
                    {
                        Items.events.Talk("Good luck on your travels. Be safe.");
                    }
                }
                if (Items.barButton[4].clicked)
                {
                    Items.events.Talk("I'm so sick of this city. There's nothing to do here, but I'm not strong enough to go out on the road. Maybe I'll gather up my own group and head to the Cape like you. Doesn't really seem as dangerous as everyone says.");
                }
            }
        }
        public void MemphisBar()
        {
            if (city == City.Memphis)
            {
                if (Items.barButton[1].clicked)
                {
                    Items.events.Talk("Get away from me! I don't talk to strangers.");
                }
                if (Items.barButton[2].clicked)
                {
                    Items.events.Talk("Welcome to my bar. Feel free to talk to whoever you want. This place is full of information. Just be careful. Sometimes some of the people here get riled up and want to start fights.");
                }
                if (Items.barButton[3].clicked)
                {
                    Items.events.Talk("You're on your way to Cape Canaveral? Rumor has it that there used to be some kind of space port there. Doesn't sound that likely to me. ");
                }
                if (Items.barButton[4].clicked)
                {
                    Items.events.Talk("Get out of my way I'm trying to enjoy the view.");
                }
            }
        }
        /// <summary>
        /// Tallahassee's bar gets no conversation: the bar closes at once and the BarBandits event
        /// starts.
        /// </summary>
        public void TallahasseeBar()
        {
            if (city == City.Tallahassee)
            {
                BarEnd();
                Items.events.StartEvent(EventClass.Choice.BarBandits);
            }
        }
        /// <summary>
        /// Leaves the bar with speed 0 and the clock at 1. StartBar set trailSpeed to 0, so the car
        /// stays put until a pace is chosen.
        /// </summary>
        public void BarEnd()
        {
            spd = 0;
            daySpeed = 1;
            inBar = false;
            foreach (Button b in Items.barButton)
            {
                b.alive = false;
            }
            Items.bar.alive = false;
        }
        #endregion
        #region WalkBG
        /// <summary>
        /// Scrolls the walk scene. The city layers, road object and event marker move at half the
        /// trail speed, 0.5 px per travel unit or 25 px per kilometre. The two walkBG tiles
        /// leapfrog: the leader moves, the follower sits one scaled width behind it, and once the
        /// leader's left edge passes x 1280 the roles swap. With 1280 px tiles at scale 1, the swap
        /// comes when the leader's centre reaches 1920; the old follower at 640 becomes the leader,
        /// and the old leader is placed at 640 - 1280 = -640.
        /// </summary>
        public void WalkBGUpdate()
        {

            Items.cityFG.location.X += Items.trailSpeed * .5f;
            Items.cityBG.location.X += Items.trailSpeed * .5f;
            Items.roadObj.location.X += Items.trailSpeed * .5f;
            Items.events.location.X += Items.trailSpeed * .5f;


            //for the infinite BG
            if (!walkScreenChange)
            {
                Items.walkBG[0].location.X += Items.trailSpeed * .5f;
                Items.walkBG[1].location.X = Items.walkBG[0].location.X - 
                    (Items.walkBG[0].frameWidth * Items.walkBG[1].scale);
                if ((Items.walkBG[0].location.X - Items.walkBG[0].frameWidth * Items.walkBG[0].scale / 2) >= 1280)
                { walkScreenChange = true; }

            }
            else
            {
                Items.walkBG[1].location.X += Items.trailSpeed * .5f;
                Items.walkBG[0].location.X = Items.walkBG[1].location.X - 
                    (Items.walkBG[1].frameWidth * Items.walkBG[1].scale);
                if ((Items.walkBG[1].location.X - Items.walkBG[1].frameWidth * Items.walkBG[1].scale/ 2) >= 1280)
                { walkScreenChange = false; }
            }
        }
        #endregion

        #region day Change
        /// <summary>
        /// Turns the sky by 0.2 degrees times daySpeed each frame. At each full turn it starts a
        /// new day: it takes one lost day off, lifts moods while resting, works out the day's water
        /// and food use from the rations, takes that from the slots, and recomputes totals.
        /// </summary>
        public void DayEnd()
        {

            if (!timeStop)
            {
                Items.walkSky.rotation += .2f * daySpeed;
            }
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
                        c.ChangeMood(true, 0, 20, 40);
                    }
                }

                Items.day++;
                Items.walkSky.rotation -= 360;
                waterUsage = 0;
                foodUsage = 0;

                // Rations step down when supplies cannot cover them, and the checks run in
                // sequence so one day can fall more than one step. With 5 members and 12 water on
                // Copious: 15 is more than 12, so the ration becomes Quenching, which needs 10;
                // that is covered, so 10 water is used. With too little even for Sips, the ration
                // becomes Dehydration and no water is used. Copious and Filling raise moods, Sips
                // and Crumbs lower them, and Dehydration and Starving lower them more.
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
                if (waterRationSize == "Dehydration")
                {
                    foreach (Character c in Items.character)
                    {
                        c.ChangeMood(false, 0, 30, 10);
                    }
                }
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

                // Takes the day's water from the water slots in order, carrying any shortfall to
                // the next slot. With slots of 6 and 8 and a use of 10: 6 - 10 = -4, so the first
                // slot is marked for discard and 4 carries on; 8 - 4 = 4 is left in the second
                // slot. A slot that hits exactly 0 is discarded too. Discards wait until after the
                // scan, and the food pass reuses the same flags after they are cleared.
                bool[] Discard = new bool[Items.itemSlot.Length];
                for (int i = 0; i < Items.itemSlot.Length; i++)
                {
                    Item item = Items.itemSlot[i];
                    if (item.water)
                    {
                        waterUsage = item.quantity - waterUsage;
                        if (waterUsage > 0)
                        {
                            item.quantity = waterUsage;
                            waterUsage = 0;
                        }
                        else
                        {
                            Discard[i] = true;
                            waterUsage = Math.Abs(waterUsage);
                        }

                    }
                }
                for (int i = 0; i < Discard.Length; i++)
                {
                    if (Discard[i])
                    {
                        Items.itemSlot[i].Discard(Items.itemSlot[i].quantity);
                    }
                }
                for (int i = 0; i < Discard.Length; i++)
                {
                    Discard[i] = false;
                }
                for (int i = 0; i < Items.itemSlot.Length; i++)
                {
                    Item item = Items.itemSlot[i];
                    if (item.food)
                    {
                        foodUsage = item.quantity - foodUsage;
                        if (foodUsage > 0)
                        {
                            item.quantity = foodUsage;
                            foodUsage = 0;
                        }
                        else
                        {
                            Discard[i] = true;
                            foodUsage = Math.Abs(foodUsage);
                        }

                    }
                }
                for (int i = 0; i < Discard.Length; i++)
                {
                    if (Discard[i])
                    {
                        Items.itemSlot[i].Discard(Items.itemSlot[i].quantity);
                    }
                }
                ItemUpdate();
            }
        }
        #endregion
        #region Encounters
        /// <summary>
        /// Runs each frame from CityUpdate. It handles roadside objects, starts the End event at
        /// 3900 km, and places the fixed checkpoints: the cult cave at 200 km, Denver at 800, the
        /// elevator down at 900 and up at 1400, Springfield at 1950, Memphis at 2425, Tallahassee
        /// at 3300 and Cape Canaveral at 3900.
        /// </summary>
        public void TravelingEncounters()
        {
            RandomBGObject();
            
            // The End event starts once, when 3900 km is first reached. getAwayPrompt stops it
            // from starting again.
            if (travelDistance / travelDistanceConverter >= 3900 && getAwayPrompt == false)
            {
                Items.events.StartEvent(EventClass.Choice.End);
                getAwayPrompt = true;
            }

            // The checkpoints test an exact kilometre, which stays true for every frame the car
            // spends inside that kilometre. The cult leader's cave is placed here and meets the
            // car in EncounterUpdate.
            if (travelDistance / travelDistanceConverter == 200 && !popUp)
            {
                Items.roadObj.location = new Vector2(-500, 117);
                enterCave = EnterCave.CultLeader;
                encounter = true;
                Items.roadObj.UpdateSprite(160, 80, 0, 0, Items.roadObj.color, 0, 0, Items.roadObj.effect);
            }
            else if (travelDistance / travelDistanceConverter == 800)
            {

                // City backdrops are placed at x -500 and scroll right at 0.5 px per unit. After
                // the checkpoint kilometre they need 1600 px, 3200 units or 64 km, for their
                // anchor to reach the car at x 1100.
                Items.cityBG.location.X = -500;
                Items.cityFG.location.X = -500;
                city = City.Denver;
            }

            else if (travelDistance / travelDistanceConverter == 900)
            {
                // The elevator object uses sprite row 81, which RandomBGObject does not hide when
                // it overlaps a city backdrop. It sits 39 px left of where a city backdrop is
                // placed, so its backdrop, set to the Elevator row, lines up with it.
                Items.roadObj.depth = .0007f;

                Items.roadObj.alive = true;
                Items.roadObj.UpdateSprite(300, 80, 81, 0, Items.roadObj.color, 0, 0, Items.roadObj.effect);

                Items.roadObj.location = new Vector2(-539, 241);
                Items.cityBG.location.X = -500;
                Items.cityFG.location.X = -500;
                city = City.Elevator;

            }
            else if (travelDistance / travelDistanceConverter == 1400)
            {
                // The ride back up reuses the elevator object. The underground scene keeps the
                // city backdrop where it is, so only the road object is placed.
                Items.roadObj.depth = .0007f;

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
            else if (travelDistance / travelDistanceConverter == 3300)
            {
                Items.cityBG.location.X = -500;
                Items.cityFG.location.X = -500;
                city = City.Tallahassee;
            }
            else if (travelDistance / travelDistanceConverter == 3900)
            {
                Items.cityBG.location.X = -500;
                Items.cityFG.location.X = -500;
                city = City.CapeCanaveral;
            }
        }
        #region Underground
        /// <summary>
        /// Shifts the whole walk window sideways: road object, car, roaches, wheels, city layers
        /// and walk tiles. The elevator stages use it to drift the scene during a ride.
        /// </summary>
        public void MoveWalkWindow(float cSpeed)
        {
            Items.roadObj.location.X += cSpeed;
            Items.car.location.X += cSpeed;
            foreach (Obj o in Items.roach)
            { o.location.X += cSpeed; }
            foreach (Obj o in Items.wheel)
            { o.location.X += cSpeed; }



            Items.cityBG.location.X += cSpeed;
            Items.cityFG.location.X += cSpeed;
            foreach (Obj o in Items.walkBG)
            { o.location.X += cSpeed; }
        } 
        #endregion
        /// <summary>
        /// Settles encounters each frame. It handles a lost cult-leader fight, triggers the cave
        /// prompt when a cave reaches x 1000, and triggers weather when a weather object reaches
        /// the car. It sets the city backdrop row, starts elevator rides when the elevator object
        /// reaches x 1010, and advances a moving elevator.
        /// </summary>
        public void EncounterUpdate()
        {

            if (cultLeaderFight)
            {
                // A lost cult-leader fight kills character 0 and records the loss.
                if (!fightWin)
                { Items.character[0].Death(false); Items.events.LostPrize("Cult Leader", prize); }
                cultLeaderFight = false;
            }


            // A cave (row 0) with a pending encounter fires at x 1000. The cult version only plays
            // while character 0 is alive; otherwise it falls back to a plain cave.
            if (Items.roadObj.location.X >= 1000 && Items.roadObj.frameRow == 0 && encounter == true)
            {
                if (enterCave == EnterCave.CultLeader)
                {
                    if (Items.character[0].living)
                    {
                        encounter = false;
                        PopUp(cave, "You come across a cave and suddenly without saying anything " + Items.character[0].name
                    + " ran inside the cavern. You stop the car and hear talking inside the cave.",
                        ButtonState.runCultLeader, ButtonState.caveEnterCult);
                        enterCave = EnterCave.None;
                    }
                    else
                    {
                        enterCave = EnterCave.None;
                        Cave();
                    }

                }
                else
                {
                    encounter = false;
                    Cave();
                }


            }
            else if (encounter && Items.roadObj.location.X >= Items.car.location.X)
            {
                if (Items.roadObj.frameRow == 1200 || Items.roadObj.frameRow == 1380 || Items.roadObj.frameRow == 1560
    || Items.roadObj.frameRow == 1740)
                {
                    encounter = false;
                    BadWeather();
                }
            }
            // Real cities use backdrop row 0 and the elevator uses row 180. Rows are only written
            // on a change.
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

            // The elevator object at x 1010 starts the ride down from stage 0, or the ride up from
            // stage 3.
            if (Items.roadObj.location.X >= 1010 && elevator == 0 && city == City.Elevator)
            { elevator = 1; }
            if (Items.roadObj.location.X >= 1010 && elevator == 3 && city == City.Elevator)
            { elevator = 4; }


            // Only the moving stages, 1, 2, 4 and 5, need a per-frame update. 0, 3 and 6 are
            // resting stages.
            if (elevator != 0 && elevator != 3 && elevator != 6)
            {
                ElevatorUpdate();
            }


        }
        /// <summary>
        /// Handles event traffic between this screen and Items.events each frame. It starts the
        /// elevator event at 890 km and random events on their interval. It also reads the event's
        /// one-shot flags (end, fight, getaway, lost days, store), clearing each one after acting
        /// on it.
        /// </summary>
        public void EventUpdate()
        {
            // The elevator event starts at 890 km unless it has already been shown. The
            // random-event counter is zeroed so no random event lands on top of it.
            if (travelDistance / travelDistanceConverter == 890 && !Items.events.elevatorShown)
            {
                Items.events.StartEvent(EventClass.Choice.Elevator);
                rndmEventInterval = 0;
            }

            // A random event fires after more than 75 km since the last one, and not past 3800 km.
            // It also waits while the city backdrop is between the left edge and the car: below x
            // 0 it has not come into view, and past the car it has gone by. Underground uses its
            // own event table.
            if (rndmEventInterval > 75 * travelDistanceConverter && travelDistance < travelDistanceConverter * 3800)
            {
                if (Items.cityBG.location.X < 0 || Items.cityBG.location.X > Items.car.location.X)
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

            // When an event finishes, the car's speed and the clock come back, unless the bar is
            // open, because the bar keeps them stopped.
            if (Items.events.end)
            {
                if (!inBar)
                {
                    Items.trailSpeed = spd;
                    daySpeed = 1;
                }
                Items.events.end = false;
                ItemUpdate();

            }

            // An open event choice holds the clock at 0 every frame.
            if (Items.events.choosing && daySpeed != 0)
            { daySpeed = 0; }

            if (Items.events.fightStart)
            {
                StartFight(Items.events.enemyName, Items.events.whatEnemy,
                    Items.events.enemyDamage, Items.events.enemyHP, Items.events.willItSlash, Items.events.prize);
                Items.events.fightStart = false;
            }
            if (Items.events.getAwayStart)
            {

                Items.events.getAwayStart = false;
                StartGetAway();
            }
            if (Items.events.looseDays > 0)
            {
                looseDays = Items.events.looseDays;
                Items.events.looseDays = 0;
            }
            // An event-opened store sets city to None, so BuyScreenStart stocks the roadside
            // NoneStore.
            if (Items.events.openStore)
            {
                Items.events.openStore = false;
                city = City.None;
                BuyScreenStart();
            }
        }
        #endregion

        #region Random BG Objects
        /// <summary>
        /// Manages the single roadside object. It pays bucket water while the car is inside a
        /// weather object, animates weather through its four rows, hides objects that overlap a
        /// city, and respawns a new object at x -500 once both the object and the city backdrop
        /// have left the screen.
        /// </summary>
        public void RandomBGObject()
        {
            // While the car overlaps a weather object and moves, bucketInterval counts up. Every
            // 300 such frames it pays 20 water per bucket, so 2 buckets give 40 water.
            if (Items.car.collisionBox.Intersects(Items.roadObj.collisionBox))
            {
                if (Items.roadObj.frameRow == 1200 || Items.roadObj.frameRow == 1380 || Items.roadObj.frameRow == 1560
                    || Items.roadObj.frameRow == 1740)
                {
                    if (Items.trailSpeed > 0)
                    { bucketInterval++; }
                    if (bucketInterval >= 300)
                    {
                        bucketInterval = 0;
                        AddItem(Item.Type.water, 20 * buckets);
                        ItemUpdate();
                    }
                }
            }

            // When the weather animation reaches frame 1, it moves on to the next of its four
            // rows, wrapping from 1740 back to 1200.
            if (Items.roadObj.currentFrame == 1)
            {
                int tempNum;
                if (Items.roadObj.frameRow == 1200)
                { tempNum = 1380; }
                else if (Items.roadObj.frameRow == 1380)
                { tempNum = 1560; }
                else if (Items.roadObj.frameRow == 1560)
                { tempNum = 1740; }
                else { tempNum = 1200; }
                Items.roadObj.UpdateSprite(600, 180, tempNum, 50, Items.roadObj.color, 0, 2, Items.roadObj.effect);
            }
            // Roadside objects that overlap a city backdrop are hidden and their event cancelled.
            // Row 81, the elevator, is exempt.
            if (Items.roadObj.collisionBox.Intersects(Items.cityBG.collisionBox) &&
            Items.roadObj.frameRow != 81)
            {
                Items.roadObj.alive = false;
                encounter = false;
            }

            // A new object is rolled only above ground, and only when the current one is 100 px
            // past the right edge and the city backdrop has also left.
            if (Items.roadObj.location.X > 1280 + Items.roadObj.frameWidth / 2 + 100 && Items.cityBG.location.X > 1280 + Items.cityBG.frameWidth / 2 &&
                !Items.underground)
            {
                Items.roadObj.alive = true;

                // Rolls 0 to 6 give plain scenery rows, 7 gives weather, and anything else gives a
                // cave with an ordinary encounter. Scenery carries no encounter.
                int roll = Items.Roll(0, 9);
                Items.roadObj.depth = .0007f;
                if (roll == 0)
                {
                    Items.roadObj.location = new Vector2(-500, 200);
                    Items.roadObj.UpdateSprite(300, 100, 800, 0, Items.roadObj.color, 0, 0, Items.roadObj.effect);
                }
                else if (roll == 1)
                {
                    Items.roadObj.location = new Vector2(-500, 125);
                    Items.roadObj.UpdateSprite(300, 150, 650, 0, Items.roadObj.color, 0, 0, Items.roadObj.effect);
                }
                else if (roll == 2)
                {
                    Items.roadObj.location = new Vector2(-500, 125);
                    Items.roadObj.UpdateSprite(300, 150, 500, 0, Items.roadObj.color, 0, 0, Items.roadObj.effect);
                }
                else if (roll == 3)
                {
                    Items.roadObj.location = new Vector2(-500, 65);
                    Items.roadObj.UpdateSprite(300, 200, 300, 0, Items.roadObj.color, 0, 0, Items.roadObj.effect);
                }
                else if (roll == 4)
                {
                    Items.roadObj.location = new Vector2(-500, 125);
                    Items.roadObj.UpdateSprite(300, 150, 900, 0, Items.roadObj.color, 0, 0, Items.roadObj.effect);
                }
                else if (roll == 5)
                {
                    Items.roadObj.location = new Vector2(-500, 95);
                    Items.roadObj.UpdateSprite(300, 150, 1050, 0, Items.roadObj.color, 0, 0, Items.roadObj.effect);
                }
                else if (roll == 6)
                {
                    Items.roadObj.location = new Vector2(-500, 125);
                    Items.roadObj.UpdateSprite(300, 120, 160, 0, Items.roadObj.color, 0, 0, Items.roadObj.effect);
                }
                else if (roll == 7)
                {
                    // A weather roll is ignored while the object is still a weather row. The
                    // object then stays off to the right and a new roll is made the next frame.
                    if (Items.roadObj.frameRow != 1200 && Items.roadObj.frameRow != 1380 && Items.roadObj.frameRow != 1560
                    && Items.roadObj.frameRow != 1740)
                    {
                        Items.roadObj.location = new Vector2(-150, 210);
                        Items.roadObj.UpdateSprite(0, 0, 1200, 50, Items.roadObj.color, 0, 2, Items.roadObj.effect);
                        Items.roadObj.depth = .42f;
                        encounter = true;
                    }
                }
                else
                {
                    Items.roadObj.location = new Vector2(-500, 117);
                    enterCave = EnterCave.None;
                    encounter = true;
                    Items.roadObj.UpdateSprite(160, 80, 0, 0, Items.roadObj.color, 0, 0, Items.roadObj.effect);
                }
            }
        }
        #endregion

        #region Elevator

        /// <summary>
        /// Runs one frame of an elevator ride and holds the car stopped. Stage 1 sinks the car 0.4
        /// px per frame until y 335, then lifts everything 330 px and switches to the underground
        /// art and music. Stage 2 lowers it 0.8 px per frame to y 210, then parks at stage 3. Stage
        /// 4 lifts it 0.8 px per frame to y 50, then drops everything 290 px and puts back the
        /// surface art. Stage 5 lifts it 0.4 px per frame until the road object is at y 241, then
        /// ends at stage 6.
        /// </summary>
        public void ElevatorUpdate()
        {
            pace = "Stopped";
            spd = 0;
            Items.trailSpeed = spd;
            float cSpeed = .4f;
            if (elevator == 1)
            {
                Items.underground = true;
                MoveWalkWindow(-.3f);
                Items.roadObj.location.Y += cSpeed;
                Items.car.location.Y += cSpeed;
                foreach (Obj o in Items.roach)
                { o.location.Y += cSpeed; }
                foreach (Obj o in Items.wheel)
                { o.location.Y += cSpeed; }


                // Starting from the car's y of 210, stage 1 takes 125 / 0.4, about 313 frames. The
                // 330 px jump then brings the car to about y 5 for the visible descent.
                if (Items.car.location.Y >= 335)
                {
                    Sounds.SongChangeStart("cave4");
                    elevator = 2;

                    cSpeed = -330;
                    Items.roadObj.location.Y += cSpeed;
                    Items.car.location.Y += cSpeed;
                    foreach (Obj o in Items.roach)
                    { o.location.Y += cSpeed; }
                    foreach (Obj o in Items.wheel)
                    { o.location.Y += cSpeed; }

                    // The city backdrop is parked at x 3000, so CityUpdate turns city back to None
                    // on the next frame because the backdrop is past x 1700.
                    city = City.SaltLakeCity;
                    Items.cityBG.location.X = 3000;
                    Items.cityFG.location.X = 3000;


                    foreach (Obj o in Items.walkBG)
                    {
                        o.frameRow = 360;
                    }
                    Items.staticWalkBG.frameRow = 360;
                }
            }
            else if (elevator == 2)
            {
                // During the descent, the scene drifts back right only while the car is at x 1100
                // or less, so it settles near its road spot.
                if (Items.car.location.X <= 1100)
                {
                    MoveWalkWindow(.5f);
                }
                Items.roadObj.location.Y += cSpeed * 2;
                Items.car.location.Y += cSpeed * 2;
                foreach (Obj o in Items.roach)
                { o.location.Y += cSpeed * 2; }
                foreach (Obj o in Items.wheel)
                { o.location.Y += cSpeed * 2; }

                if (Items.car.location.Y >= 210)
                {
                    elevator = 3;
                }
            }

            else if (elevator == 4)
            {
                cSpeed = -.4f;
                MoveWalkWindow(-.3f);
                Items.roadObj.location.Y += cSpeed * 2;
                Items.car.location.Y += cSpeed * 2;
                foreach (Obj o in Items.roach)
                { o.location.Y += cSpeed * 2; }
                foreach (Obj o in Items.wheel)
                { o.location.Y += cSpeed * 2; }

                // At the top, the 290 px drop brings the car to about y 340, and stage 5 then
                // rises it to road level.
                if (Items.car.location.Y <= 50)
                {
                    Sounds.SongChangeStart("trailwalking");
                    elevator = 5;
                    cSpeed = 290;
                    Items.roadObj.location.Y += cSpeed;
                    Items.car.location.Y += cSpeed;
                    foreach (Obj o in Items.roach)
                    { o.location.Y += cSpeed; }
                    foreach (Obj o in Items.wheel)
                    { o.location.Y += cSpeed; }

                    foreach (Obj o in Items.walkBG)
                    {
                        o.frameRow = 0;
                    }


                    Items.staticWalkBG.frameRow = 0;


                    // The surface city backdrop is placed 39 px right of the elevator object, the
                    // same offset the checkpoints use (-539 against -500).
                    Items.cityFG.location.X = Items.roadObj.location.X + 39;
                    Items.cityBG.location.X = Items.roadObj.location.X + 39;
                }
            }
            else if (elevator == 5)
            {
                Items.underground = false;
                cSpeed = -.4f;
                if (Items.car.location.X <= 1100)
                {
                    MoveWalkWindow(.5f);
                }
                Items.roadObj.location.Y += cSpeed;
                Items.car.location.Y += cSpeed;
                foreach (Obj o in Items.roach)
                { o.location.Y += cSpeed; }
                foreach (Obj o in Items.wheel)
                { o.location.Y += cSpeed; }

                if (Items.roadObj.location.Y <= 241)
                {
                    elevator = 6;
                    Items.cityFG.frameRow = 360;

                }
            }
        }
        #endregion

        #region City Stuff
        /// <summary>
        /// Runs town logic each frame. It clears the city once its backdrop has passed, resets
        /// per-town stealing and scavenging outside town, decides inCity, handles the store button
        /// and the city name, and then runs EncounterUpdate followed by TravelingEncounters.
        /// </summary>
        public void CityUpdate()
        {
            // Once a city's backdrop is past x 1700, city becomes None. The elevator marker is
            // kept until the ride code changes it.
            if (Items.cityBG.location.X >= 1700 && city != City.None && city != City.Elevator)
            { city = City.None; }

            // Outside town and the store, the steal chance resets each frame to 55 for a thief or
            // 40 for anyone else, and the caught counter to 0.
            if (!inCity && Items.steal != 50 && !trading)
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
            { scavenge = 0; }
            // The car's whole box must lie inside the city backdrop's box, and the city must be a
            // real one.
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

                foreach (Button b in Items.cButton)
                {
                    b.alive = true;
                }

                // The store opens when fewer than two catches have happened in this town;
                // otherwise the player is thrown out.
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

                else if (city == City.Denver)
                { cityName = "Denver, CO"; }
                else if (city == City.Memphis)
                { cityName = "Memphis, TN"; }
                else if (city == City.SaltLakeCity)
                { cityName = "Salt Lake City, UT"; }
                else if (city == City.Springfield)
                { cityName = "Springfield, MO"; }
                else if (city == City.Tallahassee)
                { cityName = "Tallahassee, FL"; }
                else if (city == City.CapeCanaveral)
                { cityName = "Cape Canaveral, FL"; }
                
            }
            else
            {
                foreach (Button b in Items.cButton)
                {
                    b.alive = false;
                }
                
            }

            EncounterUpdate();
            TravelingEncounters();
        }
        public bool IsCity()
        {
            if (city == City.CapeCanaveral || city == City.Denver || city == City.Memphis || city == City.SaltLakeCity ||
                city == City.Springfield || city == City.Tallahassee)
            { return true; }
            else { return false; }
        }
        /// <summary>
        /// Opens the store. It stops the car and clock, sets the page to slots 0 to 5, disables the
        /// town buttons, sets every sell quantity to 1, stocks the slots for the current city, and
        /// enables stealing only on filled slots. City values without a case, such as Cape
        /// Canaveral, keep the last stock.
        /// </summary>
        public void BuyScreenStart()
        {
            daySpeed = 0;
            trading = true;
            Items.trailSpeed = 0;
            spd = 0;
            pace = "Stopped";
            tradingPage = new Vector2(0, 5);

            foreach (Button b in Items.tButton)
            {
                b.alive = true;
            }
            foreach (Button b in Items.cButton)
            {
                b.disabled = true;
            }
            foreach (Item i in Items.sellSlot)
            {
                i.quantity = 1;
            }
            Items.tButton[1].useable = true;
            Items.tButton[1].color = Color.DarkGreen;
            Items.tButton[1].textColor = Color.DarkGreen;

            foreach (Item i in Items.sellSlot)
            {
                i.bSteal.useable = false;
                i.bSteal.color = Color.DarkRed;
                i.bSteal.textColor = Color.DarkRed;

                i.stealAllowed = true;
            }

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
                case City.Memphis:
                    MemphisStore();
                    break;
                case City.Tallahassee:
                    TallahasseeStore();
                    break;
                case City.None:
                    NoneStore();
                    break;
            }
            foreach (Item i in Items.sellSlot)
            {
                i.alive = true;
                if (i.type != Item.Type.none)
                {
                    i.bSteal.useable = true;
                    i.stealAllowed = true;
                    i.bSteal.textColor = Color.DarkRed;
                    i.bSteal.color = Color.DarkRed;
                }
            }
        }



        /// <summary>
        /// Roadside stock. Button 1, which leads to the inventory, is disabled, and Items.steal is
        /// set to -100. CityUpdate resets the steal chance once the store closes outside town.
        /// </summary>
        public void NoneStore()
        {
            Items.tButton[1].useable = false;
            Items.steal = -100;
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
        /// <summary>
        /// Fills sell slots from 0 in order. The extra numbers are passed to Item.TypeUpdate as
        /// they stand.
        /// </summary>
        public void SaltLakeCityStore()
        {
            int i = 0;
            Items.sellSlot[i].TypeUpdate(Item.Type.bat, 15);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.beans, 25, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.water, 25, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.wheel, 20);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.harness, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.map, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.wrench, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.bandages, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.flashlight, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.cards, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.bullet, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.purifier, 30);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.roach, 50);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.fez, 25);
            i++;

        }
        public void DenverCityStore()
        {
            int i = 0;
            Items.sellSlot[i].TypeUpdate(Item.Type.bat, 15);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.metalDetector, 50);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.brassKnuckles, 30);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.beans, 25, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.water, 25, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.wheel, 20);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.harness, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.map, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.wrench, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.bandages, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.flashlight, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.cards, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.bullet, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.bucket, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.purifier, 30);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.rope, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.c4, 15);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.roachFood, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.twinky, 30);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.roach, 50);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.fez, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.topHat, 25);
            i++;
        }
        public void SpringfieldStore()
        {
            int i = 0;
            Items.sellSlot[i].TypeUpdate(Item.Type.bat, 15);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.metalDetector, 50);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.brassKnuckles, 30);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.banditArmor, 80);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.sword, 90);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.beans, 25, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.water, 25, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.wheel, 20);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.truck, 200);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.harness, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.map, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.wrench, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.bandages, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.flashlight, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.cards, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.bullet, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.bucket, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.purifier, 30);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.rope, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.c4, 15);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.roachFood, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.twinky, 30);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.crate, 75);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.roach, 50);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.fez, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.topHat, 25);
            i++;
        }
        public void MemphisStore()
        {
            int i = 0;
            Items.sellSlot[i].TypeUpdate(Item.Type.bat, 15);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.metalDetector, 50);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.brassKnuckles, 30);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.banditArmor, 80);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.sword, 90);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.beans, 25, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.water, 25, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.wheel, 20);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.truck, 200);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.harness, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.map, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.wrench, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.bandages, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.flashlight, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.cards, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.bullet, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.bucket, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.purifier, 30);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.rope, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.c4, 15);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.roachFood, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.twinky, 30);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.crate, 75);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.roach, 50);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.fez, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.topHat, 25);
            i++;
        }
        public void TallahasseeStore()
        {
            int i = 0;
            Items.sellSlot[i].TypeUpdate(Item.Type.bat, 15);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.metalDetector, 50);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.brassKnuckles, 30);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.banditArmor, 80);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.sword, 90);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.beans, 25, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.water, 25, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.wheel, 20);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.truck, 200);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.harness, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.map, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.wrench, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.bandages, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.flashlight, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.cards, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.bullet, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.bucket, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.purifier, 30);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.rope, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.c4, 15);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.roachFood, 10);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.twinky, 30);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.crate, 75);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.roach, 50);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.fez, 25);
            i++;
            Items.sellSlot[i].TypeUpdate(Item.Type.topHat, 25);
            i++;
        }



        /// <summary>
        /// Handles one store frame. It recomputes weight as purchases land, shows the page buttons,
        /// slides the camera vertically 20 px per frame, and handles leaving and stealing. The
        /// slide stops when the new first slot reaches y 125 or less going down, or the new last
        /// slot reaches y 575 or more going up.
        /// </summary>
        public void TradingUpdate()
        {
            if (trading)
            {
                Items.weight = 0;
                foreach (Item i in Items.itemSlot)
                {
                    Items.weight += (i.weight * i.quantity);
                }

                if (tradingPage.X > 0 && !iMoving)
                { Items.tButton[0].alive = true; }
                else { Items.tButton[0].alive = false; }
                // The forward button needs the slot after the last visible one to exist and be
                // filled. From (0, 5), slot 6 must be below Length - 1 and not empty.
                if (tradingPage.Y + 1 < Items.sellSlot.Length - 1 && Items.sellSlot[(int)tradingPage.Y + 1].type != Item.Type.none && !iMoving)
                { Items.tButton[3].alive = true; }
                else { Items.tButton[3].alive = false; }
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

                if (iMoving)
                {
                    Items.Camera.Y += iCamSpeed;
                    if ((iCamSpeed < 0 && Items.sellSlot[(int)tradingPage.X].position.Y <= 125)
                        || (iCamSpeed > 0 && Items.sellSlot[(int)tradingPage.Y].position.Y >= 575))
                    {
                        iCamSpeed = 0;
                        iMoving = false;
                    }
                }

                // Button 1 closes the store and opens the inventory. In town, items can be sold
                // there.
                if (Items.tButton[1].clicked)
                {
                    BuyScreenEnd();
                    ItemMenuSart();
                }
                if (Items.tButton[2].clicked)
                {
                    BuyScreenEnd();
                }

                // The first theft caught in a town opens a warning with Put Back and Screw Off,
                // lowers the steal chance by 25 and counts a catch. Any later theft throws the
                // player out.
                foreach (Item i in Items.sellSlot)
                {
                    if (i.stolen)
                    {
                        if(stealingCaught == 0)
                        {
                            PopUp(shopKeep, "You better put that back or I will hurt you...", ButtonState.putBack, ButtonState.screwOff);
                            Items.steal -= 25;
                            stealingCaught++;
                            i.stolen = false;
                        }
                        else
                        {
                            bScrewOff();
                            i.stolen = false;
                        }
                    }
                }

            }

        }

        /// <summary>
        /// Closes the store and leaves the car stopped, with the clock running. It hides the store
        /// objects, re-enables the town buttons, resets the camera and recomputes totals.
        /// </summary>
        public void BuyScreenEnd()
        {
            daySpeed = 1;
            trading = false;
            Items.trailSpeed = 0;
            pace = "Stopped";

            foreach (Button b in Items.tButton)
            {
                b.alive = false;
            }
            foreach (Item i in Items.sellSlot)
            {
                i.alive = false;
            }
            foreach (Button b in Items.cButton)
            {
                b.disabled = false;
            }
            Items.Camera = Vector2.Zero;
            ItemUpdate();

        }

        #endregion
        #region Encounters
        /// <summary>
        /// Rolls for a medical and a mechanical event, each opening a pop-up. It also refreshes
        /// Items.moral as the sum of every character's mood divided by 4.
        /// </summary>
        public void EventRoll()
        {
            Items.moral = 0;
            foreach (Character c in Items.character)
            {
                Items.moral += c.mood;
            }
            Items.moral /= 4;

            //medical
            badPopUp++;
            // The medical check fires when (100 - medical) + roll + badPopUp is over 150. With
            // medical 20 and a roll of 50, badPopUp has to pass 20. Each point of medical supply
            // pushes the earliest possible event one call later.
            if ((100 - medicalItems) + Items.Roll(0, 50) + badPopUp > 150 && popUp == false && !Items.events.choosing)
            {
                badPopUp = 0;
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
            // The mechanical check uses the same formula with the mechanical score. If the medical
            // check just fired, badPopUp is back at 0 and an open pop-up blocks this one.
            if ((100 - mechanicalItems) + Items.Roll(0, 50) + badPopUp > 150 && popUp == false && !Items.events.choosing)
            {
                badPopUp = 0;
                roll = Items.Roll(0, 6);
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
        /// <summary>
        /// With a flashlight, a cave offers Enter Cave next to Continue On. Without one, only
        /// Continue On is offered.
        /// </summary>
        public void Cave()
        {
            if (flashlight)
            {
                PopUp(cave, "You come across a cave. There may be something inside of it.", ButtonState.continueOn, ButtonState.caveEnter);
            }
            else
            {
                PopUp(cave, "You come across a cave. If you had a flashlight you would be able to search the cave for items.", ButtonState.continueOn);
            }
        }
        /// <summary>
        /// Weather outcomes: 0 loses items from a random filled slot, 1 injures a random member, 2
        /// loses one or more days, and 3 loses a roach from each roach slot. Other results do
        /// nothing.
        /// </summary>
        public void BadWeather()
        {
            int tempVar = Items.Roll(0, 5);

            if (tempVar == 0)
            {

                Item tempItem = null;
                int tempInt = 0;
                foreach (Item i in Items.itemSlot)
                {
                    if (i.type != Item.Type.none)
                    {
                        tempInt++;
                    }
                }
                if (tempInt > 0)
                {
                    // The slot is drawn from index 0 to one less than the number of filled slots.
                    // A draw that lands on an empty or roach slot loses nothing.
                    tempItem = Items.itemSlot[Items.Roll(0, tempInt - 1)];
                }
                // A slot with a single item loses it. Otherwise rndmQ, a roll from 1 to 10, is
                // removed and reported.
                int rndmQ = Items.Roll(1, 10);
                if (tempInt == 0)
                {
                    PopUp(trunk, "You came across some terrible weather. Luckily nothing happened and you managed to pull through it.", ButtonState.continueOn);
                }
                else if (tempItem.type == Item.Type.none || tempItem.type == Item.Type.roach)
                {
                    PopUp(weatherEvent, "You came across some terrible weather. Luckily nothing happened and you managed to pull through it.", ButtonState.continueOn);
                }
                else if (tempItem.quantity == 1)
                {
                    PopUp(weatherEvent, "You came across some terrible weather and you lost a " + tempItem.text + ".", ButtonState.continueOn);
                    tempItem.Discard(1);
                }
                else if (tempItem.quantity > rndmQ)
                {
                    PopUp(weatherEvent, "You came across some terrible weather and you lost " + rndmQ + " " + tempItem.plural + ".", ButtonState.continueOn);
                    tempItem.Discard(rndmQ);
                }
                else
                {
                    PopUp(weatherEvent, "You came across some terrible weather and you lost " + rndmQ + " " + tempItem.plural + ".", ButtonState.continueOn);
                    tempItem.Discard(rndmQ);
                }

                ItemUpdate();

            }
            else if (tempVar == 1)
            {
                Character c = RandomPartyMember();
                c.ChangeMood(false, 0, 20, 50);
                PopUp(weatherEvent, "You came across some terrible weather and " + c.name + " was injured.", ButtonState.continueOn);
            }
            else if (tempVar == 2)
            {
                // Lost days go into looseDays, which Update turns into Waiting at idle clock speed
                // until DayEnd counts them down.
                looseDays = Items.Roll(0, 2) + 1;
                PopUp(weatherEvent, "You came across some terrible weather and you travel off of the path. It will take you " + looseDays + " to get back on the right path.", ButtonState.continueOn);
            }
            else if (tempVar == 3)
            {
                PopUp(weatherEvent, "You came across some terrible weather and you lose one of your roaches.", ButtonState.continueOn);
                foreach (Item i in Items.itemSlot)
                {
                    if (i.type == Item.Type.roach)
                    { i.Discard(1); }
                }
                ItemUpdate();
            }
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
        #region Med
        /// <summary>
        /// Dysentery takes 100 plus Roll(0, 50) straight off the victim's mood and sets the flag,
        /// which CharacterUpdate times each frame.
        /// </summary>
        public void GetDysentery()
        {
            Character c = RandomPartyMember();
            dysentery = c.name + " has dysentery.";
            PopUp(sick, dysentery, ButtonState.continueOn);
            c.mood -= (100 + Items.Roll(0, 50));
            c.dysentery = true;
        }
        public void BrokenLeg()
        {
            Character c = RandomPartyMember();
            c.ChangeMood(false, 0, 20, 50);
            PopUp(limbBroken, c.name + " breaks " + c.hisHer + " leg.", ButtonState.continueOn);
        }
        public void RadiationPoisoning()
        {
            Character c = RandomPartyMember();
            c.ChangeMood(false, 0, 20, 50);
            PopUp(poison, c.name + " contracts radiation poisoning.", ButtonState.continueOn);
        }
        /// <summary>
        /// Survival needs Roll(0, 100) plus the medical score to reach 50. With medical 30, any
        /// roll of 20 or more saves the victim; otherwise they die.
        /// </summary>
        public void Impaled()
        {
            Character c = RandomPartyMember();
            roll = Items.Roll(0, 100) + medicalItems;
            if (roll >= 50)
            {
                PopUp(impaled, c.name + " got impaled by a tree, but you had enough medical supplies and skill to remove it and save " + c.himHer + ".", ButtonState.continueOn);
                c.ChangeMood(false, 0, 50, 50);
            }
            else
            {
                PopUp(impaled, c.name + " got impaled by a tree and you tried to remove it, but you could not save " + c.himHer + ".", ButtonState.continueOn);
                c.Death();
            }
        }
        /// <summary>
        /// Runs only if one of characters 0 to 3 is alive. A failed roll sends the victim into a
        /// frenzy that hurts another member picked by RandomPartyMember(c).
        /// </summary>
        public void SnakeBite()
        {
            if (Items.character[0].living || Items.character[1].living || Items.character[2].living || Items.character[3].living)
            {
                Character c = RandomPartyMember();
                roll = Items.Roll(0, 100) + medicalItems;
                if (roll >= 50)
                {
                    PopUp(poison, c.name + " was bitten by a snake, but you were able to remove the poison before any serious damage occurred.", ButtonState.continueOn);
                    c.ChangeMood(false, 0, 0, 25);
                }
                else
                {
                    Character c2 = RandomPartyMember(c);
                    PopUp(poison, c.name + " was bitten by a snake and was poisoned and went mentally insane for a short period and stabbed " + c2.name + ".", ButtonState.continueOn);
                    c2.ChangeMood(false, 0, 50, 50);
                    c.ChangeMood(false, 0, 0, 25);
                }
            }
        }
        /// <summary>
        /// Marks the victim with influenza. CharacterUpdate times it and handles spreading through
        /// influenzaSpread.
        /// </summary>
        public void Influenza()
        {
            Character c = RandomPartyMember();
            c.ChangeMood(false, 0, 0, 40);
            c.influenza = true;
            PopUp(sick, c.name + " has caught influenza.", ButtonState.continueOn);
        }
        /// <summary>
        /// Does nothing without roaches. Otherwise each roach slot loses one roach and totals are
        /// recomputed.
        /// </summary>
        public void RoachDeath()
        {
            if (roachNumber > 0)
            {
                PopUp(roachDeath, "One of your roaches has died.", ButtonState.continueOn);
                foreach (Item i in Items.itemSlot)
                {
                    if (i.type == Item.Type.roach)
                    {
                        i.Discard(1);
                    }
                }
                ItemUpdate();
            }
        }
        #endregion
        #region Mech
        /// <summary>
        /// The car is out for Roll(0, 2) plus one days, passed to looseDays.
        /// </summary>
        public void CarBrokenDown()
        {
            roll = Items.Roll(0, 2) + 1;
            PopUp(carEvent, "Your car is broken and it will take " + roll + " days to get back on the road.", ButtonState.continueOn);
            looseDays = roll;
        }
        public void LostAxel()
        {
            Character c = RandomPartyMember();
            c.ChangeMood(false, 0, 20, 50);
            PopUp(limbBroken, "An axel fell off the car and " + c.name + " broke " + c.hisHer + " leg.", ButtonState.continueOn);
        }
        /// <summary>
        /// Uses one spare wheel from each wheel slot if any are carried. Without one, the party
        /// loses Roll(0, 2) plus one days.
        /// </summary>
        public void FlatTire()
        {
            bool hasWheel = false;
            foreach (Item i in Items.itemSlot)
            {
                if (i.type == Item.Type.wheel)
                {
                    i.Discard(1);
                    hasWheel = true;
                }
            }
            ItemUpdate();
            if (hasWheel)
            {
                PopUp(trunk, "Your car had a flat tire, but you had a spare tire and changed it out.", ButtonState.continueOn);
            }
            else
            {
                PopUp(trunk, "Your car had a flat tire and you don't have a spare. Everyone in your party has started scavenging for a new tire. ", ButtonState.continueOn);
                looseDays = Items.Roll(0, 2) + 1;
            }
        }
        public void CarFire()
        {
            Character c = RandomPartyMember();
            c.ChangeMood(false, 0, 50, 50);
            PopUp(carEvent, "Your car caught fire and " + c.name + " was burned trying to put it out.", ButtonState.continueOn);
        }
        #endregion
        #region Bad Luck
        /// <summary>
        /// Does nothing without roaches. On roll 0, a spare harness saves the roach; without a
        /// spare, one roach runs off. On roll 1, a roach runs off straight away. Each roach slot
        /// loses one in those cases.
        /// </summary>
        public void BrokenHarness()
        {
            if (roachNumber > 0)
            {
                roll = Items.Roll(0, 2);
                if (roll == 0)
                {
                    bool hasHarness = false;
                    foreach (Item i in Items.itemSlot)
                    {
                        if (i.type == Item.Type.harness)
                        {
                            i.Discard(1);
                            hasHarness = true;
                        }
                    }
                    ItemUpdate();
                    if (hasHarness)
                    {
                        PopUp(roachRun, "One of your roach harnesses broke, but " + RandomPartyMember().name + " was able to rangle it and you used one of your spare roach harnesses.", ButtonState.continueOn);
                    }
                    else
                    {
                        foreach (Item i in Items.itemSlot)
                        {
                            if (i.type == Item.Type.roach)
                            {
                                i.Discard(1);
                            }
                        }
                        ItemUpdate();
                        PopUp(roachRun, "One of your roach harnesses broke, but " + RandomPartyMember().name + " was able to wrangle it. You do not have a spare harness, so it escaped anyway.", ButtonState.continueOn);
                    }

                }
                else if (roll == 1)
                {
                    foreach (Item i in Items.itemSlot)
                    {
                        if (i.type == Item.Type.roach)
                        {
                            i.Discard(1);
                        }
                    }
                    ItemUpdate();
                    PopUp(roachRun, "One of your roach harnesses broke and the roach ran off.", ButtonState.continueOn);
                }
            }

        }
        /// <summary>
        /// Same item draw as BadWeather: with no filled slots, or on an empty or roach slot,
        /// nothing is lost. Otherwise a single item, or a roll of 1 to 10, is removed.
        /// </summary>
        public void TrunkLeftOpen()
        {
            Item tempItem = null;
            int tempInt = 0;
            foreach (Item i in Items.itemSlot)
            {
                if (i.type != Item.Type.none)
                {
                    tempInt++;
                }
            }
            if (tempInt > 0)
            {
                tempItem = Items.itemSlot[Items.Roll(0, tempInt - 1)];
            }
            int rndmQ = Items.Roll(1, 10);
            if (tempInt == 0)
            {
                PopUp(trunk, "Someone left your trunk open, but you did not seem to lose anything. Oh yeah, you don't have anything to lose. Sounds to me like you're not doing so good.", ButtonState.continueOn);
            }
            else if (tempItem.type == Item.Type.none || tempItem.type == Item.Type.roach)
            {
                PopUp(trunk, "Someone left your trunk open, but you did not seem to lose anything.", ButtonState.continueOn);
            }
            else if (tempItem.quantity == 1)
            {
                PopUp(trunk, "Someone left your trunk open and you lost your " + tempItem.text + ".", ButtonState.continueOn);
                tempItem.Discard(1);
            }
            else if (tempItem.quantity > rndmQ)
            {
                PopUp(trunk, "Someone left your trunk open and you lost " + rndmQ + " " + tempItem.plural + ".", ButtonState.continueOn);
                tempItem.Discard(rndmQ);
            }
            else
            {
                PopUp(trunk, "Someone left your trunk open and you lost " + tempItem.quantity + " " + tempItem.plural + ".", ButtonState.continueOn);
                tempItem.Discard(rndmQ);
            }

            ItemUpdate();

        }
        #endregion
        #endregion

        #region Character and Party HP/Mood Update
        /// <summary>
        /// Picks a random living member. If characters 0 to 3 are all dead, it returns character 4,
        /// the player, without rolling. Otherwise it rolls over all five and tries again on a dead
        /// one.
        /// </summary>
        public Character RandomPartyMember()
        {
            if (Items.character[0].living == false && Items.character[1].living == false
                && Items.character[2].living == false && Items.character[3].living == false)
            {
                return Items.character[4];
            }
            else
            {
                int rndm = Items.Roll(0, 4);
                if (Items.character[rndm].living)
                {
                    return Items.character[rndm];
                }
                else
                { return RandomPartyMember(); }
            }
        }
        /// <summary>
        /// Re-rolls until the result differs from notChar. When no one of 0 to 3 but notChar is
        /// alive, the player, character 4, is the other member.
        /// </summary>
        public Character RandomPartyMember(Character notChar)
        {
            Character c = RandomPartyMember();
            if (c != notChar)
            { return c; }
            else if (Items.character.Take(4).Count(o => o.living) <= 1)
            { return Items.character[4]; }
            else { return RandomPartyMember(notChar); }
        }
        /// <summary>
        /// Runs party upkeep each frame. Game over comes when no one is left. While no screen is
        /// open, it settles the lone player's illness, ticks cooldowns and illness timers, triggers
        /// morale outbursts, spreads influenza, and announces recoveries and deaths flagged on
        /// characters.
        /// </summary>
        public void CharacterUpdate()
        {
            if (Items.partyMembers <= 0 && popUp == false && lose == false)
            {
                PopUp(gameOver, "No one is left to continue on. You have lost the game.", ButtonState.gameOver);
            }

            if (popUp == false && itemsMenu == false && optionsMenu == false && Items.events.choosing == false)
            {
                // When the lone player's illness timer runs out, a mood of 50 or less ends the
                // game and anything higher cures it. Since the illness starts with mood under 50,
                // the player has 400 unblocked frames to bring it above 50.
                if (Items.partyMembers == 1 && yourDeathTimer <= 0 && deathOf != "")
                {
                    if (Items.character[4].mood <= 50)
                    {
                        PopUp(gameOver,
                            "You have died of " + deathOf + ".",
                            ButtonState.gameOver);
                        Items.character[4].living = false;
                    }
                    else
                    {
                        PopUp(death,
                            "You were cured of " + deathOf + ".",
                            ButtonState.continueOn);
                        deathOf = "";
                    }
                }

                if (characterAngryBuffer > 0)
                { characterAngryBuffer--; }
                if (yourDeathTimer > 0)
                { yourDeathTimer--; }
                // A living member with mood under 50 has about an even chance of an outburst
                // whenever the shared cooldown is clear. An outburst restarts the cooldown at 200
                // frames.
                foreach (Character c in Items.character)
                {
                    if (c.mood < 50 && c.living == true)
                    {

                        if (characterAngryBuffer <= 0)
                        {
                            int chance = Items.Roll(0, 10);
                            if (chance >= 5)
                            {
                                CharacterAngry(c);
                                characterAngryBuffer = 200;
                            }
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
                    // A spread attempt is used up at once. It succeeds when Roll(0, 100) plus the
                    // medical score is under 50, so with medical 30 the roll must be under 20, and
                    // only a member without influenza can catch it.
                    if (c.influenzaSpread && Items.partyMembers > 1)
                    {
                        c.influenzaSpread = false;
                        roll = Items.Roll(0, 100) + medicalItems;
                        if (roll < 50 && Items.partyMembers > 1)
                        {
                            Character newC = RandomPartyMember(c);
                            if (!newC.influenza)
                            {
                                PopUp(sick, newC.name + " has caught influenza from " + c.name, ButtonState.continueOn);
                                newC.influenza = true;
                                newC.ChangeMood(false, 0, 0, 40);
                            }
                        }
                    }
                    if (c.dysenteryCured)
                    {
                        PopUp(lost, c.name + " has recovered from dysentery.", ButtonState.continueOn);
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
        /// Morale outburst. Characters 0 to 3 roll one of seven outcomes: destroy items, a fatal
        /// fight either way, a fight with injuries, give up and die, walk off, or raid 15 food and
        /// 15 water. Fights need more than two members. For the player, travelling alone with no
        /// pending illness, a few rolls start an illness with a 400-frame timer that
        /// CharacterUpdate settles.
        /// </summary>
        public void CharacterAngry(Character c)
        {
            if (c != Items.character[4])
            {
                int rndm = Items.Roll(0, 7);
                if (rndm == 0)
                {
                    int tempInt = 0;
                    foreach (Item i in Items.itemSlot)
                    {
                        if (i.type != Item.Type.none)
                        {
                            tempInt++;
                        }
                    }
                    // The item is drawn the same way as in BadWeather, from the count of filled
                    // slots.
                    Item tempItem = Items.itemSlot[Items.Roll(0, tempInt - 1)];
                    int rndmQ = Items.Roll(1, 10);
                    if (tempItem.type == Item.Type.none || tempItem.type == Item.Type.roach)
                    {
                        PopUp(lost, c.name + "'s morale is so low that " + c.heShe + " freaks out, but luckily nothing happened.", ButtonState.continueOn);
                    }
                    else if (tempItem.quantity == 1)
                    {
                        PopUp(trunk, c.name + " morale is so low that " + c.heShe + " started freaking out and destroyed your " + tempItem.text + ".", ButtonState.continueOn);
                        tempItem.Discard(1);
                    }
                    else if (tempItem.quantity > rndmQ)
                    {
                        PopUp(trunk, c.name + " morale is so low that " + c.heShe + " started freaking out and you lost " + rndmQ + " " + tempItem.plural + ".", ButtonState.continueOn);
                        tempItem.Discard(rndmQ);
                    }
                    else
                    {
                        PopUp(trunk, c.name + " morale is so low that " + c.heShe + " started freaking out and you lost " + tempItem.quantity + " " + tempItem.plural + ".", ButtonState.continueOn);
                        tempItem.Discard(rndmQ);
                    }

                    ItemUpdate();
                    c.ChangeMood(true, 50, 100, 50);
                }
                else if (rndm == 1)
                {
                    // A fight needs a third member so the survivors can still travel. With two or
                    // fewer, the outburst passes harmlessly.
                    if (Items.partyMembers > 2)
                    {
                        Character c2 = RandomPartyMember(c);
                        PopUp(death, c.name + " is sick of everything and has given up. Eventually " + c.heShe + " started a fight with " + c2.name + " and died during the fight.", ButtonState.continueOn);
                        c2.ChangeMood(false, 25, 50, 50);
                        c.Death(false);
                    }
                    else
                    { PopUp(lost, c.name + " morale is so low that " + c.heShe + " freaks out, but luckily nothing happened.", ButtonState.continueOn); }
                }
                else if (rndm == 2)
                {
                    if (Items.partyMembers > 2)
                    {
                        Character c2 = RandomPartyMember(c);
                        PopUp(death, c.name + " is sick of everything and has given up. Eventually " + c.heShe + " started a fight with " + c2.name + ". They fought for a while, but eventually " + c2.name + " died after the fight.", ButtonState.continueOn);
                        c.ChangeMood(true, 50, 100, 50);
                        c2.Death(false);
                    }
                    else
                    { PopUp(lost, c.name + " morale is so low that " + c.heShe + " freaks out but luckily nothing happened.", ButtonState.continueOn); }
                }
                else if (rndm == 3)
                {
                    if (Items.partyMembers > 2)
                    {
                        Character c2 = RandomPartyMember(c);
                        PopUp(limbBroken, c.name + " is sick of everything and has given up. Eventually, " + c.heShe + " started a fight with " + c2.name + ". They fought for a while, but eventually they got tired and stopped.", ButtonState.continueOn);
                        c.ChangeMood(true, 25, 50, 25);
                        c2.ChangeMood(false, 25, 50, 50);
                    }
                    else
                    { PopUp(lost, c.name + " morale is so low that " + c.heShe + " freaks out, but luckily nothing happened.", ButtonState.continueOn); }
                }
                else if (rndm == 4)
                {
                    PopUp(death, c.name + " morale is so low that " + c.heShe + " has given up. During your travels, " + c.heShe + " got sick and didn't try to fight the infection and died.", ButtonState.continueOn);
                    c.Death(false);
                }
                else if (rndm == 5)
                {
                    PopUp(lost, c.name + " is sick of your poor leadership. After arguing with you "
                        + c.heShe + " walked away aimlessly until you couldn't see "
                        + c.himHer + " anymore.", ButtonState.continueOn);
                    c.Death(false);
                }
                else
                {
                    // The raid takes 15 food and 15 water in the same slot-by-slot way as DayEnd,
                    // with each shortfall carried to the next matching slot and emptied slots
                    // discarded after the scan.
                    c.ChangeMood(true, 50, 100, 50);
                    PopUp(lost, c.name + " is sick of your poor leadership and went behind your back and ate 15 food and drank 15 litres of water.", ButtonState.continueOn);
                    foodUsage = 15;
                    waterUsage = 15;
                    bool[] Discard = new bool[Items.itemSlot.Length];
                    for (int i = 0; i < Items.itemSlot.Length; i++)
                    {
                        Item item = Items.itemSlot[i];
                        if (item.food)
                        {
                            foodUsage = item.quantity - foodUsage;
                            if (foodUsage > 0)
                            {
                                item.quantity = foodUsage;
                                foodUsage = 0;
                            }
                            else
                            {
                                Discard[i] = true;
                                foodUsage = Math.Abs(foodUsage);
                            }

                        }
                        if (item.water)
                        {
                            waterUsage = item.quantity - waterUsage;
                            if (waterUsage > 0)
                            {
                                item.quantity = waterUsage;
                                waterUsage = 0;
                            }
                            else
                            {
                                Discard[i] = true;
                                waterUsage = Math.Abs(waterUsage);
                            }

                        }
                    }
                    for (int i = 0; i < Discard.Length; i++)
                    {
                        if (Discard[i])
                        {
                            Items.itemSlot[i].Discard(Items.itemSlot[i].quantity);
                        }
                    }
                    ItemUpdate();
                }
            }
            else
            {
                // The player's own outburst only matters when travelling alone with no illness
                // pending. Rolls 2 to 5 choose the illness, and other rolls do nothing.
                if (Items.partyMembers == 1 && yourDeathTimer <= 0 && deathOf == "")
                {
                    roll = Items.Roll(0, 10);
                    if (roll == 2)
                    {
                        PopUp(death, "You are losing motivation and are getting tired of being on the trail.", ButtonState.continueOn);
                        yourDeathTimer = 400;
                        deathOf = "exhaustion";
                    }
                    else if (roll == 3)
                    {
                        PopUp(sick, "You have dysentery.", ButtonState.continueOn);
                        yourDeathTimer = 400;
                        deathOf = "dysentery";
                    }
                    else if (roll == 4)
                    {
                        PopUp(sick, "You have typhoid fever.", ButtonState.continueOn);
                        yourDeathTimer = 400;
                        deathOf = "typhoid fever";
                    }
                    else if (roll == 5)
                    {
                        PopUp(sick, "You have the measles.", ButtonState.continueOn);
                        yourDeathTimer = 400;
                        deathOf = "the measles";
                    }
                }
            }
        }

        #endregion
        /// <summary>
        /// Adds the quantity to the first slot of that type, or fills the first empty slot,
        /// whichever the scan reaches first. Setting i to the length ends the loop. If every slot
        /// holds another type, nothing is added.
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

        #region Cool Vehicle Thing
        /// <summary>
        /// Switches the vehicle art, scale and weight limit. The truck is scaled 1.25 times the car
        /// and its wheels sit farther out. Anything other than "car" or "truck" only changes
        /// Items.vehicle.
        /// </summary>
        public void VehicleChange(string type)
        {
            if (type == "car")
            {
                // Carrying capacity is 175 for the car and 250 for the truck, plus any weight
                // bonus. The car is moved to x 1100, y 210, and its wheels are placed from there.
                Items.maxWeight = 175 + Items.weightIncrease;
                Items.car.frameRow = 0;
                Items.car.scale = 1.5f;
                foreach (Obj o in Items.wheel)
                {
                    o.scale = 1.25f;
                }
                Items.car.location = new Vector2(1100, 210);
                Items.wheel[0].location = new Vector2(Items.car.location.X - 59, Items.car.location.Y + 41);
                Items.wheel[1].location = new Vector2(Items.car.location.X + 72, Items.car.location.Y + 41);
            }
            if (type == "truck")
            {
                Items.maxWeight = 250 + Items.weightIncrease;
                Items.car.frameRow = 76;
                Items.car.scale = 1.875f;
                foreach (Obj o in Items.wheel)
                {
                    o.scale = 1.5625f;
                }
                Items.car.location = new Vector2(1110, 200);
                Items.wheel[0].location = new Vector2(Items.car.location.X - 74, Items.car.location.Y + 50);
                Items.wheel[1].location = new Vector2(Items.car.location.X + 90, Items.car.location.Y + 50);
            }
            Items.vehicle = type;
        }
        #endregion


        int roll;
        /// <summary>
        /// Whole days the party is held up. While it is positive, Update holds the pace at Waiting
        /// with the clock at idle speed, and DayEnd lowers it by one each day.
        /// </summary>
        public int looseDays;


        #region Scavenging
        /// <summary>
        /// Enemy data for the next fight, filled by StartFight together with the startFight flag.
        /// </summary>
        public string newEnemy;
        public int newEnemyFrameRow;
        public bool startFight;
        public int newEnemyDmg;
        public int newEnemyHp;

        public bool newSlash;
        /// <summary>
        /// Starts a fight with one of five random enemies, scaled by how often the player has
        /// scavenged in this town (capped at 5). HP is -5 + 35 per scavenge, damage 2 per scavenge,
        /// and the prize equals the count. The third scavenge gives 100 HP, 6 damage and prize 3.
        /// Only the Large Rat slashes.
        /// </summary>
        public void Scavenge()
        {
            if (scavenge < 5)
            {
                scavenge++;
            }
            string enemyName = "";
            int tempFrameRow = 0;
            int tempDmg = 0;
            int tempHP = 0;
            bool enemyNewSlash = false;
            int tempPrize = 1;
             int rndm = Items.Roll(0,4);
            if (rndm == 0)
            {
                enemyName = "Cultist";
                tempFrameRow = 0;
                tempHP = -5 + scavenge * 35;
                tempDmg = 2 * scavenge;
                enemyNewSlash = false;
                tempPrize = scavenge;
            }
            else if (rndm == 1)
            {
                enemyName = "Large Rat";
                tempFrameRow = 1;
                tempHP = -5 + scavenge * 35;
                tempDmg = 2 * scavenge;
                enemyNewSlash = true;
                tempPrize = scavenge;
            }
            else if (rndm == 2)
            {
                enemyName = "Mutated Ant";
                tempFrameRow = 2;
                tempHP = -5 + scavenge * 35;
                tempDmg = 2 * scavenge;
                enemyNewSlash = false;
                tempPrize = scavenge;
            }
             else if (rndm == 3)
            {
                enemyName = "Crazed Lunatic";
                tempFrameRow = 3;
                tempHP = -5 + scavenge * 35;
                tempDmg = 2 * scavenge;
                enemyNewSlash = false;
                tempPrize = scavenge;
            }
             else if (rndm == 4)
            {
                enemyName = "Scavenger";
                tempFrameRow = 4;
                tempHP = -5 + scavenge * 35;
                tempDmg = 2 * scavenge;
                enemyNewSlash = false;
                tempPrize = scavenge;
            }
            StartFight(enemyName, tempFrameRow, tempDmg, tempHP, enemyNewSlash, tempPrize);
        }
        #endregion

        #region Load Placement
        /// <summary>
        /// Replays the last 100 km of a loaded game so objects tied to checkpoints end up where
        /// driving would have left them. It steps back 5000 units, then for each of 100 steps adds
        /// one kilometre, runs EventUpdate and TravelingEncounters, and moves the city, road and
        /// event layers 25 px, the same 0.5 px per unit as WalkBGUpdate. An event marker that has
        /// passed the car, or a road object past x 1000, is then cancelled so it does not fire on
        /// load.
        /// </summary>
        public void LoadPlacement()
        {
            int distanceAway = 100;
            travelDistance -= (travelDistanceConverter * distanceAway);
            for (int i = 0; i < distanceAway; i++)
            {
                travelDistance += travelDistanceConverter;
                EventUpdate();
                TravelingEncounters();
                Items.cityBG.location.X += (travelDistanceConverter *.5f);
                Items.cityFG.location.X += (travelDistanceConverter * .5f);
                Items.roadObj.location.X += (travelDistanceConverter * .5f);
                Items.events.location.X += (travelDistanceConverter * .5f);
            }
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
