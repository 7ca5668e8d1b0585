/*
 * Runs the roadside and underground encounters of the trail: one EventClass object picks an event,
 * shows a text window with up to four buttons, and applies the outcome to the inventory, keys and
 * party held in the static Items class. StartRandomEvent or UGStartRandomEvent picks an unused
 * event and calls StartEvent, which only arms it; every Update frame then calls each event handler
 * in turn, and only the one whose Choice matches the choice field acts. That handler opens its
 * first window once this object's location.X is at or past the car's X, then moves through its
 * step values on button clicks. It ends with ChooseWindowEnd, EndEvent, or a fight request raised
 * through FightStart, whose result it reads back from fightWin while fighting is set. Fight loot
 * is staged in item and qitem by SetPrizes, described by WonPrizeText and moved to the inventory
 * by AddPrizes.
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
    /// Derives from Obj and calls Obj's Update and Draw after its own work. Its own location is not
    /// drawn as a visible event; it serves as the marker that each handler compares with
    /// Items.car.location.X to decide when the event's first window opens.
    /// </summary>
    class EventClass : Obj
    {
        /// <summary>
        /// Index, from 0 to 3, of the button that counts as correct for the current Quiz question.
        /// Quiz compares the index of each clicked button against it, and it keeps the same order
        /// as answerOne to answerFour.
        /// </summary>
        int rightAnswer;

        /// <summary>
        /// True while a window is open. Draw shows the text only while it is set; ChooseWindow,
        /// Talk, WonPrize, LostPrize and the Lake handler set it, and EndEvent clears it.
        /// </summary>
        public bool choosing;
        /// <summary>
        /// Armed by StartEvent and Talk. Each handler clears it in the same block that opens its
        /// first window, so that opening runs once per event instead of on every frame that the
        /// position test still holds.
        /// </summary>
        public bool on;
        /// <summary>
        /// The outline sprite behind the window text. It is added to Items.trailObjList in the
        /// constructor, and its alive flag is what shows or hides the window as a whole.
        /// </summary>
        public Obj eventBox;
        /// <summary>
        /// Loaded in LoadContent; until then ParseText returns an empty string.
        /// </summary>
        SpriteFont font;
        /// <summary>
        /// Raw window text, replaced by every ChooseWindow, ChooseWindowEnd and Talk call and
        /// word-wrapped by ParseText each time it is drawn.
        /// </summary>
        string text;
        /// <summary>
        /// Text area set in LoadContent to a 750 by 500 box around eventBox; its Width is the wrap
        /// limit that ParseText measures against.
        /// </summary>
        Rectangle textRectangle;
        
        /// <summary>
        /// Names the active event handler. None means no handler acts, which is how a window opened
        /// by ChooseWindowEnd or Talk is left to NoneUpdate, the only code that then reacts to its
        /// single button.
        /// </summary>
        public enum Choice
        {
            None,
            Damzel,
            Market,
            HitchHiker,
            Inviting,
            BanditCamp,
            Guitar,
            Lake,
            Body,
            Garden,
            Hospital,
            CarShop,
            Police,
            BanditAmbush,
            Truck,
            Store,
            Mines,
            Heal,
            Elevator,
            Scream,
            FoundItems,
            Radiation,
            Jail,
            Split,
            Quiz,
            BarBandits,
            End
        }
        /// <summary>
        /// EndEvent sets it to true, and nothing in this class sets it back to false.
        /// </summary>
        public bool end;

        /// <summary>
        /// Fight hand-off fields filled by FightStart; fightStart is only ever set to true in this
        /// class. Of the enemy fields, only enemyName and prize are read back here, by handlers
        /// after the fight.
        /// </summary>
        public bool fightStart;
        /// <summary>
        /// Set when the button of the End event is clicked; cleared again by StartEvent.
        /// </summary>
        public bool getAwayStart;
        public string enemyName;
        public int whatEnemy;
        public int enemyDamage;
        public int enemyHP;
        public bool willItSlash;

        /// <summary>
        /// Loot tier passed to SetPrizes. Tiers 1 to 5 have loot tables; 0 or any other value
        /// leaves every staging slot empty.
        /// </summary>
        public int prize;

        /// <summary>
        /// Set by FightStart, cleared by StartEvent and Talk. While it is set, the handlers that
        /// test it (Damsel, Inviting, Hospital, CarShop, Police, Scream) stop reading buttons and
        /// instead read fightWin to apply the result.
        /// </summary>
        public bool fighting;
        /// <summary>
        /// Read here only when fighting is set, by the handlers that keep their choice during a
        /// fight; nothing in this class assigns it.
        /// </summary>
        public bool fightWin;

        /// <summary>
        /// Quiz question numbers already shown. Quiz rolls again while a roll is in this list and
        /// clears it once it holds more than ten entries.
        /// </summary>
        public List<int> askedQuestions = new List<int>();

        /// <summary>
        /// Compared by every handler each frame, so exactly the handler named here acts.
        /// ChooseWindow overloads set it to the caller's own value, and ChooseWindowEnd, EndEvent
        /// and Talk set it to None.
        /// </summary>
        public Choice choice = Choice.None;

        /// <summary>
        /// Stage within a multi-window event, so the same button indexes can mean different things
        /// in each window. StartEvent, EndEvent and Talk reset it to 0.
        /// </summary>
        public int step;

        /// <summary>
        /// The four buttons shared by every window. The ChooseWindow overloads stack them 75 pixels
        /// apart at X 640, handlers read their clicked flags, and ResetButtons hides them and
        /// clears the clicks.
        /// </summary>
        Button[] button = new Button[4];

        /// <summary>
        /// Staging slots for fight loot. SetPrizes fills them in order from index 0 with no gaps,
        /// which WonPrizeText relies on to count how many items were found.
        /// </summary>
        public Item[] item = new Item[5];
        /// <summary>
        /// Extra event rewards staged alongside item, such as the food from the Damsel event or the
        /// water from the Scream event. ResetItems clears both arrays and AddPrizes adds both to
        /// the inventory.
        /// </summary>
        public Item[] qitem = new Item[5];

        /// <summary>
        /// Party member taken in the Inviting event. It is kept in a field because the step 1
        /// window and the later fight text still need that member's name.
        /// </summary>
        public Character character;

        /// <summary>
        /// Days lost to a detour, set to 2 or 3 by the detour outcomes; this class only writes it.
        /// </summary>
        public int looseDays;
        /// <summary>
        /// Set when the player chooses to trade in the Store event, right after EndEvent closes the
        /// window; this class only writes it.
        /// </summary>
        public bool openStore;
        /// <summary>
        /// Set on every frame in which the Elevator event is the active choice; this class only
        /// writes it.
        /// </summary>
        public bool elevatorShown;
        /// <summary>
        /// Upper bound of the roll in StartRandomEvent and the list size at which CheckIfUsed
        /// clears used. The Quiz, number 18, lies above it and is reached through the increment
        /// chain, when a roll of 17 finds that event used.
        /// </summary>
        public int maxEvents = 17;

        /// <summary>
        /// Numbers from 1 to 18 of surface events already started; CheckIfUsed clears it once every
        /// one has been used.
        /// </summary>
        public List<int> used = new List<int>();
        /// <summary>
        /// Numbers from 1 to 7 of underground events already started; nothing in this class clears
        /// it.
        /// </summary>
        public List<int> UGused = new List<int>();
        /// <summary>
        /// Creates the window outline at screen point (640, 360) and the four buttons, and
        /// registers them in Items.trailObjList so they draw with the trail objects. Every slot of
        /// item and qitem gets an empty Item, so the loot code can test a slot's type without a
        /// null check.
        /// </summary>
        public EventClass(Vector2 pos, string sprName, float newDepth)
            : base(pos, sprName, newDepth)
        {
            UpdateSprite(10, 10, 0, 0, Color.White);

            // Depth 0.9 places the outline just below the buttons and text, which both draw at
            // 0.91.
            eventBox = new Obj(new Vector2(640, 360), "Trail/eventOutline", 0.9f);
            Items.trailObjList.Add(eventBox);


            for (int i = 0; i < button.Length; i++)
            {
                button[i] = new Button(new Vector2(0,0), "Trail/eventButton", 0.91f);
                Items.trailObjList.Add(button[i]);
            }
            // Staging items are not added to trailObjList; they only hold a type and quantity
            // until AddPrizes copies them into Items.itemSlot.
            for (int i = 0; i < item.Length; i++)
            {
                item[i] = new Item(Vector2.Zero, "Trail/items", 0, false);
               
            }
            for (int i = 0; i < qitem.Length; i++)
            {
                qitem[i] = new Item(Vector2.Zero, "Trail/items", 0, false);

            }
           
        }
        /// <summary>
        /// Must run after the constructor, because it hands the font to the buttons made there and
        /// derives the text area from eventBox's location.
        /// </summary>
        public override void LoadContent(ContentManager Content)
        {
            base.LoadContent(Content);

            // The same font is shared by the window text and every button label.
            font = Content.Load<SpriteFont>("Other/EventFont");

            foreach (var i in button)
            {
                i.font = font;
            }

            // Example: if eventBox.location is still (640, 360), the box starts at (265, 110) and
            // is 750 wide and 500 high, so text wraps at 750 pixels.
            textRectangle = new Rectangle((int)eventBox.location.X - 375, (int)eventBox.location.Y - 250, 750, 500);
        }
        /// <summary>
        /// Calls every handler on every frame while alive; each one returns at once unless choice
        /// names it. Handlers that finish with ChooseWindowEnd or EndEvent clear the button clicks
        /// in the same call, so NoneUpdate, called last, does not also act on that click in the
        /// same frame.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (alive)
            {
                // method for each event
                DamselUpdate();
                MarketUpdate();
                HitchHikerUpdate();
                Inviting();
                BanditCamp();
                Guitar();
                Lake();
                Body();
                Garden();
                Hospital();
                CarShop();
                Police();
                BanditAmbush();
                Truck();
                Store();
                Mines();
                Heal();
                ElevatorInfo();
                Scream();
                FoundItems();
                Radiation();
                Jail();
                Split();
                Quiz();
                BarBandits();

                // End runs before NoneUpdate, so on the frame its button is clicked getAwayStart
                // is set first and NoneUpdate then closes the window with the same click.
                End();
                NoneUpdate();
                // Called last, so Obj's own update sees the location, choice and window state left
                // by this frame's handler.
                base.Update(gameTime);
            }
        }
        /// <summary>
        /// Draws the wrapped text only while a window is open; base.Draw follows whether or not
        /// text was drawn.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            if (alive)
            {
                // Text is drawn at the top-left of textRectangle at depth 0.91, level with the
                // buttons and above the 0.9 outline.
                if (text != null && choosing)
                {
                    spriteBatch.DrawString(font, ParseText(text), new Vector2(textRectangle.X, textRectangle.Y),
                        Color.Black, 0, Vector2.Zero, 1f, SpriteEffects.None, 0.91f);
                }
                base.Draw(spriteBatch);
            }
        }
        /// <summary>
        /// Arms an event without opening it. It clears the fight and getaway flags and the step,
        /// moves this object to (0, 260) and sets on, so the handler for newChoice opens its window
        /// on the first frame its position test passes.
        /// </summary>
        public void StartEvent(Choice newChoice)
        {
            getAwayStart = false;
            fighting = false;
            step = 0;
            // The handlers compare this X with the car's X; the window opens once it reaches the
            // car, so X 0 is the starting point for that comparison.
            location = new Vector2(0, 260);
            on = true;
            choice = newChoice;

        }
        /// <summary>
        /// Every window-opening call starts here, so a click left over from the previous window
        /// cannot trigger a choice in the next one.
        /// </summary>
        public void ResetButtons()
        {
            foreach (var i in button)
            {
                i.alive = false;
                i.clicked = false;
            }
        }
        /// <summary>
        /// Base window: text, choice, visible outline and choosing set, with all buttons hidden
        /// until an overload adds them. Setting Items.trailSpeed to 0 holds the trail still while
        /// the window is open.
        /// </summary>
        public void ChooseWindow(string newText, Choice newChoice)
        {
            ResetButtons();
            choice = newChoice;
            text = newText;
            eventBox.alive = true;
            // Nothing in this class sets trailSpeed back; EndEvent only hides the window.
            Items.trailSpeed = 0;
            choosing = true;
        }
        /// <summary>
        /// Adds one button at (640, y) on top of the base window.
        /// </summary>
        public void ChooseWindow(string newText,string button1, int y, Choice newChoice)
        {
            ChooseWindow(newText, newChoice);

            button[0].alive = true;
            button[0].text = button1;
            button[0].location.X = 640;
            button[0].location.Y = y;
        }
        /// <summary>
        /// Example: with y 450, button 0 sits at 450 and button 1 at 525, the layout that every
        /// two-choice event uses.
        /// </summary>
        public void ChooseWindow(string newText, string button1, string button2, int y,Choice newChoice)
        {
            ChooseWindow(newText, button1, y, newChoice);

            button[1].alive = true;
            button[1].text = button2;
            button[1].location.X = 640;
            // Placed from button 0's position rather than from y, so it always sits 75 pixels
            // below it.
            button[1].location.Y = button[0].location.Y + 75;
        }
        /// <summary>
        /// Example: the Quiz passes y 350, so the four answers sit at 350, 425, 500 and 575.
        /// </summary>
        public void ChooseWindow(string newText, string button1, string button2,string button3, string button4, int y, Choice newChoice)
        {
            ChooseWindow(newText, button1, y, newChoice);

            button[1].alive = true;
            button[1].text = button2;
            button[1].location.X = 640;
            button[1].location.Y = button[0].location.Y + 75;

            button[2].alive = true;
            button[2].text = button3;
            button[2].location.X = 640;
            button[2].location.Y = button[1].location.Y + 75;

            button[3].alive = true;
            button[3].text = button4;
            button[3].location.X = 640;
            button[3].location.Y = button[2].location.Y + 75;
        }
        /// <summary>
        /// Replaces the current window's text and buttons with a single Continue button and hands
        /// the window to NoneUpdate. It does not make the outline visible, stop the trail or set
        /// choosing, so a caller with no window already open must do those three things itself, as
        /// WonPrize, LostPrize and the Lake handler do.
        /// </summary>
        public void ChooseWindowEnd(string newText, int y)
        {
            ResetButtons();

            button[0].alive = true;
            button[0].text = "Continue On The Apocalyptic Path";
            button[0].location.X = 640;
            button[0].location.Y = y;
            // With choice None the event's handler stops acting, so the outcome that called this
            // runs once.
            choice = Choice.None;
            text = newText;
        }
        /// <summary>
        /// Closes the window and leaves no active handler. Events that start a fight call this
        /// first, so the fight begins with the window closed and choice None, and the calling
        /// handler no longer sees the outcome.
        /// </summary>
        public void EndEvent()
        {
            step = 0;
            choice = Choice.None;
            end = true;
            choosing = false;
            eventBox.alive = false;
            ResetButtons();
        }
        /// <summary>
        /// Records the enemy and the loot tier and raises the fight flags; it does not close the
        /// window. Handlers that do not call EndEvent beforehand keep their choice, and their own
        /// fighting branch applies the result later.
        /// </summary>
        public void FightStart(string newEnemyName, int newWhatEnemy, int newEnemyDamage, int newEnemyHP,bool newWillItSlash, int newPrize)
        {
           
            enemyName = newEnemyName;
            whatEnemy = newWhatEnemy;
            enemyDamage = newEnemyDamage;
            enemyHP = newEnemyHP;
            willItSlash = newWillItSlash;
            prize = newPrize;

            fightStart = true; 
            fighting = true;
        }
        /// <summary>
        /// Handles a fight won while choice is None, as it is after EndEvent. It stages the loot,
        /// writes the text, credits the loot, and then opens the window itself, since
        /// ChooseWindowEnd does not.
        /// </summary>
        public void WonPrize(string enemyName, int enemyPrize)
        {
            // A handler that still owns its fight keeps a choice other than None and applies its
            // own win, so this call then does nothing.
            if (choice == Choice.None)
            {
                // Must come before WonPrizeText, which describes whatever SetPrizes has staged.
                SetPrizes(enemyPrize);

                ChooseWindowEnd(WonPrizeText(enemyName),400);

                // Runs after the text is built; AddPrizes copies from the staging slots and leaves
                // them unchanged.
                AddPrizes();

                // ChooseWindowEnd does not make the window visible, so it is done here.
                eventBox.alive = true;
                Items.trailSpeed = 0;
                choosing = true;
            }
        }
        /// <summary>
        /// Chooses the sentence by how many leading slots of item are filled, from none to five,
        /// and lists each filled slot as its quantity followed by its plural. Example: a tier 1
        /// roll of 2 fills slots 0 and 1, so only the two-slot test matches and the text names both
        /// stacks joined by "and".
        /// </summary>
        public string WonPrizeText(string enemyName)
        {
            string winText = "";
            // The six tests are exclusive, and each expects the slots to be filled from index 0
            // with no gaps.
            if (item[0].type == Item.Type.none && item[1].type == Item.Type.none && item[2].type == Item.Type.none && item[3].type == Item.Type.none && item[4].type == Item.Type.none)
            {
                winText = "You have successfully defeated the " + enemyName + ". After searching the body, you find nothing.";
            }
            if (item[0].type != Item.Type.none && item[1].type == Item.Type.none && item[2].type == Item.Type.none && item[3].type == Item.Type.none && item[4].type == Item.Type.none)
            {
                winText = "You have successfully defeated the " + enemyName + ". After searching the body, you find " + item[0].quantity + " " + item[0].plural + ".";
            }
            if (item[0].type != Item.Type.none && item[1].type != Item.Type.none && item[2].type == Item.Type.none && item[3].type == Item.Type.none && item[4].type == Item.Type.none)
            {
                winText = "You have successfully defeated the " + enemyName + ". After searching the body, you find " + item[0].quantity + " " + item[0].plural + " and " + item[1].quantity + " " + item[1].plural + ".";
            }
            if (item[0].type != Item.Type.none && item[1].type != Item.Type.none && item[2].type != Item.Type.none && item[3].type == Item.Type.none && item[4].type == Item.Type.none)
            {
                winText = "You have successfully defeated the " + enemyName + ". After searching the body, you find " + item[0].quantity + " " + item[0].plural + ", " + item[1].quantity + " " + item[1].plural + " and " + item[2].quantity + " " + item[2].plural + ".";
            }
            if (item[0].type != Item.Type.none && item[1].type != Item.Type.none && item[2].type != Item.Type.none && item[3].type != Item.Type.none && item[4].type == Item.Type.none)
            {
                winText = "You have successfully defeated the " + enemyName + ". After searching the body, you find " + item[0].quantity + " " + item[0].plural + ", " + item[1].quantity + " " + item[1].plural + ", " + item[2].quantity + " " + item[2].plural + " and " + item[3].quantity + " " + item[3].plural + ".";
            }
            if (item[0].type != Item.Type.none && item[1].type != Item.Type.none && item[2].type != Item.Type.none && item[3].type != Item.Type.none && item[4].type != Item.Type.none)
            {
                winText = "You have successfully defeated the " + enemyName + ". After searching the body, you find " + item[0].quantity + " " + item[0].plural + ", " + item[1].quantity + " " + item[1].plural + ", " + item[2].quantity + " " + item[2].plural + ", " + item[3].quantity + " " + item[3].plural + " and " + item[4].quantity + " " + item[4].plural + ".";
            }
            // Reached only when the filled slots leave a gap, which matches none of the six
            // patterns.
            if (winText == "")
            {
                winText = "error";
            }
            return winText;
        }
        /// <summary>
        /// Keys are a counter in Items.keys rather than an inventory stack, so they bypass AddItem;
        /// every other non-empty slot goes through AddItem, which merges with a matching stack or
        /// takes the first empty slot.
        /// </summary>
        public void AddPrizes()
        {
            for (int i = 0; i < item.Length; i++)
            {
                // Keys are tested before the none check, so a key slot never reaches AddItem.
                if (item[i].type == Item.Type.key)
                {
                    Items.keys += item[i].quantity;
                }
                else if (item[i].type != Item.Type.none)
                {
                    AddItem(item[i].type,item[i].quantity);
                }
            }
            // qitem is credited after item, so event extras and fight loot of the same type stack
            // into the same inventory slot.
            for (int i = 0; i < qitem.Length; i++)
            {
                if (qitem[i].type == Item.Type.key)
                {
                    Items.keys += qitem[i].quantity;
                }
                else if (qitem[i].type != Item.Type.none)
                {
                    AddItem(qitem[i].type, qitem[i].quantity);
                }
            }
        }
        /// <summary>
        /// Clears both staging arrays and, for tiers 1 to 5, makes one roll that picks a bundle.
        /// Key payouts grow with the tier: 35 at tier 1, 65 or 60 at tier 2, 100 or 125 at tier 3,
        /// 150 at tier 4 and 200 at tier 5.
        /// </summary>
        public void SetPrizes(int enemyPrize)
        {
            // Clearing qitem here means a caller that adds event extras must set qitem after this
            // call, as the Damsel and Scream handlers do.
            ResetItems();
            
            // Tier 0 and any value without a branch leave every slot empty, so WonPrizeText
            // reports that nothing was found.
            if (enemyPrize == 0)
            {
                //nothing
            }
            else if (enemyPrize == 1)
            {
                // The rng > 4 test below catches every roll above 4, so any roll from 0 up stages
                // a bundle; a roll of 5 gives the cards and the twinky.
                int rng = Items.Roll(0, 6);
                if (rng == 0)
                {
                    item[0].TypeUpdate(Item.Type.dogFood);
                    item[0].quantity = 10;
                    item[1].TypeUpdate(Item.Type.water);
                    item[1].quantity = 10;
                }
                if (rng == 1)
                {
                    item[0].TypeUpdate(Item.Type.key);
                    item[0].quantity = 35;
                }
                if (rng == 2)
                {
                    item[0].TypeUpdate(Item.Type.bandages);
                    item[0].quantity = 2;
                    item[1].TypeUpdate(Item.Type.wrench);
                    item[1].quantity = 2;
                }
                if (rng == 3)
                {
                    item[0].TypeUpdate(Item.Type.junk);
                    item[0].quantity = 5;
                }
                if (rng == 4)
                {
                    item[0].TypeUpdate(Item.Type.wheel);
                    item[0].quantity = 1;
                }
                // Catches all remaining rolls, which gives this one bundle more chances than each
                // of the others if the roll can reach 6.
                if (rng > 4)
                {
                    item[0].TypeUpdate(Item.Type.cards);
                    item[0].quantity = 3;
                    item[1].TypeUpdate(Item.Type.twinky);
                    item[1].quantity = 1;
                }

            }
            else if (enemyPrize == 2)
            {
                // Rolls 1 and 7 both give keys, at 65 and 60.
                int rng = Items.Roll(0, 7);
                if (rng == 0)
                {
                    item[0].TypeUpdate(Item.Type.dogFood);
                    item[0].quantity = 20;
                    item[1].TypeUpdate(Item.Type.water);
                    item[1].quantity = 20;
                }
                if (rng == 1)
                {
                    item[0].TypeUpdate(Item.Type.key);
                    item[0].quantity = 65;
                }
                if (rng == 2)
                {
                    item[0].TypeUpdate(Item.Type.screwdriver);
                    item[0].quantity = 2;
                    item[1].TypeUpdate(Item.Type.hammer);
                    item[1].quantity = 1;
                }
                if (rng == 3)
                {
                    item[0].TypeUpdate(Item.Type.junk);
                    item[0].quantity = 10;
                }
                if (rng == 4)
                {
                    item[0].TypeUpdate(Item.Type.harness);
                    item[0].quantity = 2;
                }
                if (rng == 5)
                {
                    item[0].TypeUpdate(Item.Type.senzu);
                    item[0].quantity = 2;
                    item[1].TypeUpdate(Item.Type.lunarSugar);
                    item[1].quantity = 2;
                }
                if (rng == 6)
                {
                    item[0].TypeUpdate(Item.Type.wand);
                    item[0].quantity = 1;
                    item[1].TypeUpdate(Item.Type.banditArmor);
                    item[1].quantity = 1;
                }
                if (rng == 7)
                {
                    item[0].TypeUpdate(Item.Type.key);
                    item[0].quantity = 60;
                }
            }
            else if (enemyPrize == 3)
            {
                // Rolls 6 and 3 both include a wand, and rolls 1 and 7 give keys at 100 and 125.
                int rng = Items.Roll(0, 7);
                if (rng == 0)
                {
                    item[0].TypeUpdate(Item.Type.dogFood);
                    item[0].quantity = 50;
                    item[1].TypeUpdate(Item.Type.water);
                    item[1].quantity = 50;
                }
                if (rng == 1)
                {
                    item[0].TypeUpdate(Item.Type.key);
                    item[0].quantity = 100;
                }
                if (rng == 2)
                {
                    item[0].TypeUpdate(Item.Type.pills);
                    item[0].quantity = 2;
                    item[1].TypeUpdate(Item.Type.tourniquet);
                    item[1].quantity = 1;
                    item[2].TypeUpdate(Item.Type.morphine);
                    item[2].quantity = 1;
                }
                if (rng == 3)
                {
                    item[0].TypeUpdate(Item.Type.junk);
                    item[0].quantity = 10;
                    item[1].TypeUpdate(Item.Type.wand);
                    item[1].quantity = 1;
                }
                if (rng == 4)
                {
                    item[0].TypeUpdate(Item.Type.roach);
                    item[0].quantity = 1;
                }
                if (rng == 5)
                {
                    item[0].TypeUpdate(Item.Type.rope);
                    item[0].quantity = 2;
                    item[1].TypeUpdate(Item.Type.smoke);
                    item[1].quantity = 2;
                }
                if (rng == 6)
                {
                    item[0].TypeUpdate(Item.Type.wand);
                    item[0].quantity = 1;
                    item[1].TypeUpdate(Item.Type.banditArmor);
                    item[1].quantity = 1;
                }
                if (rng == 7)
                {
                    item[0].TypeUpdate(Item.Type.key);
                    item[0].quantity = 125;
                }
            }
            else if (enemyPrize == 4)
            {
                // Rolls 2 and 5 both include morphine; roll 2 gives three stacks, which fill slots
                // 0 to 2.
                int rng = Items.Roll(0, 5);
                if (rng == 0)
                {
                    item[0].TypeUpdate(Item.Type.dogFood);
                    item[0].quantity = 50;
                    item[1].TypeUpdate(Item.Type.water);
                    item[1].quantity = 50;
                }
                if (rng == 1)
                {
                    item[0].TypeUpdate(Item.Type.key);
                    item[0].quantity = 150;
                }
                if (rng == 2)
                {
                    item[0].TypeUpdate(Item.Type.drill);
                    item[0].quantity = 1;
                    item[1].TypeUpdate(Item.Type.morphine);
                    item[1].quantity = 1;
                    item[2].TypeUpdate(Item.Type.mechBook);
                    item[2].quantity = 1;
                }
                if (rng == 3)
                {
                    item[0].TypeUpdate(Item.Type.junk);
                    item[0].quantity = 25;
                    item[1].TypeUpdate(Item.Type.purifier);
                    item[1].quantity = 1;
                }
                if (rng == 4)
                {
                    item[0].TypeUpdate(Item.Type.sword);
                    item[0].quantity = 2;
                }
                if (rng == 5)
                {
                    item[0].TypeUpdate(Item.Type.medBook);
                    item[0].quantity = 1;
                    item[1].TypeUpdate(Item.Type.morphine);
                    item[1].quantity = 2;
                }
            }

            else if (enemyPrize == 5)
            {
                // Top tier: rolls 2 and 5 fill three slots each, the most any tier stages.
                int rng = Items.Roll(0, 5);
                if (rng == 0)
                {
                    item[0].TypeUpdate(Item.Type.dogFood);
                    item[0].quantity = 100;
                    item[1].TypeUpdate(Item.Type.water);
                    item[1].quantity = 100;
                }
                if (rng == 1)
                {
                    item[0].TypeUpdate(Item.Type.key);
                    item[0].quantity = 200;
                }
                if (rng == 2)
                {
                    item[0].TypeUpdate(Item.Type.drill);
                    item[0].quantity = 2;
                    item[1].TypeUpdate(Item.Type.battery);
                    item[1].quantity = 1;
                    item[2].TypeUpdate(Item.Type.mechBook);
                    item[2].quantity = 1;
                }
                if (rng == 3)
                {
                    item[0].TypeUpdate(Item.Type.junk);
                    item[0].quantity = 20;
                    item[1].TypeUpdate(Item.Type.purifier);
                    item[1].quantity = 1;
                }
                if (rng == 4)
                {
                    item[0].TypeUpdate(Item.Type.wheel);
                    item[0].quantity = 2;
                    item[1].TypeUpdate(Item.Type.harness);
                    item[1].quantity = 2;
                }
                if (rng == 5)
                {
                    item[0].TypeUpdate(Item.Type.medBook);
                    item[0].quantity = 1;
                    item[1].TypeUpdate(Item.Type.morphine);
                    item[1].quantity = 2;
                    item[2].TypeUpdate(Item.Type.pills);
                    item[2].quantity = 2;
                }
            }
        }
        /// <summary>
        /// Applies a lost fight. Every character's mood changes first, then one roll chooses the
        /// loss: rolls 0 to 5 take keys, 6 to 8 take part of one item stack, and higher rolls cost
        /// a party member. Every branch ends with ChooseWindowEnd, and the window is opened at the
        /// end of the method.
        /// </summary>
        public void LostPrize(string enemyName, int enemyPrize)
        {
            //random mood decrease
            foreach (var i in Items.character)
            {
                i.ChangeMood(false, 25, 50, 25);
            }
            // Example: a roll of 7 passes the first test, fails rng <= 5 and takes the item
            // branch.
            int rng = Items.Roll(0, 11);
            if (rng <= 5)
            {
                // Integer division; example: with 90 keys the loss is Roll(0, 30) plus 9. With
                // fewer than 3 keys both parts start from 0.
                rng = Items.Roll(0, Items.keys/3)+Items.keys/10;
                Items.keys -= rng;
                // Only the wording depends on party size; the key loss is the same.
                if (Items.partyMembers > 1)
                {
                    ChooseWindowEnd(LostPrizeText() + "Everyone in your party seems to be OK. After you take an inventory of your items, you realize you are missing " + rng + " keys.", 400);
                }
                else
                {
                    ChooseWindowEnd(LostPrizeText() + "After you take an inventory of your items, you realize you are missing " + rng + " keys.", 400);
                }
            }
            else if (rng <= 8)
            {
                // Counts the non-empty slots, then draws a slot index from 0 to cnt - 1. The draw
                // covers the first cnt slots, which can include an empty one when the stacks are
                // not packed at the front; that case is handled at the type check below.
                Item k = null;
                int cnt = 0;
                foreach (var i in Items.itemSlot)
                {
                    if (i.type != Item.Type.none)
                    {
                        cnt++;
                    }
                }
                if (cnt > 0)
                {
                    k = Items.itemSlot[Items.Roll(0, cnt - 1)];
                }
                // Takes a fifth of the stack, never less than 1; example: a stack of 23 loses 4,
                // while a stack of 3 gives 0 and is raised to 1.
                int quant = k != null ? k.quantity/5 : 1;
                if (quant < 1)
                {
                    quant = 1;
                }
                // With nothing owned, k stays null and no Discard happens.
                if (cnt == 0)
                {
                    ChooseWindowEnd(LostPrizeText() + "You started to check to make sure you had all of your items, but you realize you have nothing. Sounds like you're not doing so good.",400);
                }
                else
                {
                    // The drawn slot was empty, so nothing is lost in the text; quant is still
                    // passed to Discard below because k is not null.
                    if (k.type == Item.Type.none)
                    {
                        ChooseWindowEnd(LostPrizeText() + "You check your stuff and you did not seem to lose anything.", 400);
                    }
                    else if (quant == 1)
                    {
                        ChooseWindowEnd(LostPrizeText() + "You check your stuff and you realize you're missing a " + k.text + ".", 400);
                    }
                    else
                    {
                        ChooseWindowEnd(LostPrizeText() + "You check your stuff and realize you're missing " + quant + " " + k.plural + ".", 400);
                    }                    
                }
                // Runs after the text is built, so the text reads k's name and plural before the
                // stack changes.
                if (k != null)
                {
                    k.Discard(quant);
                }
            }
            else
            {
                // With more than one member a random living one dies; the three rolls only change
                // the wording.
                if (Items.partyMembers > 1)
                {
                    // RandomPartyMember returns character[4] when slots 0 to 3 are all dead.
                    Character c = RandomPartyMember();
                    rng = Items.Roll(0, 3);
                    if (rng == 0)
                    {
                        ChooseWindowEnd(LostPrizeText() + "You check your stuff and thankfully nothing is missing. Everyone returns to the vehicle after a while except " + c.name + ".", 400);
                        c.Death();
                    }
                    else if (rng == 1)
                    {
                        ChooseWindowEnd(LostPrizeText() + "You check and make sure you still have all your keys, but notice " + c.name + " lying there brutally mangled.", 400);
                        c.Death();
                    }
                    else
                    {
                        ChooseWindowEnd(LostPrizeText() + "You head back to the car and notice buzzards flying around it. When you return " + c.name + " is lying dead next to the vehicle.",400);
                        c.Death();
                    }
                }
                else
                {
                    // Alone in the party, the loss is fatal and goes to character[4], the member
                    // RandomPartyMember falls back to.
                    ChooseWindowEnd("After the fight, you can't move and die out in the middle of nowhere before anyone finds you.",400);
                    Items.character[4].Death(false);
                }
            }
            // ChooseWindowEnd does not open the window, so every branch shares this.
            eventBox.alive = true;
            Items.trailSpeed = 0;
            choosing = true;
        }
        /// <summary>
        /// Returns a random opening sentence that ends in a space, so callers can append the
        /// outcome directly. Rolls 0 to 3 each have a line; any other value gives "Error".
        /// </summary>
        public string LostPrizeText()
        {
            int rng = Items.Roll(0, 3);
            if (rng == 0)
            {
                return "You wake up in a unkown location bruised up and it feels like your ribs are shattered. ";
            }
            else if (rng == 1)
            {
                return "You were all knocked unconscious and everything you own is lying all over the ground. ";
               
            }
            else if (rng == 2)
            {
                return "After being beaten you were barely able to crawl off and hide for a while after the fight. ";
            }
            else if (rng == 3)
            {
                return "After the fight you can barely move and pretend to be dead. After a while you return back to your vehicle. ";            }
            return "Error";
        }
        /// <summary>
        /// Runs every frame whatever choice is. Handlers that act on button 0 clear its click first
        /// through ChooseWindowEnd or EndEvent, so in practice this closes the windows whose click
        /// nothing else consumed: ChooseWindowEnd windows, Talk windows and the End event.
        /// </summary>
        public void NoneUpdate()
        {
            if (button[0].clicked)
            {
                EndEvent();
            }
        }
        /// <summary>
        /// Two-choice event: sneak away, or fight a large rat at loot tier 1. The fight is started
        /// without EndEvent, so choice stays Damzel and the fighting branch below applies the
        /// result.
        /// </summary>
        public void DamselUpdate()
        {
            if (choice == Choice.Damzel)
            {
                // Opens the first window once this object has reached the car; clearing on keeps
                // it from reopening on later frames.
                if (location.X >= Items.car.location.X && on)
                {
                    on = false;
                    ChooseWindow("During your travels on the desolate road, you hear a faint voice in the distance. After investigating the noise further, you find a defenseless woman being attacked by a large rat. The rat doesn't seem to notice you and your party at the moment.",
                        "Try to sneak away without being detected.", "Attack the large rat and save her.",450, Choice.Damzel);
                }
                // Button clicks are only read before a fight starts; once fighting is set, the
                // buttons no longer decide anything here.
                if (!fighting)
                {
                    if (button[0].clicked)
                    {
                        ChooseWindowEnd("You successfully sneak by the large rat without being noticed. You can hear the girl's screams in the distance, but after some time passes the screams stop. ", 500);
                    }
                    else if (button[1].clicked)
                    {
                        // The window and buttons stay as they are, and choice remains Damzel for
                        // the result.
                        FightStart("Large Rat",1,0,Items.Roll(-10,100),false,1);
                    }
                }
                else
                {
                    // Runs on a frame in which choice is still Damzel and fighting is set; both
                    // branches end in ChooseWindowEnd, which sets choice to None, so the result is
                    // applied once.
                    if (fightWin)
                    {
                        
                        // Uses the tier stored by FightStart.
                        SetPrizes(prize);
                        // Set after SetPrizes because SetPrizes clears qitem through ResetItems.
                        qitem[0].quantity = 25;
                        qitem[0].TypeUpdate(Item.Type.beans);
                        ChooseWindowEnd(WonPrizeText("large rat") + " You also saved the helpless woman and she gives you all the food she can spare. You receive " + qitem[0].quantity + " " + qitem[0].plural + ".", 500);

                        // Credits both the fight loot and the 25 beans in qitem.
                        AddPrizes();
                    }
                    else
                    {
                        // The name and tier passed here do not change what LostPrize takes.
                        LostPrize("Large Rat", 1);
                    }
                }
            }
        }
        /// <summary>
        /// Searching rolls 0 to 4: 0, 1 or 2 find a twinky and 10 water, while 3 or 4 find nothing.
        /// Example: a roll of 3 shows the empty-store text and adds nothing.
        /// </summary>
        public void MarketUpdate()
        {
            if (choice == Choice.Market)
            {
                if (location.X >= Items.car.location.X && on)
                {
                    on = false;
                    ChooseWindow("You come across an old, run down supermarket that looks like it has been raided and destroyed. There is a chance there may still be some supplies inside or some enemies.",
                        "Try To Look For Supplies In Store.", "Move On And Leave The Supermarket.", 450, Choice.Market);
                }
                if (button[0].clicked)
                {
                    // The outcome is fixed the moment button 0 is clicked; ChooseWindowEnd then
                    // clears the click so it cannot repeat.
                    int rng = Items.Roll(0, 4);
                    if (rng <= 2)
                    {
                        ChooseWindowEnd("You sneak into the store and find some supplies. After searching for a while, you hear a loud noise and grab whatever you can and escape. You receive a twinker and 10 litres of water.", 500);
                        AddItem(Item.Type.twinky, 1);
                        AddItem(Item.Type.water, 10);
                    }
                    else
                    {
                        ChooseWindowEnd("You walk into the store and it looks like it has already been cleaned out. There is nothing salvageable inside.", 500);
                    }
                }
                else if (button[1].clicked)
                {
                    EndEvent();
                }
            }
        }
        /// <summary>
        /// Giving the ride always pays 50 keys; leaving closes the event with no change.
        /// </summary>
        public void HitchHikerUpdate()
        {
            if (choice == Choice.HitchHiker)
            {
                if (location.X >= Items.car.location.X && on)
                {
                    on = false;
                    ChooseWindow("While you are on the road, a scrawny old man walks out in front of the car. He asks for a lift a couple miles down the road and he can give you some supplies for the ride.",
                        "Give The Old Man A Ride.", "Leave The Old Man On The Side Of The Road.", 450, Choice.HitchHiker);
                }
                if (button[0].clicked)
                {
                    ChooseWindowEnd("You give the old man a lift, a few miles down the road he reaches in his pocket and gives you 50 keys before departing into the wastes.", 500);
                    Items.keys += 50;
                }
                else if (button[1].clicked)
                {
                    EndEvent();
                }
            }
        }
        /// <summary>
        /// Two stages. Step 0 offers dinner; with more than one member, accepting kills a random
        /// member and opens step 1, which offers to run or fight the cannibal at loot tier 2. The
        /// fight keeps choice Inviting, so the fighting branch here applies the result.
        /// </summary>
        public void Inviting()
        {
            if (choice == Choice.Inviting)
            {
                // The buttons are only read before a fight starts; after that the fightWin branch
                // below decides.
                if (!fighting)
                {
                    if (location.X >= Items.car.location.X && on)
                    {
                        on = false;
                        ChooseWindow("During your travels on the horrible path, you come across a beautiful house. A man opens the door and invites you in for some food and hospitality.",
                            "Go Inside For Some Food.", "Leave The Man Alone And Move On.", 450, Choice.Inviting);
                    }
                    // Step 0 reads the dinner window's buttons.
                    if (step == 0)
                    {
                        // As in Mines, a solo party gets the safe outcome, as no other member is
                        // there to be taken.
                        if (button[0].clicked && Items.partyMembers == 1)
                        {
                            ChooseWindowEnd("They give you some meat for free and have a nice dinner with you.", 400);
                        }
                        else if (button[0].clicked)
                        {
                            // Moved to step 1 before the new window opens, so the next frame reads
                            // the run or fight buttons.
                            step = 1;
                            //cannabilism
                            character = RandomPartyMember();
                            character.Death();
                            // The named overload labels the meat stack with the member's name; if
                            // a human meat stack already exists, it is topped up and renamed.
                            AddItem(Item.Type.humanMeat, 20, character.name + " Meat");
                            ChooseWindow("They give you some meat for free and have a nice dinner with you. After a while you notice " + character.name + " missing. After searching for " + character.himHer +
                                " you find " + character.himHer + " passed out on the bed with " + character.hisHer + " arms missing. Suddenly " + character.heShe + 
                                " wakes up and tells you they are cannibals and you ate " + character.hisHer + " arms.", "Run Away From The House.",
                                "Fight The People In The House.", 500, Choice.Inviting);

                        }
                        else if (button[1].clicked)
                        {
                            EndEvent();
                        }
                    }
                    else if (step == 1)
                    {
                        // Step 1 reads the run or fight buttons; character still holds the member
                        // taken at step 0.
                        if (button[0].clicked)
                        {
                            ChooseWindowEnd("You try to leave the house, but the man cuts you off in the hallway. You push him down and successfully run away from the house, but leave " + character.name + " behind.",400);
                        }
                        else if (button[1].clicked)
                        {
                            // Started without EndEvent, so the window and choice stay set and the
                            // fighting branch below applies the result.
                            FightStart("Cannibal",3,0,Items.Roll(-10,100),false,2);
                        }
                    }
                }
                else
                {
                    // Like the other handlers that own their fight, both results end in
                    // ChooseWindowEnd, which sets choice to None.
                    if (fightWin)
                    {
                        // Put into a fresh empty slot rather than merged, so this meat is kept as
                        // a stack of its own.
                        AddSeperateItem(Item.Type.humanMeat, 20);
                        ChooseWindowEnd("You defeated the cannibal, but during the fight " + character.name + " died. You search the house and find nothing other than the 20 meat. Will you keep it?",400);
                    }
                    else
                    {
                        LostPrize("Cannibal", 2);
                    }
                }
            }
        }
        /// <summary>
        /// Three stages: step 0 chooses the road or a 2-day detour, step 1 chooses to pay 150 keys
        /// or fight, and step 2 is a forced fight when the keys run short. Each fight calls
        /// EndEvent first, so the bandit fight runs with choice None and its result is not handled
        /// here.
        /// </summary>
        public void BanditCamp()
        {
            if (choice == Choice.BanditCamp)
            {
                // The position test sits only in step 0, so later steps react to clicks at once.
                if (step == 0)
                {
                    if (location.X >= Items.car.location.X && on)
                    {
                        on = false;
                        ChooseWindow("Down the road in the distance you see a bandit camp. If you take the road, chances are they will spot you, but if you get off the road it will take longer, but be safer.",
                            "Stay On The Road.", "Get Off The Road.", 450, Choice.BanditCamp);
                    }
                    // Staying on the road always leads to the toll window; moving to step 1 makes
                    // the next click mean pay or fight.
                    if (button[0].clicked)
                    {
                        step = 1;
                        ChooseWindow("You travel down the road and the bandits catch you. They tell you that you have 2 choices. Give them 150 keys or die.",
                            "Give Them 150 Keys.", "Fight The Bandits.", 450, Choice.BanditCamp);
                    }
                    else if (button[1].clicked)
                    {
                        // The detour avoids the bandits but costs 2 days, passed on through
                        // looseDays.
                        ChooseWindowEnd("You lose 2 days during your travel off the road, but everything goes well and you are much safer.", 500);
                        looseDays = 2;
                    }
                   
                }
                else if (step == 1)
                {
                    if (button[0].clicked)
                    {
                        // Paying needs at least 150 keys; with fewer, step 2 opens a window with
                        // the single fight button.
                        if (Items.keys >= 150)
                        {
                            ChooseWindowEnd("The bandits let you go and take your 150 keys.", 500);
                            Items.keys -= 150;
                        }
                        else
                        {
                            // Step 2 has only button 0, which always starts the fight.
                            step = 2;
                            ChooseWindow("You do not have 150 keys to give the bandits. You have no choice but to fight them.",
                            "Fight The Bandits.", 450, Choice.BanditCamp);
                        }
                    }
                    else if (button[1].clicked)
                    {
                        // EndEvent comes first so the window is closed and choice is None when the
                        // fight starts; loot tier 3.
                        EndEvent();
                        FightStart("Bandit",5,0,Items.Roll(-10, 100),false,3);
                    }
                }
                else if (step == 2)
                {
                    if (button[0].clicked)
                    {
                        EndEvent();
                        FightStart("Bandit", 5, 0, Items.Roll(-10, 100), false, 3);
                    }
                }


            }
        }
        /// <summary>
        /// Talking raises every character's mood; passing by only shows a closing text.
        /// </summary>
        public void Guitar()
        {
            if (choice == Choice.Guitar)
            {

                if (location.X >= Items.car.location.X && on)
                {
                    on = false;
                    ChooseWindow("You come across an old man sitting on the side of the road with a guitar in his hands. He doesn't seem to be very threatening.",
                        "Talk To Old Man.", "Leave The Old Man Alone.", 450, Choice.Guitar);
                }
                if (button[0].clicked)
                {
                    ChooseWindowEnd("You talk to the old man and he plays you some tunes and tells some stories. This increases everyone's mood.", 500);
                    // Applied to every entry of Items.character, living or not.
                    foreach (var i in Items.character)
                    {
                        i.ChangeMood(true,0,50,50);
                    }

                }
                else if (button[1].clicked)
                {
                    ChooseWindowEnd("You travel by the man sitting on the side of the road. He notices you and smiles and waves as you pass by.", 500);
                }

            }
        }
        /// <summary>
        /// On arrival, checks every inventory slot for a water purifier. With one, step 1 offers to
        /// take 60 water; without one, the same text is shown with only the Continue button, and
        /// the event ends there.
        /// </summary>
        public void Lake()
        {
            if (choice == Choice.Lake)
            {
                if (step == 0)
                {


                    if (location.X >= Items.car.location.X && on)
                    {
                        on = false;
                        // Checked once, when the window opens; a purifier gained later does not
                        // change the choice.
                        bool hasPurifier = false;
                        foreach (var i in Items.itemSlot)
                        {
                            if (i.type == Item.Type.purifier)
                            {
                                hasPurifier = true;
                            }
                        }
                        if (hasPurifier)
                        {
                            step = 1;
                            ChooseWindow("You come across a stagnant, radioactive lake. If you have a water purifier you can take some of the water from it and drink it safely.",
                            "Get Some Water From Lake", "Leave The Lake.", 450, Choice.Lake);
                        }
                        else
                        {
                            // ChooseWindowEnd does not make the window visible or stop the trail,
                            // so this branch does both before calling it.
                            on = false;
                            ResetButtons();
                            eventBox.alive = true;
                            Items.trailSpeed = 0;
                            choosing = true;
                            ChooseWindowEnd("You come across a stagnant radioactive lake. If you have a water purifier you can take some of the water from it and drink it safely.",450);
                        }
                    }
                }
                else if (step == 1)
                {
                    // Step 1 is only reached with a purifier, so the water can be taken without a
                    // further check.
                    if (button[0].clicked)
                    {
                        ChooseWindowEnd("You are able to cary back 60 litres of water from the radioactive lake.",500);
                        AddItem(Item.Type.water, 60);
                    }
                    else if (button[1].clicked)
                    {
                        EndEvent();
                    }
                }
            }
        }
        /// <summary>
        /// Looting rolls 0 to 5: 0, 1 or 2 spring a trap that leads to a forced fight with a
        /// lunatic at loot tier 3; any other roll picks one of five backpack bundles with a second
        /// roll.
        /// </summary>
        public void Body()
        {
            if (choice == Choice.Body)
            {
                if (step == 0)
                {

                    if (location.X >= Items.car.location.X && on)
                    {
                        on = false;
                        ChooseWindow("You come across a dead body on the side of the road. Next to the body is a giant backpack filled with items. It could be a trap, but it looks safe to loot.",
                            "Loot The Body.", "Move On.", 450, Choice.Body);
                    }
                    if (button[0].clicked)
                    {
                        // Example: a roll of 2 goes to the trap, while a roll of 4 goes to the
                        // bundle roll.
                        int rng = Items.Roll(0, 5);
                        if (rng <= 2)
                        {
                            step = 1;
                            ChooseWindow("You search the backpack and it is filled with bricks. A lunatic pops out from behind a car and attacks. ",
                            "Fight The Lunatic.", 450, Choice.Body);
                        }
                        else
                        {
                            // A second, separate roll chooses the bundle; the rng > 3 test below
                            // catches all rolls from 4 up.
                            rng = Items.Roll(0, 4);
                            if (rng == 0)
                            {
                                ChooseWindowEnd("You search the backpack and find a water purifier and 20 litres of water.", 500);
                                AddItem(Item.Type.purifier, 1);
                                AddItem(Item.Type.water, 20);
                            }
                            if (rng == 1)
                            {
                                ChooseWindowEnd("You search the backpack and find a wheel and 2 wrenches", 500);
                                AddItem(Item.Type.wheel, 1);
                                AddItem(Item.Type.wrench, 2);
                            }
                            if (rng == 2)
                            {
                                ChooseWindowEnd("You search the backpack and find 2 senzo beans and a sword.", 500);
                                AddItem(Item.Type.sword, 1);
                                AddItem(Item.Type.senzu, 2);
                            }
                            if (rng == 3)
                            {
                                ChooseWindowEnd("You search the backpack and find 2 smoke grenades and a twinker", 500);
                                AddItem(Item.Type.twinky, 1);
                                AddItem(Item.Type.smoke, 2);
                            }
                            // Catches 4 and anything higher, so every roll stages a bundle.
                            if (rng > 3)
                            {
                                ChooseWindowEnd("You search the backpack and find a morphine shot and 2 bandages", 500);
                                AddItem(Item.Type.morphine, 1);
                                AddItem(Item.Type.bandages, 2);
                            }
                        }
                    }
                    else if (button[1].clicked)
                    {
                        EndEvent();
                    }
                }
                else if (step == 1)
                {
                    // Step 1 has only the fight button; EndEvent closes the window before the
                    // fight starts.
                    if (button[0].clicked)
                    {
                        EndEvent();
                        FightStart("Crazed Lunatic",3,0,Items.Roll(-10,100),false,3);
                    }
                }
            }
        }
        /// <summary>
        /// Taking the vegetables adds 10 of them before the roll, so they are kept whatever happens
        /// next. Rolls 0 to 2 let the player escape; other rolls lead to a forced fight with the
        /// gardener at loot tier 3.
        /// </summary>
        public void Garden()
        {
            if (choice == Choice.Garden)
            {
                if (step == 0)
                {

                    if (location.X >= Items.car.location.X && on)
                    {
                        on = false;
                        ChooseWindow("You come across a garden full of vegetables on the side of the road. It's obviously very well maintained and belongs to someone. Do you deserve it more than the person who grew it?",
                            "Take Vegetables.", "Move On.", 450, Choice.Garden);
                    }
                    if (button[0].clicked)
                    {
                        // Added before the roll so both outcomes keep them.
                        AddItem(Item.Type.vegetable, 10);
                        int rng = Items.Roll(0, 5);
                        // The escape sets step to 1 as well, but ChooseWindowEnd sets choice to
                        // None, so step 1 is never reached from this branch.
                        if (rng <= 2)
                        {
                            step = 1;
                            ChooseWindowEnd("You take 10 of the vegetables out of the garden. Someone comes out of nowhere with a shotgun and fires. You escape successfully with the vegetables. ", 450);
                        }
                        else
                        {
                            // Step 1 offers only the fight button, read in the step 1 block below.
                            step = 1;
                            ChooseWindow("You take 10 of the vegetables out of the garden. Someone comes out of nowhere with a shotgun and fires. He successfully cuts you off and you are forced to fight.", 
                                "Fight The Gardener", 450, Choice.Garden);
                        }
                    }
                    else if (button[1].clicked)
                    {
                        EndEvent();
                    }
                }
                else if (step == 1)
                {
                    if (button[0].clicked)
                    {
                        EndEvent();
                        FightStart("Gardener", 4, 0, Items.Roll(-10, 100), false, 3);
                    }
                }
            }
        }
        /// <summary>
        /// Unlike most events, button 0 leaves and button 1 searches. Searching starts a fight at
        /// loot tier 3 without EndEvent, so choice stays Hospital and the fighting branch awards
        /// medical supplies or calls LostPrize.
        /// </summary>
        public void Hospital()
        {
            if (choice == Choice.Hospital)
            {
                if (!fighting)
                {
                    if (location.X >= Items.car.location.X && on)
                    {
                        on = false;
                        ChooseWindow("You come across a worn out hospital. There are a lot of wild enemies inside, but you may be able to get inside and grab some supplies.",
                            "Move On Without Supplies", "Try To Get Some Medical Supplies",450, Choice.Hospital);
                    }
                    // Rolls 0 to 2 meet a large rat; other rolls meet a large ant; both pass true
                    // for willItSlash.
                    if (button[1].clicked)
                    {
                        int rng = Items.Roll(0, 5);
                        // Example: a roll of 4 starts the ant fight.
                        if (rng <= 2)
                        {
                            FightStart("Large Rat", 1, 0, Items.Roll(-10, 100), true, 3);
                        }
                        else
                        {
                            FightStart("Large Ant", 2, 0, Items.Roll(-10, 100), true, 3);
                        }
                    }
                    else if (button[0].clicked)
                    {
                        EndEvent();
                    }
                }
                else
                {
                    // Both results end in ChooseWindowEnd, which sets choice to None, so the
                    // reward or loss is applied once.
                    if (fightWin)
                    {
                        // Rolls 0 to 2 each give their own bundle; the else branch catches every
                        // other value. All four bundles include a medical book.
                        int rng = Items.Roll(0, 3);
                        if (rng == 0)
                        {
                            AddItem(Item.Type.morphine, 1);
                            AddItem(Item.Type.medBook, 1);
                            AddItem(Item.Type.tourniquet, 2);
                            ChooseWindowEnd("You win the fight and receive a morphine needle, a medical book, and 5 tourniquets.",400);
                        }
                        else if (rng == 1)
                        {
                            AddItem(Item.Type.bandages, 2);
                            AddItem(Item.Type.medBook, 1);
                            AddItem(Item.Type.tourniquet, 1);
                            ChooseWindowEnd("You win the fight and receive 10 bandages, a medical book, and 2 tourniquets.",400);
                        }
                        else if (rng == 2)
                        {
                            AddItem(Item.Type.tourniquet, 1);
                            AddItem(Item.Type.medBook, 1);
                            AddItem(Item.Type.bandages, 2);
                            ChooseWindowEnd("You win the fight and receive a tourniquet, a medical book, and 10 bandages.",400);
                        }
                        else
                        {
                            AddItem(Item.Type.morphine,1);
                            AddItem(Item.Type.medBook, 1);
                            ChooseWindowEnd("You win the fight and receive a morphine needle and a medical book.",400);
                        }

                    }
                    else
                    {
                        // enemyName is the name this handler passed to FightStart, rat or ant.
                        LostPrize(enemyName, 3);
                    }
                }
            }
        }
        /// <summary>
        /// Same shape as Hospital: button 0 leaves, button 1 starts a rat or ant fight at loot tier
        /// 3 that this handler keeps, and a win draws from a mechanical reward table.
        /// </summary>
        public void CarShop()
        {
            if (choice == Choice.CarShop)
            {
                if (!fighting)
                {
                    if (location.X >= Items.car.location.X && on)
                    {
                        on = false;
                        ChooseWindow("You come across an old car repair shop. There are a lot of wild enemies inside, but you may be able to get inside and grab some supplies.",
                            "Move On Without Supplies", "Try To Get Some Mechanical Supplies", 450, Choice.CarShop);
                    }
                    if (button[1].clicked)
                    {
                        int rng = Items.Roll(0, 5);
                        if (rng <= 2)
                        {
                            FightStart("Large Rat", 1, 0, Items.Roll(-10, 100), true, 3);
                        }
                        else
                        {
                            FightStart("Large Ant", 2, 0, Items.Roll(-10, 100), true, 3);
                        }
                    }
                    else if (button[0].clicked)
                    {
                        EndEvent();
                    }
                }
                else
                {
                    if (fightWin)
                    {
                        // Rolls 0 to 2 give tool bundles; 3 and anything above give a working
                        // truck, so the truck comes from two branches.
                        int rng = Items.Roll(0, 4);
                        if (rng == 0)
                        {
                            AddItem(Item.Type.drill,1);
                            AddItem(Item.Type.mechBook, 1);
                            AddItem(Item.Type.screwdriver, 2);
                            ChooseWindowEnd("You win the fight and receive a drill, a DIY handbook, and 5 screwdrivers.", 400);
                        }
                        else if (rng == 1)
                        {
                            AddItem(Item.Type.wrench,2);
                            AddItem(Item.Type.mechBook, 1);
                            AddItem(Item.Type.wheel, 1);
                            ChooseWindowEnd("You win the fight and receive 2 wrenches, a DIY handbook, and a wheel.", 400);
                        }
                        else if (rng == 2)
                        {
                            AddItem(Item.Type.drill, 1);
                            AddItem(Item.Type.mechBook, 1);
                            ChooseWindowEnd("You win the fight and receive a drill and a DIY book.", 400);
                        }
                        else if (rng == 3)
                        {
                            // Trucks go through AddItem like any other item, so they stack if one
                            // is already owned.
                            AddItem(Item.Type.truck, 1);
                            ChooseWindowEnd("You win the fight and receive a working truck.", 400);
                        }
                        else
                        {
                            AddItem(Item.Type.truck, 1);
                            ChooseWindowEnd("You win the fight and receive a working truck.", 400);
                        }

                    }
                    else
                    {
                        LostPrize(enemyName, 3);
                    }
                }

            }
        }
        /// <summary>
        /// Same shape as Hospital and CarShop; a win rolls 0 to 3, where 0 and 1 give combat
        /// supplies and 2 or higher gives a working truck.
        /// </summary>
        public void Police()
        {
            if (choice == Choice.Police)
            {

                if (!fighting)
                {
                    if (location.X >= Items.car.location.X && on)
                    {
                        on = false;
                        ChooseWindow("You come across a police station. There are a lot of wild enemies inside, but you may be able to get inside and grab some supplies.",
                            "Move On Without Supplies", "Try To Get Some Supplies", 450, Choice.Police);
                    }
                    if (button[1].clicked)
                    {
                        int rng = Items.Roll(0, 5);
                        if (rng <= 2)
                        {
                            FightStart("Large Rat", 1, 0, Items.Roll(-10, 100), true, 3);
                        }
                        else
                        {
                            FightStart("Large Ant", 2, 0, Items.Roll(-10, 100), true, 3);
                        }
                    }
                    else if (button[0].clicked)
                    {
                        EndEvent();
                    }
                }
                else
                {
                    if (fightWin)
                    {
                        // Example: a roll of 1 gives 2 smoke grenades and 2 senzu.
                        int rng = Items.Roll(0, 3);
                        if (rng == 0)
                        {
                            AddItem(Item.Type.bat,2);
                            AddItem(Item.Type.smoke, 2);
                            AddItem(Item.Type.senzu, 2);
                            ChooseWindowEnd("You win the fight and receive 2 rat sticks, 2 smoke grenades, and 2 senzo beans.", 400);
                        }
                        else if (rng == 1)
                        {
                            AddItem(Item.Type.smoke, 2);
                            AddItem(Item.Type.senzu, 2);
                            ChooseWindowEnd("You win the fight and receive 2 smoke grenades and 2 senzo beans.", 400);
                        }
                        else if (rng == 2)
                        {
                            AddItem(Item.Type.truck, 1);
                            ChooseWindowEnd("You win the fight and receive a working truck.", 400);
                        }
                        else
                        {
                            AddItem(Item.Type.truck, 1);
                            ChooseWindowEnd("You win the fight and receive a working truck.", 400);
                        }

                    }
                    else
                    {
                        LostPrize(enemyName, 3);
                    }
                }
            }
        }
        /// <summary>
        /// One-button event: the only choice closes the window and starts a bandit fight at loot
        /// tier 1 with choice None, so the result is not handled here.
        /// </summary>
        public void BanditAmbush()
        {
            if (choice == Choice.BanditAmbush)
            {
                if (location.X >= Items.car.location.X && on)
                {
                    on = false;
                    ChooseWindow("Out of nowhere, you get ambushed by a crew of bandits. They don't give you any options before attacking you. ", "Fight For Your Life.",450, Choice.BanditAmbush);

                }
                // EndEvent runs before FightStart so the fight begins with no window open.
                if (button[0].clicked)
                {
                    EndEvent();
                    FightStart("Bandit",5,0,Items.Roll(-10,100),false,1);
                }
            }
        }
        /// <summary>
        /// Fixing needs a combined mechanical score of at least 75: every inventory slot adds its
        /// mechanicModifier times its quantity, and Items.mechanical is added on top. The score is
        /// only compared, and no items are used up.
        /// </summary>
        public void Truck()
        {
            if (choice == Choice.Truck)
            {
                if (location.X >= Items.car.location.X && on)
                {
                    on = false;
                    ChooseWindow("You come across a truck on the side of the road. If you have enough mechanical items and skill, you should be able to fix it up and use it. ",
                        "Try To Fix Truck.", "Leave Truck Alone.", 450, Choice.Truck);
                }
                if (button[0].clicked)
                {
                    // Example: if a slot held 2 items with mechanicModifier 10, it would add 20;
                    // with Items.mechanical at 60 the total of 80 would pass.
                    int mechVal = 0;
                    foreach (var i in Items.itemSlot)
                    {
                        mechVal += i.mechanicModifier * i.quantity;
                    }
                    // The skill counts once, however many slots there are.
                    mechVal += Items.mechanical;

                    // Exactly 75 is enough; the truck goes into the inventory through AddItem.
                    if (mechVal >= 75)
                    {
                        ChooseWindowEnd("You were able to fix the truck!", 400);
                        AddItem(Item.Type.truck, 1);
                    }
                    else
                    {
                        ChooseWindowEnd("You were not able to fix the truck.", 400);
                    }

                    
                }
                else if (button[1].clicked)
                {
                    EndEvent();
                }
            }
        }

        /// <summary>
        /// Trading closes the window and raises openStore; leaving only closes the window. Both
        /// clear the buttons through EndEvent first.
        /// </summary>
        public void Store()
        {
            if (choice == Choice.Store)
            {
                if (location.X >= Items.car.location.X && on)
                {
                    on = false;
                    ChooseWindow("You come across a travelling salesman. He doesn't seem to want to buy your items, but he wants to sell you his. ",
                        "Trade With The Merchant.", "Leave Merchant Alone.", 450, Choice.Store);
                }
                if (button[0].clicked)
                {
                    // openStore is set after EndEvent, so the window is closed by the time the
                    // flag is read.
                    EndEvent();
                    openStore = true;
                }
                else if (button[1].clicked)
                {
                    EndEvent();
                }
            }
        }
        /// <summary>
        /// Button 0 detours for 3 days; button 1 rolls 0 to 10 to cross: 0 to 5 kill a random
        /// member, 6 to 8 wound one with a mood loss, and 9 or more pass safely.
        /// </summary>
        public void Mines()
        {
            if (choice == Choice.Mines)
            {
                if (location.X >= Items.car.location.X && on)
                {
                    on = false;
                    ChooseWindow("You come across a road full of land mines. You can try to go through the minefield, but it's risky. It would be safer to go around, but you will lose 3 days. ",
                        "Go Around Minefield.", "Go Through Minefield.", 450, Choice.Mines);
                }
                // Button 1 is tested first, so going through takes priority if both are somehow
                // clicked on the same frame.
                if (button[1].clicked)
                {
                    int rng = Items.Roll(0, 10);
                    // A solo party is forced to the safe result, since no other member can be
                    // chosen as the victim.
                    if (Items.partyMembers == 1)
                    {
                        rng = 10;
                    }
                    // Example: a roll of 7 fails this test and lands in the wounded branch.
                    if (rng <= 5)
                    {
                        Character c = RandomPartyMember();
                        ChooseWindowEnd("You were going through the minefield and one exploded and injured everyone. " + c.name + " was mortally wounded and you did not have enough medical skills and equipment to save " + c.himHer + ".", 400); 
                        c.Death();
                    }
                    else if (rng <= 8)
                    {
                        // The member lives; only their mood drops.
                        Character c = RandomPartyMember();
                        ChooseWindowEnd("You were going through the minefield and one exploded and injured everyone. " + c.name + " was mortally wounded, but you had enough medical skills and equipment to save " + c.himHer + ".", 400);
                        c.ChangeMood(false, 0, 50, 50);
                    }
                    else
                    {
                        ChooseWindowEnd("You walked through the minefield safely. You have some balls, that's for sure.",400);
                    }
                }
                else if (button[0].clicked)
                {
                    // The detour cost is passed on through looseDays, as in BanditCamp.
                    ChooseWindowEnd("You take the safer route and lose 3 days going across the minefield.", 400);
                    looseDays = 3;
                }
            }
        }

        /// <summary>
        /// Healing needs a combined medical score of at least 75: each slot adds its medicModifier
        /// times its quantity, plus Items.medical. Success gives a sabre; failure only shows text.
        /// No supplies are used up either way.
        /// </summary>
        public void Heal()
        {
            if (choice == Choice.Heal)
            {
                if (location.X >= Items.car.location.X && on)
                {
                    on = false;
                    ChooseWindow("You come across someone barely alive on the side of the road. If you have enough medical skills and supplies you can heal him.",
                        "Heal Wounded Person.", "Leave Him On The Side Of The Road.", 450, Choice.Heal);
                }
                if (button[0].clicked)
                {
                    // Named like the Truck score but summed from medicModifier, so only medical
                    // values count here.
                    int mechVal = 0;
                    foreach (var i in Items.itemSlot)
                    {
                        mechVal += i.medicModifier * i.quantity;
                    }
                    mechVal += Items.medical;

                    if (mechVal >= 75)
                    {
                        ChooseWindowEnd("You were able to heal him! He was so grateful that he gave you the most valuable item he owned. You receive a sabre of light.", 400);
                        AddItem(Item.Type.sabre, 1);
                    }
                    else
                    {
                        ChooseWindowEnd("You were not able to save him and he died during the procedure.", 400);
                    }


                }
                else if (button[1].clicked)
                {
                    EndEvent();
                }
            }
        }
        /// <summary>
        /// Each frame, first reads answer clicks, then, on arrival, picks an unasked question and
        /// shows it with four answer buttons. A right answer pays 150 keys; a wrong one pays
        /// nothing, and both end the event.
        /// </summary>
        public void Quiz()
        {
            if (choice == Choice.Quiz)
            {
                // Any of the four buttons counts as an answer; its index is compared with
                // rightAnswer.
                for (int i = 0; i < button.Length; i++)
                {
                    if (button[i].clicked)
                    {
                        // Cleared at once so the same click cannot be scored twice;
                        // ChooseWindowEnd then clears all the buttons as well.
                        button[i].clicked = false;
                        if (i == rightAnswer)
                        {
                            ChooseWindowEnd("The guy tells you that that is the correct answer and gives you 150 keys. What a strange man.", 400);
                            Items.keys += 150;
                        }
                        else
                        {
                            ChooseWindowEnd("The guy tells you that that is the wrong answer and walks away. What a strange man.", 400);
                        }
                    }
                }
                // Locals only, used to pass the answer labels into the four-button ChooseWindow.
                string answerOne = "";
                string answerTwo = "";
                string answerThree = "";
                string answerFour = "";
                // Setup runs on the frame this object reaches the car while on is still set.
                if (location.X >= Items.car.location.X && on)
                {
                    // Remembered questions are forgotten once more than ten have been recorded, that
                    // is all eleven. After that, any question can come up again.
                    if (askedQuestions.Count > 10)
                    {
                        askedQuestions.Clear();
                    }

                    // A question already asked is rolled again, so a question window always opens.
                    int rng = Items.Roll(0, 11);
                    while (askedQuestions.Contains(rng))
                    {
                        rng = Items.Roll(0, 11);
                    }
                    // on is cleared before a question is picked, so this setup runs once per event.
                    on = false;
                    // Each branch sets rightAnswer to the index of the correct button and records
                    // the question in askedQuestions.
                    bool wasAsked = false;
                    if (rng == 0)
                    {
                        wasAsked = false;
                        foreach (int i in askedQuestions)
                        {
                            int b = i;
                            if (rng == b)
                            {
                                wasAsked = true;
                            }
                        }
                        if (!wasAsked)
                        {
                            // rightAnswer counts from 0, so 0 here means the first button,
                            // answerOne.
                            rightAnswer = 0;
                            answerOne = "E.T.";
                            answerTwo = "Frogs and Flies";
                            answerThree = "Strawberry Shortcake";
                            answerFour = "Tower Inferno";
                            ChooseWindow("You come across raggedy man who asks you, what video game was so bad that roughly 3 million copies of it were thrown into a landfill?",
                                answerOne, answerTwo, answerThree, answerFour, 350, Choice.Quiz);
                            askedQuestions.Add(rng);
                        }
                        else
                        {
                            rng++;
                        }
                    }
                    else if (rng == 1)
                    {
                        wasAsked = false;
                        foreach (int i in askedQuestions)
                        {
                            int b = i;
                            if (rng == b)
                            {
                                wasAsked = true;
                            }
                        }
                        if (!wasAsked)
                        {
                            rightAnswer = 2;
                            answerOne = "U, D, U, D, L, R, L, R, A, B, Start";
                            answerTwo = "U, U, D, D, L, L, R, R, B, A, Start";
                            answerThree = "U, U, D, D, L, R, L, R, B, A, Start";
                            answerFour = "U, U, D, D, L, R, L, R, B, A, B, A, Sel, Start";
                            ChooseWindow("You come across raggedy man who asks you, what popular cheat code was used in many games, most famously, Contra? \n    (U = up, D = Down, L = Left, R = Right)",
                               answerOne, answerTwo, answerThree, answerFour, 350, Choice.Quiz);
                            askedQuestions.Add(rng);
                        }
                        else
                        {
                            rng++;
                        }
                    }
                    else if (rng == 2)
                    {
                        wasAsked = false;
                        foreach (int i in askedQuestions)
                        {
                            int b = i;
                            if (rng == b)
                            {
                                wasAsked = true;
                            }
                        }
                        if (!wasAsked)
                        {
                            rightAnswer = 1;
                            answerOne = "Tenda";
                            answerTwo = "Mr. Saturn";
                            answerThree = "Runaway Five";
                            answerFour = "Moogles";
                            ChooseWindow("You come across raggedy man who asks you, in the game Earthbound what race of creatures spoke in a large silly font and said Boing! and Ding Ding! a lot?",
                                answerOne, answerTwo, answerThree, answerFour, 350, Choice.Quiz);
                            askedQuestions.Add(rng);
                        }
                        else
                        {
                            rng++;
                        }
                    }
                    else if (rng == 3)
                    {
                        wasAsked = false;
                        foreach (int i in askedQuestions)
                        {
                            int b = i;
                            if (rng == b)
                            {
                                wasAsked = true;
                            }
                        }
                        if (!wasAsked)
                        {
                            rightAnswer = 2;
                            answerOne = "Magic Pengel";
                            answerTwo = "Probotectors";
                            answerThree = "Zero Wing";
                            answerFour = "Mega Force";
                            ChooseWindow("You come across raggedy man who asks you a question. 'All your base are belong to us' became a huge a internet-based phenomenon. What game did this badly translated phrase come from?",
                                answerOne, answerTwo, answerThree, answerFour, 350, Choice.Quiz);
                            askedQuestions.Add(rng);
                        }
                        else
                        {
                            rng++;
                        }
                    }
                    else if (rng == 4)
                    {
                        wasAsked = false;
                        foreach (int i in askedQuestions)
                        {
                            int b = i;
                            if (rng == b)
                            {
                                wasAsked = true;
                            }
                        }
                        if (!wasAsked)
                        {
                            rightAnswer = 2;
                            answerOne = "Plumber";
                            answerTwo = "Hammer Man";
                            answerThree = "Jumpman";
                            answerFour = "Harry";
                            ChooseWindow("You come across raggedy man who asks you, in the original Donkey Kong arcade game, what was Mario's name?",
                                answerOne, answerTwo, answerThree, answerFour, 350, Choice.Quiz);
                            askedQuestions.Add(rng);
                        }
                        else
                        {
                            rng++;
                        }
                    }
                    else if (rng == 5)
                    {
                        wasAsked = false;
                        foreach (int i in askedQuestions)
                        {
                            int b = i;
                            if (rng == b)
                            {
                                wasAsked = true;
                            }
                        }
                        if (!wasAsked)
                        {
                            rightAnswer = 3;
                            answerOne = "A Potato ";
                            answerTwo = "A New Portal Gun";
                            answerThree = "A Cake";
                            answerFour = "A Companion Cube";
                            ChooseWindow("You come across raggedy man who asks you, in the game Portal 2, GlaDOS gives you a special present in the end. What was it?",
                                answerOne, answerTwo, answerThree, answerFour, 350, Choice.Quiz);
                            askedQuestions.Add(rng);
                        }
                        else
                        {
                            rng++;
                        }
                    }
                    else if (rng == 6)
                    {
                        wasAsked = false;
                        foreach (int i in askedQuestions)
                        {
                            int b = i;
                            if (rng == b)
                            {
                                wasAsked = true;
                            }
                        }
                        if (!wasAsked)
                        {
                            rightAnswer = 3;
                            answerOne = "Coalition Of Gears";
                            answerTwo = "Council Of Government";
                            answerThree = "Caught Off Guard";
                            answerFour = "Coalition Of Ordered Governments";
                            ChooseWindow("You come across raggedy man who asks you, in the Gears of War series, what does COG stand for?",
                                answerOne, answerTwo, answerThree, answerFour, 350, Choice.Quiz);
                            askedQuestions.Add(rng);
                        }
                        else
                        {
                            rng++;
                        }
                    }
                    else if (rng == 7)
                    {
                        wasAsked = false;
                        foreach (int i in askedQuestions)
                        {
                            int b = i;
                            if (rng == b)
                            {
                                wasAsked = true;
                            }
                        }
                        if (!wasAsked)
                        {
                            rightAnswer = 1;
                            answerOne = "Paarthurnax";
                            answerTwo = "Odahviing";
                            answerThree = "Nahagliiv ";
                            answerFour = "Viinturuth";
                            ChooseWindow("You come across raggedy man who asks you, in the game Skyrim, what is the name of the dragon that is captured by the player in Dragonsreach, in the town of Whiterun?",
                                answerOne, answerTwo, answerThree, answerFour, 350, Choice.Quiz);
                            askedQuestions.Add(rng);
                        }
                        else
                        {
                            rng++;
                        }
                    }
                    else if (rng == 8)
                    {
                        wasAsked = false;
                        foreach (int i in askedQuestions)
                        {
                            int b = i;
                            if (rng == b)
                            {
                                wasAsked = true;
                            }
                        }
                        if (!wasAsked)
                        {
                            rightAnswer = 2;
                            answerOne = "James McCoy";
                            answerTwo = "Jeb";
                            answerThree = "Notch";
                            answerFour = "Mojang";
                            ChooseWindow("You come across raggedy man who asks you, who is the creator of the amazing game known as Minecraft?",
                                answerOne, answerTwo, answerThree, answerFour, 350, Choice.Quiz);
                            askedQuestions.Add(rng);
                        }
                        else
                        {
                            rng++;
                        }
                    }
                    else if (rng == 9)
                    {
                        wasAsked = false;
                        foreach (int i in askedQuestions)
                        {
                            int b = i;
                            if (rng == b)
                            {
                                wasAsked = true;
                            }
                        }
                        if (!wasAsked)
                        {
                            rightAnswer = 1;
                            answerOne = "Aquarium";
                            answerTwo = "Requiem ";
                            answerThree = "Earth";
                            answerFour = "Reach";
                            ChooseWindow("You come across raggedy man who asks you, in the game Halo 4, is the name of the planet they get sucked into? ",
                                answerOne, answerTwo, answerThree, answerFour, 350, Choice.Quiz);
                            askedQuestions.Add(rng);
                        }
                        else
                        {
                            rng++;
                        }
                    }
                    else
                    {
                        // Catches roll 10 and any other value not covered above.
                        wasAsked = false;
                        foreach (int i in askedQuestions)
                        {
                            int b = i;
                            if (rng == b)
                            {
                                wasAsked = true;
                            }
                        }
                        if (!wasAsked)
                        {
                            rightAnswer = 1;
                            answerOne = "The Catalyst";
                            answerTwo = "The Crucible";
                            answerThree = "The Citadel";
                            answerFour = "The Genophage";
                            ChooseWindow("You come across raggedy man who asks you, in the game Mass Effect 3, what is the name of the weapon that Shepard is forced to complete for any chance of survival?",
                                answerOne, answerTwo, answerThree, answerFour, 350, Choice.Quiz);
                            askedQuestions.Add(rng);
                        }
                        else
                        {
                            rng++;
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Opens on on alone, without the car-position test, so the window appears on the first
        /// frame after StartEvent. The single button closes it and starts a bandit fight at loot
        /// tier 1, passing damage 5 and Items.Roll(75, 150) for HP instead of the usual Roll(-10,
        /// 100).
        /// </summary>
        public void BarBandits()
        {
            if (choice == Choice.BarBandits)
            {
                // Clearing on stops the window from reopening on every frame.
                if (on)
                {
                    on = false;
                    ChooseWindow("You enter the bar and find everyone inside dead. Out of nowhere you get attacked by some bandits. ", "Fight For Your Life.", 450, Choice.BarBandits);

                }
                if (button[0].clicked)
                {
                    EndEvent();
                    // EndEvent runs first, so the fight starts with choice None and no window.
                    FightStart("Bandit", 5, 5, Items.Roll(75, 150), false, 1);
                }
            }
        }
        /// <summary>
        /// Opens without the position test, like BarBandits. Its button raises getAwayStart but
        /// does not clear the click, so NoneUpdate, later in the same frame, sees the click and
        /// closes the window with EndEvent.
        /// </summary>
        public void End()
        {
            if (choice == Choice.End)
            {
                // Clearing on makes the opening run once.
                if (on)
                {
                    on = false;
                    ChooseWindow("You are almost at Cape Canaveral. Ahead of you there is a huge group of bandits. It is impossible for you to take them on. You start to look around for other options. During your search, you come across an old military Humvee. You decide to drive right through the bandits with your brand new fire power.",
                        "All Aboard!", 500, Choice.End);

                }
                // The click is left set on purpose of the frame order: NoneUpdate reads it after
                // this handler returns.
                if (button[0].clicked)
                {
                    getAwayStart = true;

                }
            }
        }

        /// <summary>
        /// Underground version of the Damsel pattern: leaving ends the event, while investigating
        /// starts a rat fight at loot tier 1 without EndEvent, so choice stays Scream and the
        /// fighting branch applies the result.
        /// </summary>
        public void Scream()
        {
            if (choice == Choice.Scream)
            {
                if (location.X >= Items.car.location.X && on)
                {
                    on = false;
                    ChooseWindow("During your travels in the quiet but eerie underground shelter, you hear a loud scream from a man inside one of the old worn down rooms.",
                        "Move Away From The Scream.", "Investigate The Scream.", 450, Choice.Scream);
                }
                if (!fighting)
                {
                    if (button[0].clicked)
                    {
                        EndEvent();
                    }
                    else if (button[1].clicked)
                    {
                        FightStart("Large Rat",1,0,Items.Roll(-10,100),false,1);
                    }
                }
                else
                {
                    // Both branches end in ChooseWindowEnd, so the result is applied once.
                    if (fightWin)
                    {

                        // Fight loot goes into item, and the extra 25 water is set in qitem after
                        // SetPrizes has cleared it.
                        SetPrizes(prize);
                        qitem[0].quantity = 25;
                        qitem[0].TypeUpdate(Item.Type.water);
                        ChooseWindowEnd(WonPrizeText("the large rat") + " By the time you slayed the rat, the man had already died. You search the room and find " + qitem[0].quantity + " " + qitem[0].plural + ".", 500);

                        AddPrizes();
                    }
                    else
                    {
                        LostPrize("Large Rat", 1);
                    }
                }
            }
        }
        /// <summary>
        /// Like Garden: taking the bag adds a deck of cards, 5 bullets and 2 junk before the roll,
        /// so they are kept either way. Rolls 0 to 2 escape; other rolls lead to a survivor fight
        /// at loot tier 3.
        /// </summary>
        public void FoundItems()
        {
            if (choice == Choice.FoundItems)
            {
                if (step == 0)
                {

                    if (location.X >= Items.car.location.X && on)
                    {
                        on = false;
                        ChooseWindow("You come across a backpack full of items on the side of the path. It obviously belongs to someone, will you take it? ",
                            "Take Items.", "Move On.", 450, Choice.FoundItems);
                    }
                    // Added before the roll so both outcomes keep the items.
                    if (button[0].clicked)
                    {
                        AddItem(Item.Type.cards, 1);
                        AddItem(Item.Type.bullet, 5);
                        AddItem(Item.Type.junk, 2);
                        // Example: a roll of 3 opens the one-button fight window and sets step 1.
                        int rng = Items.Roll(0, 5);
                        if (rng <= 2)
                        {
                            step = 1;
                            ChooseWindowEnd("While you are taking the items from the bag, someone comes around the corner and sees you taking his stuff. He moves in to attack, but you flee successfully. You receive a deck of cards, 5 hunting bullets, and 2 piles of junk.", 450);
                        }
                        else
                        {
                            step = 1;
                            ChooseWindow("While you are taking a deck of cards, 5 hunting bullets, and 2 piles of junk from the bag, someone comes around the corner and sees you taking his stuff. He moves in to attack and cuts you off.",
                                "Fight For Survival", 450, Choice.FoundItems);
                        }
                    }
                    else if (button[1].clicked)
                    {
                        EndEvent();
                    }
                }
                else if (step == 1)
                {
                    if (button[0].clicked)
                    {
                        EndEvent();
                        FightStart("Survivor", 4, 0, Items.Roll(-10, 100), false, 3);
                    }
                }
            }
        }

        /// <summary>
        /// Same rules as Mines: button 0 detours for 3 days; button 1 rolls 0 to 10, where 0 to 5
        /// kill a random member, 6 to 8 cost a member some mood, and 9 or more pass safely. A solo
        /// party is forced to 10 and always passes.
        /// </summary>
        public void Radiation()
        {
            if (choice == Choice.Radiation)
            {
                if (location.X >= Items.car.location.X && on)
                {
                    on = false;
                    ChooseWindow("You come across a vent oozing out radioactive materials. You can try to go through the radiation field, but it's risky. It would be safer to go around, but you will lose 3 days. ",
                        "Go Around Radiation Field.", "Go Through Radiation Field.", 450, Choice.Radiation);
                }
                if (button[1].clicked)
                {
                    // Forced to 10 below when alone, so the lone member is never the victim.
                    int rng = Items.Roll(0, 10);
                    if (Items.partyMembers == 1)
                    {
                        rng = 10;
                    }
                    if (rng <= 5)
                    {
                        Character c = RandomPartyMember();
                        ChooseWindowEnd("You were going through the radiation field and everyone started to get sick. " + c.name + " got really sick and starting puking up blood. You did not have enough medical skills and equipment to save " + c.hisHer + " life.", 400);
                        c.Death();
                    }
                    else if (rng <= 8)
                    {
                        Character c = RandomPartyMember();
                        ChooseWindowEnd("You were going through the radiation field and and everyone started to get sick. " + c.name + " got really sick and started puking up blood. You had enough medical skills and equipment to save " + c.hisHer + " life.", 400);
                        c.ChangeMood(false, 0, 50, 50);
                    }
                    else
                    {
                        ChooseWindowEnd("You walked through the radiation field safely. You have some balls, thats for sure.", 400);
                    }
                }
                else if (button[0].clicked)
                {
                    ChooseWindowEnd("You take the safer route and lose 3 days going across the radiation field.", 400);
                    looseDays = 3;
                }
            }
        }
        /// <summary>
        /// Releasing the man always pays 150 keys; leaving ends the event.
        /// </summary>
        public void Jail()
        {
            if (choice == Choice.Jail)
            {
                if (location.X >= Items.car.location.X && on)
                {
                    on = false;
                    ChooseWindow("While you are on the underground pathways you see a man locked in one of the old rooms. He asks for you to release him.",
                        "Release Him", "Leave Him.", 450, Choice.Jail);
                }
                if (button[0].clicked)
                {
                    ChooseWindowEnd("You release the man. He thanks you and gives you 150 keys.", 500);
                    Items.keys += 150;
                }
                else if (button[1].clicked)
                {
                    EndEvent();
                }
            }
        }
        /// <summary>
        /// Either path leads to the same roll, so the button chosen does not change the odds: rolls
        /// 0 to 5 are fine, and anything higher costs 2 days through looseDays.
        /// </summary>
        public void Split()
        {
            if (choice == Choice.Split)
            {
                if (location.X >= Items.car.location.X && on)
                {
                    on = false;
                    ChooseWindow("While you are on the underground pathway, you come to a fork in the road. No one knows which way is the correct way. You can choose the right or left path. ",
                        "Go Down The Right Path", "Go Down The Left Path.", 450, Choice.Split);
                }
                // Example: a roll of 6 fails rng <= 5 and sets looseDays to 2.
                if (button[0].clicked || button[1].clicked)
                {
                    int rng = Items.Roll(0, 10);
                    if (rng <= 5)
                    {
                        ChooseWindowEnd("You chose the correct path and everything goes smoothly.", 500);
                    }
                    else
                    {
                        ChooseWindowEnd("You chose the wrong path and you lose 2 days getting back on the right track.", 500);
                        looseDays = 2;
                    }
                }
            }
        }
       

        /// <summary>
        /// Opens a conversation window with one End Conversation button at (640, 575), outside the
        /// event system. It resets the same state as StartEvent, leaves choice at None so
        /// NoneUpdate closes the window on click, and does not stop the trail.
        /// </summary>
        public void Talk(string speak)
        {
            eventBox.alive = true;
            ResetButtons();
            button[0].alive = true;
            button[0].text = "End Conversation";
            button[0].location.X = 640;
            button[0].location.Y = 575;
            // With choice None no handler claims the button, so NoneUpdate ends the conversation
            // on click.
            choice = Choice.None;
            text = speak;
            fighting = false;
            step = 0;
            location = new Vector2(0, 260);
            on = true;
            choosing = true;
        }
        /// <summary>
        /// Information-only event with one Continue button, which ends it.
        /// </summary>
        public void ElevatorInfo()
        {
            if (choice == Choice.Elevator)
            {
                // Set every frame while this choice is active, before the position test.
                elevatorShown = true;
                // Opening and the click are tested with else-if, so a click is not read on the
                // frame the window opens.
                if (location.X >= Items.car.location.X && on)
                {
                    on = false;
                    ChooseWindow("The road ahead was one of the most nuked locations during the end of days. If you were to travel through it, you would die of radiation posioning. The only choice is to travel underground in the old, run down shelters of the elitists.",
                        "Continue On The Apocalyptic Path", 450, Choice.Elevator);
                }
                else if (button[0].clicked)
                {
                    // EndEvent clears the click, so NoneUpdate does not also act on it.
                    EndEvent();
                }
            }
        }

        /// <summary>
        /// Word-wraps text for the window: words are added to the current line until adding the
        /// next would make the line wider than textRectangle.Width; the line is then ended with a
        /// newline and the word starts the next line. Returns an empty string when the font has not
        /// been loaded.
        /// </summary>
        public string ParseText(string write)
        {

            // Before LoadContent the font is null, so nothing can be measured and nothing is
            // drawn.
            if (font != null)
            {
                string newline = string.Empty;
                string calclen = string.Empty;
                // Splits on spaces only, so a newline already inside the text stays part of a
                // word.
                string[] words = write.Split(' ');

                foreach (string word in words)
                {
                    // Measures the line plus the next word without its trailing space. Example: if
                    // a line measures 720 pixels and the next word would bring it to 760, the line
                    // is flushed and the word starts a new one.
                    if (font.MeasureString(calclen + word).Length() > textRectangle.Width)
                    {
                        newline = newline + calclen + '\n';
                        calclen = string.Empty;
                    }
                    calclen = calclen + word + ' ';
                }

                // The last line is never flushed in the loop, so it is appended here along with
                // its trailing space.
                return newline + calclen;
            }
            else return "";
        }

        /// <summary>
        /// Scans the inventory slots in order and stops at the first slot that either already holds
        /// this type, adding to its quantity, or is empty, starting a new stack there. When every
        /// slot holds some other type, nothing is added.
        /// </summary>
        public void AddItem(Item.Type add, int quantity)
        {
            // If an empty slot comes before the matching stack, the empty slot wins and a second
            // stack of the same type is created.
            for (int i = 0; i < Items.itemSlot.Length; i++)
            {
                if (Items.itemSlot[i].type == add)
                {
                    Items.itemSlot[i].quantity += quantity;
                    // Setting i to the array length ends the loop after the first hit.
                    i = Items.itemSlot.Length;
                    // you already have some of this item
                }
                else if (Items.itemSlot[i].type == Item.Type.none)
                {
                    Items.itemSlot[i].TypeUpdate(add);
                    Items.itemSlot[i].quantity = quantity;
                    i = Items.itemSlot.Length;
                    // this is a new item type for you
                }
            }
        }

        /// <summary>
        /// Same search as AddItem, but also sets the slot's display text to name; a stack that
        /// already exists is renamed as well as topped up.
        /// </summary>
        public void AddItem(Item.Type add, int quantity, string name)
        {
            for (int i = 0; i < Items.itemSlot.Length; i++)
            {
                if (Items.itemSlot[i].type == add)
                {
                    Items.itemSlot[i].quantity += quantity;
                    // The renamed stack keeps the name given here until something else changes it.
                    Items.itemSlot[i].text = name;
                    i = Items.itemSlot.Length;
                    // already have some so just add
                }
                else if (Items.itemSlot[i].type == Item.Type.none)
                {
                    Items.itemSlot[i].TypeUpdate(add);
                    Items.itemSlot[i].text = name;
                    Items.itemSlot[i].quantity = quantity;
                    i = Items.itemSlot.Length;
                    // change name and add
                }
            }
        }

        /// <summary>
        /// Only ever uses an empty slot, so the items form a stack of their own even when the type
        /// is already owned. When no slot is empty, nothing is added.
        /// </summary>
        public void AddSeperateItem(Item.Type add, int quantity)
        {
            for (int i = 0; i < Items.itemSlot.Length; i++)
            {
                if (Items.itemSlot[i].type == Item.Type.none)
                {
                    Items.itemSlot[i].TypeUpdate(add);
                    Items.itemSlot[i].quantity = quantity;
                    i = Items.itemSlot.Length;
                }
            }
        }

        /// <summary>
        /// Only the types are reset; quantities are left as they were. WonPrizeText and AddPrizes
        /// decide a slot is empty by type alone, so stale quantities are ignored.
        /// </summary>
        public void ResetItems()
        {
            foreach (var i in item)
            {
                i.TypeUpdate(Item.Type.none);
            }
            foreach (var i in qitem)
            {
                i.TypeUpdate(Item.Type.none);
            }
        }

        /// <summary>
        /// Returns a random living member from slots 0 to 4 of Items.character, or character[4]
        /// when slots 0 to 3 are all dead.
        /// </summary>
        public Character RandomPartyMember()
        {
            // This early return ensures the retry below can always end, since at least one of
            // slots 0 to 3 is alive.
            if (!Items.character[0].living && !Items.character[1].living
                && !Items.character[2].living && !Items.character[3].living)
            {
                return Items.character[4];
            }
            // Example: a roll of 2 returns character[2] if it is living; otherwise the method
            // calls itself to roll again.
            int rng = Items.Roll(0, 4);
            if (Items.character[rng].living)
            {
                return Items.character[rng];
            }
            else
            {
                // Each retry is a new call, so the number of nested calls depends on how many
                // rolls miss a living member.
                return RandomPartyMember();
            }

        }

        /// <summary>
        /// Picks a surface event: rolls 1 to maxEvents and walks a chain of tests from that number.
        /// A used number adds 1 to rng, so the next test tries the following event; a free one
        /// starts its event and is recorded in used, and the later tests no longer match. Quiz,
        /// number 18, is reached only through this chain.
        /// </summary>
        public void StartRandomEvent()
        {
            // Example: a roll of 16 with 16 and 17 used falls through to 18 and starts the Quiz if
            // it is unused.
            int rng = Items.Roll(1, maxEvents);
            if (rng == 1)
            {
                if (!CheckIfUsed(1))
                {
                    StartEvent(Choice.BanditAmbush);
                    used.Add(rng);

                }
                else
                {
                    // Adding 1 here is what lets the following test try the next event in the
                    // list.
                    rng++;
                }

            }
            if (rng == 2)
            {
                if (!CheckIfUsed(2))
                {
                    StartEvent(Choice.BanditCamp);
                    used.Add(rng);
                }
                else
                {
                    rng++;
                }
            }
            if (rng == 3)
            {
                if (!CheckIfUsed(3))
                {
                    StartEvent(Choice.Body);
                    used.Add(rng);
                }
                else
                {
                    rng++;
                }
            }
            if (rng == 4)
            {
                if (!CheckIfUsed(4))
                {
                    StartEvent(Choice.CarShop);
                    used.Add(rng);
                }
                else
                {
                    rng++;
                }
            }
            if (rng == 5)
            {
                if (!CheckIfUsed(5))
                {
                    StartEvent(Choice.Damzel);
                    used.Add(rng);
                }
                else
                {
                    rng++;
                }
            }
            if (rng == 6)
            {
                if (!CheckIfUsed(6))
                {
                    StartEvent(Choice.Garden);
                    used.Add(rng);
                }
                else
                {
                    rng++;
                }
            }
            if (rng == 7)
            {
                if (!CheckIfUsed(7))
                {
                    StartEvent(Choice.Guitar);
                    used.Add(rng);
                }
                else
                {
                    rng++;
                }
            }
            if (rng == 8)
            {
                if (!CheckIfUsed(8))
                {
                    StartEvent(Choice.Heal);
                    used.Add(rng);
                }
                else
                {
                    rng++;
                }
            }
            if (rng == 9)
            {
                if (!CheckIfUsed(9))
                {
                    StartEvent(Choice.HitchHiker);
                    used.Add(rng);
                }
                else
                {
                    rng++;
                }
            }
            if (rng == 10)
            {
                if (!CheckIfUsed(10))
                {
                    StartEvent(Choice.Hospital);
                    used.Add(rng);
                }
                else
                {
                    rng++;
                }
            }
            if (rng == 11)
            {
                if (!CheckIfUsed(11))
                {
                    StartEvent(Choice.Inviting);
                    used.Add(rng);
                }
                else
                {
                    rng++;
                }
            }
            if (rng == 12)
            {
                if (!CheckIfUsed(12))
                {
                    StartEvent(Choice.Lake);
                    used.Add(rng);
                }
                else
                {
                    rng++;
                }
            }
            if (rng == 13)
            {
                if (!CheckIfUsed(13))
                {
                    StartEvent(Choice.Market);
                    used.Add(rng);
                }
                else
                {
                    rng++;
                }
            }
            if (rng == 14)
            {
                if (!CheckIfUsed(14))
                {
                    StartEvent(Choice.Mines);
                    used.Add(rng);
                }
                else
                {
                    rng++;
                }
            }
            if (rng == 15)
            {
                if (!CheckIfUsed(15))
                {
                    StartEvent(Choice.Police);
                    used.Add(rng);
                }
                else
                {
                    rng++;
                }
            }
            if (rng == 16)
            {
                if (!CheckIfUsed(16))
                {
                    StartEvent(Choice.Store);
                    used.Add(rng);
                }
                else
                {
                    rng++;
                }
            }
            if (rng == 17)
            {
                if (!CheckIfUsed(17))
                {
                    StartEvent(Choice.Truck);
                    used.Add(rng);
                }
                else
                {
                    rng++;
                }
            }
            // The end of the chain: when even Quiz is used, the method starts over with a fresh
            // roll.
            if (rng == 18)
            {
                if (!CheckIfUsed(18))
                {
                    StartEvent(Choice.Quiz);
                    used.Add(rng);
                }
                else
                {
                    // The recursive call rolls again; CheckIfUsed clears used once it holds every
                    // event, so the retries end.
                    rng = 0;
                    StartRandomEvent();
                }
            }
        }
        /// <summary>
        /// Returns whether number is in used. It first clears the list once it holds more than
        /// maxEvents numbers, which with 17 means all 18 surface events, so the cycle starts again.
        /// </summary>
        public bool CheckIfUsed(int number)
        {
            // Numbers are only added when unused, so the list holds no duplicates and its count
            // equals the number of events used.
            if (used.Count > maxEvents)
            {
                used.Clear();
            }
            foreach (int i in used)
            {
                if (i == number)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Underground version of StartRandomEvent over seven events with the same increment chain,
        /// using UGused. Store and BanditAmbush also appear in the surface list, but are tracked
        /// separately here. When the chain passes 7, the method returns without starting an event.
        /// </summary>
        public void UGStartRandomEvent()
        {
            // Example: a roll of 6 with 6 used moves to 7 and starts BanditAmbush if it is unused.
            int rng = Items.Roll(1, 7);
            if (rng == 1)
            {
                if (!UGCheckIfUsed(1))
                {
                    StartEvent(Choice.Scream);
                    UGused.Add(rng);

                }
                else
                {
                    rng++;
                }

            }
            if (rng == 2)
            {
                if (!UGCheckIfUsed(2))
                {
                    StartEvent(Choice.Split);
                    UGused.Add(rng);
                }
                else
                {
                    rng++;
                }
            }
            if (rng == 3)
            {
                if (!UGCheckIfUsed(3))
                {
                    StartEvent(Choice.Store);
                    UGused.Add(rng);
                }
                else
                {
                    rng++;
                }
            }
            if (rng == 4)
            {
                if (!UGCheckIfUsed(4))
                {
                    StartEvent(Choice.Radiation);
                    UGused.Add(rng);
                }
                else
                {
                    rng++;
                }
            }
            if (rng == 5)
            {
                if (!UGCheckIfUsed(5))
                {
                    StartEvent(Choice.Jail);
                    UGused.Add(rng);
                }
                else
                {
                    rng++;
                }
            }
            if (rng == 6)
            {
                if (!UGCheckIfUsed(6))
                {
                    StartEvent(Choice.FoundItems);
                    UGused.Add(rng);
                }
                else
                {
                    rng++;
                }
            }
            // Last link of the chain; if 7 is used, rng only becomes 8 and no event starts.
            if (rng == 7)
            {
                if (!UGCheckIfUsed(7))
                {
                    StartEvent(Choice.BanditAmbush);
                    UGused.Add(rng);
                }
                else
                {
                    rng++;
                }
            }
        }

        /// <summary>
        /// Returns whether number is in UGused; unlike CheckIfUsed, it never clears the list.
        /// </summary>
        public bool UGCheckIfUsed(int number)
        {
            foreach (int i in UGused)
            {
                if (i == number)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
