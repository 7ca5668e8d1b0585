/*
 * Runs a character-select screen with five name buttons, eight profession buttons and a start
 * button, drawn over a full-screen background. Each frame, Update advances the shared Items state,
 * refreshes the profession description and starting inventory when the selection changes, then
 * handles clicks. On start it copies the chosen profession into Items. Clicking a name button
 * fills the public prompt fields through KeyboardInput. A separate path, KeyboardStart followed by
 * repeated KeyboardEntered calls, reads raw keys into a buffer and writes the finished name into
 * Items. Initialize must run before LoadContent and Start, because both use the buttons and items
 * it creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TrailOfFearsPC
{
    class CharacterSelect
    {
        //keyboard stuff
        public bool KeyboardInputRequested;
        public int changeName;
        public string title;
        public string description;
        public string defaultText;

        Texture2D BG;
        Rectangle BGsource;
        bool keyboardPrompt;
        /// <summary>
        /// Keys held on the previous KeyboardEntered call. Comparing against it turns held keys
        /// into single key-down events.
        /// </summary>
        Keys[] lastPressedKeys = new Keys[0];
        /// <summary>
        /// Name typed so far while the prompt is open; capped at 8 letters by OnKeyDown.
        /// </summary>
        string input;
        Vector2 inputPosition;
        /// <summary>
        /// Index of the name being edited, shared by textBox, Items.character and Items.nameButton.
        /// </summary>
        int nameChange;
        /// <summary>
        /// Index into jobBox of the highlighted profession. JobTextUpdate's cases are matched to
        /// this same order.
        /// </summary>
        int selected;
        /// <summary>
        /// Starts at 10, outside the 0–7 job range, so the first JobTextUpdate always sees a change
        /// and fills in the text and inventory.
        /// </summary>
        int oldSelected = 10;
        Rectangle textRectangle;
        string text;

        /// <summary>
        /// Starting supplies for the selected profession, set by JobTextUpdate and only displayed
        /// here.
        /// </summary>
        public int food;
        public int water;
        public int keys;
        public int roach;

        public Item item1;
        public Item item2;

        Button startButton;
        public bool start;

        SpriteFont font;

        public Button[] textBox = new Button[5];
        Button[] jobBox = new Button[8];

        public CharacterSelect()
        {

        }

        public void Initialize()
        {
            startButton = new Button(new Vector2(1075f, 625f), "CharacterSelect/textBox", 0.5f);
            startButton.color = Color.OrangeRed;
            startButton.text = "START";
            startButton.textScale = 1.25f;

            // Name boxes 0–3 stack upward from Y 620 in steps of 80. Box 4, the player's own name,
            // sits apart at Y 195.
            for(int i = 0; i < textBox.Length; i++)
            {
                textBox[i] = new Button(new Vector2(265f,0), "CharacterSelect/textBox", 0.5f);
            }
            textBox[0].location.Y = 620;
            textBox[1].location.Y = 540;
            textBox[2].location.Y = 460;
            textBox[3].location.Y = 380;
            textBox[4].location.Y = 195;

            for (int i = 0; i < jobBox.Length; i++)
            {
                // Job buttons step down by 80 pixels from Y 70, so index 7 lands at Y 630.
                jobBox[i] = new Button(new Vector2(675f, (i * 80) + 70), "CharacterSelect/textBox", 0.5f);
                jobBox[i].textScale = 1.25f;
                jobBox[i].color = Color.LightBlue;
            }
            // The profession string is stored in Items on start, and "thief" is matched by text in
            // Update, so renaming these changes game behaviour.
            jobBox[0].text = "surgeon";
            jobBox[1].text = "mechanic";
            jobBox[2].text = "sheriff";
            jobBox[3].text = "cook";
            jobBox[4].text = "scavenger";
            jobBox[5].text = "thief";
            jobBox[6].text = "locksmith";
            jobBox[7].text = "roach wrangler";

            item1 = new Item(Vector2.Zero, "Trail/items", 0f, false);
            item2 = new Item(Vector2.Zero, "Trail/items", 0f, false);
        }

        public void Start()
        {
            // Resets every highlight before marking index 0, so re-entering the screen always
            // starts on surgeon.
            foreach (Button b in jobBox)
            {
                b.color = Color.LightBlue;
            }
            selected = 0;
            jobBox[selected].color = Color.SteelBlue;

            start = false;

            Items.Camera = Vector2.Zero;

            // Copies the current names from Items.character, which needs at least five entries.
            for(int i = 0; i < textBox.Length; i++)
            {
                textBox[i].text = Items.character[i].name;
                textBox[i].textScale = 1.25f;
                textBox[i].alive = true;
            }
            foreach (Button b in jobBox)
            {
                b.alive = true;
            }
            startButton.alive = true;
        }

        public void LoadContent(ContentManager Content)
        {
            // Area used for the description text: ParseText wraps to its 350-pixel width, and the
            // inventory lines reuse its X.
            textRectangle = new Rectangle(900, 100, 350, 500);

            startButton.LoadContent(Content);
            foreach(Button b in textBox)
            {
                b.LoadContent(Content);
            }
            foreach(Button b in jobBox)
            {
                b.LoadContent(Content);
            }

            BG = Content.Load<Texture2D>("CharacterSelect/selectScreen");
            // Source and destination are both 1280x720, so the background is drawn unscaled from
            // the top-left.
            BGsource = new Rectangle(0, 0, 1280, 720);
            font = Content.Load<SpriteFont>("Other/font");

            item1.LoadContent(Content);
            item2.LoadContent(Content);
        }

        public void Update(GameTime gameTime)
        {
            // JobTextUpdate runs before the click handling below, so a new selection shows its
            // text on the next frame.
            Items.CharacterSelectUpdate(gameTime);
            JobTextUpdate();

            item1.Update(gameTime);
            item2.Update(gameTime);

            for(int i = 0; i < jobBox.Length; i++)
            {
                // The clicked button turns SteelBlue and every other button LightBlue, so exactly
                // one stays highlighted. If several report a click in one frame, the highest index
                // wins.
                if (jobBox[i].clicked)
                {
                    jobBox[i].color = Color.SteelBlue;

                    foreach (Button b in jobBox)
                    {
                        if (b != jobBox[i])
                        {
                            b.color = Color.LightBlue;
                        }
                    }

                    selected = i;
                }
            }
            // The start button is updated before its click is checked.
            startButton.Update(gameTime);
            if (startButton.clicked)
            {
                // Only the thief changes Items.steal (to 55); every other profession leaves it as
                // it was.
                Items.profession = jobBox[selected].text;

                if (Items.profession == "thief")
                {
                    Items.steal = 55;
                }
                start = true;
            }

            foreach (Button b in textBox)
            {
                b.Update(gameTime);
            }
            foreach (Button b in jobBox)
            {
                b.Update(gameTime);
            }

            for(int i = 0; i < textBox.Length; i++)
            {
                if (textBox[i].clicked)
                {
                    // Each name box has its own prompt text and default name. Index 4 is the
                    // player's character.
                    if (i == 4)
                    {
                        KeyboardInput("", "Your Character Name " + "\n" + "Limit Of 8 Characters", "Ralem", i);
                    }

                    else if (i == 3)
                    {
                        KeyboardInput("", "Female Name " + "\n" + "The Thief Of The Group " + "\n" + "Limit Of 8 Characters", "Molly", i);
                    }

                    else if (i == 2)
                    {
                        KeyboardInput("", "Male Name " + "\n" + "The Roach Whisperer Of The Group " + "\n" + "Limit Of 8 Characters", "Russel", i);
                    }

                    else if (i == 1)
                    {
                        KeyboardInput("", "Male Name " + "\n" + "The Outlaw Of The Group " + "\n" + "Limit Of 8 Characters", "Cig", i);
                    }

                    else if (i == 0)
                    {
                        KeyboardInput("", "Female Name " + "\n" + "The Runaway Of The Group " + "\n" + "Limit Of 8 Characters", "Jane", i);
                    }
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            startButton.Draw(spriteBatch);
            foreach (Button b in textBox)
            {
                b.Draw(spriteBatch);
            }
            foreach (Button b in jobBox)
            {
                b.Draw(spriteBatch);
            }

            Items.Draw(spriteBatch);

            // The background uses layer depth 0.01 and the text uses 0.5, so when the batch sorts
            // by depth, text stays above the background.
            spriteBatch.Draw(BG, BGsource, BGsource, Color.White, 0, new Vector2(), SpriteEffects.None, 0.01f);

            // Text is null until JobTextUpdate first runs.
            if (text != null)
            {
                spriteBatch.DrawString(font, ParseText(text), new Vector2(textRectangle.X, textRectangle.Y),
                    Color.White, 0, new Vector2(), 1.0f, SpriteEffects.None, 0.5f);
            }

            spriteBatch.DrawString(font, "Starting Inventory:" + "\n" + keys + " X Keys " + "\n" + food + " X Food " +
                "\n" + water + " X Water " + "\n" + roach + " X Roach " + "\n", new Vector2(textRectangle.X, 310f),
                    Color.White, 0, new Vector2(), 1.0f, SpriteEffects.None, 0.5f);

            // Professions with no second or first item set its type to none, which hides that line
            // entirely instead of showing "0 X".
            if (item1.type != Item.Type.none)
            {
                spriteBatch.DrawString(font, item1.quantity + " X " + item1.text, new Vector2(textRectangle.X, 470f),
                    Color.White, 0, new Vector2(), 1.0f, SpriteEffects.None, 0.5f);
            }

            if (item2.type != Item.Type.none)
            {
                spriteBatch.DrawString(font, item2.quantity + " X " + item2.text, new Vector2(textRectangle.X, 502f),
                    Color.White, 0, new Vector2(), 1.0f, SpriteEffects.None, 0.5f);
            }
        }

        /// <summary>
        /// Opens the typing prompt for name slot newName with an empty buffer. KeyboardEntered must
        /// then be called each frame to collect keys.
        /// </summary>
        public void KeyboardStart(int newName)
        {
            input = "";
            inputPosition.Y = textBox[newName].location.Y - 15f;
            inputPosition.X = 700f;
            keyboardPrompt = true;
            nameChange = newName;
        }

        public void KeyboardEntered()
        {
            if (keyboardPrompt)
            {
                // The box shows the buffer before this frame's keys are applied, so each letter
                // appears one call after it is typed.
                textBox[nameChange].text = input;
            KeyboardState newState = Keyboard.GetState();
            Keys[] pressedKeys = newState.GetPressedKeys();

            // Keys released since the last call go to OnKeyUp; new presses go to OnKeyDown.
            // Holding a key therefore adds it only once.
            foreach (Keys key in lastPressedKeys)
                if (!pressedKeys.Contains(key)) 
                OnKeyUp(key);

            foreach (Keys key in pressedKeys)
                if (!lastPressedKeys.Contains(key)) 
                OnKeyDown(key);

            // The snapshot is taken only while the prompt is open, so keys held when it opens
            // count as new presses.
            lastPressedKeys = pressedKeys;
            }
        }

        /// <summary>
        /// Keys A–Z are consecutive enum values. Appending one adds its name, always an uppercase
        /// letter, e.g. pressing b then o gives "BO".
        /// </summary>
        void OnKeyDown(Keys key)
        {
            //Allow Letters
            if (key >= Keys.A && key <= Keys.Z)
            {
                input += key;
            }

            //Backspace
            if (key == Keys.Back && input.Length > 0)
            {
                // Backspace on an empty buffer is ignored by the length check.
                input = input.Remove(input.Length - 1);
            }

            //Confirm Entry
            if (key == Keys.Enter || input.Length >= 8)
            {
                if (input != "")
                {
                    keyboardPrompt = false;

                    // Each branch writes Items.character[nameChange], so slots outside 0–4 change
                    // no character but still reach the nameButton line below.
                    if (nameChange == 0)
                    {
                        Items.character[0].name = input;
                    }
                    else if (nameChange == 1)
                    {
                        Items.character[1].name = input;
                    }
                    else if (nameChange == 2)
                    {
                        Items.character[2].name = input;
                    }
                    else if (nameChange == 3)
                    {
                        Items.character[3].name = input;
                    }
                    else if (nameChange == 4)
                    {
                        Items.character[4].name = input;
                    }

                    Items.nameButton[nameChange].text = input;
                }
            }
        }

        void OnKeyUp(Keys key)
        {

        }

        /// <summary>
        /// Greedy word wrap: a word moves to a new line when the current line plus that word would
        /// be wider than the rectangle. For example, if "the surgeon is" fits but adding
        /// "experienced" would pass 350 pixels, "the surgeon is " ends with a newline and
        /// "experienced " starts the next line. Each line keeps a trailing space.
        /// </summary>
        public string ParseText(string write)
        {
            if (font != null)
            {
                string line = string.Empty;
                string returnString = string.Empty;
                string[] wordArray = write.Split(' ');

                foreach (string word in wordArray)
                {
                    if (font.MeasureString(line + word).Length() > textRectangle.Width)
                    {
                        returnString = returnString + line + '\n';
                        line = string.Empty;
                    }

                    line = line + word + ' ';
                }

                return returnString + line;
            }
            // Before LoadContent has loaded the font, nothing can be measured, so an empty string
            // is returned.
            return "";
        }

        public void JobTextUpdate()
        {
            // Values are rewritten only when the selection changes, so item edits between changes
            // stay as they are.
            if (oldSelected != selected)
            {
                // Baseline loadout: 150 keys, 50 food, 50 water, 2 roaches. The cook (75 food and
                // water), scavenger (200 keys), locksmith (250 keys) and roach wrangler (4
                // roaches) differ. Every case overwrites both items, which keeps a previous
                // profession's item from carrying over.
                if (selected == 0)
                {
                    text = "Skilled with a scalpel, the surgeon is experienced in first aid and reduces the chances of medical problems.";
                    keys = 150;
                    food = 50;
                    water = 50;
                    roach = 2;
                    item1.TypeUpdate(Item.Type.bandages);
                    item1.quantity = 5;
                    item2.TypeUpdate(Item.Type.medBook);
                    item2.quantity = 1;
                }

                if (selected == 1)
                {
                    text = "The mechanic is not afraid to get his hands dirty and reduces the chances of mechanical problems.";
                    keys = 150;
                    food = 50;
                    water = 50;
                    roach = 2;
                    item1.TypeUpdate(Item.Type.wrench);
                    item1.quantity = 5;
                    item2.TypeUpdate(Item.Type.mechBook);
                    item2.quantity = 1;
                }

                if (selected == 2)
                {
                    text = "Protector of the law and defender of the unprotected, as a sheriff you will do extra damage in combat.";
                    keys = 150;
                    food = 50;
                    water = 50;
                    roach = 2;
                    item1.TypeUpdate(Item.Type.bat);
                    item1.quantity = 2;
                    item2.TypeUpdate(Item.Type.none);
                    item2.quantity = 0;
                }

                if (selected == 3)
                {
                    text = "A cook is very hard to come by now and the food's not very good, but he starts out with a ton of it.";
                    keys = 150;
                    food = 75;
                    water = 75;
                    roach = 2;
                    item1.TypeUpdate(Item.Type.none);
                    item1.quantity = 0;
                    item2.TypeUpdate(Item.Type.none);
                    item2.quantity = 0;
                }

                if (selected == 4)
                {
                    text = "A scavenger is good to have around when you start running low on supplies.";
                    keys = 200;
                    food = 50;
                    water = 50;
                    roach = 2;
                    item1.TypeUpdate(Item.Type.flashlight);
                    item1.quantity = 1;
                    item2.TypeUpdate(Item.Type.bat);
                    item2.quantity = 1;
                }

                if (selected == 5)
                {
                    text = "A thief is a dime a dozen, but being one will increase your chances stealing.";
                    keys = 150;
                    food = 50;
                    water = 50;
                    roach = 2;
                    item1.TypeUpdate(Item.Type.none);
                    item1.quantity = 0;
                    item2.TypeUpdate(Item.Type.none);
                    item2.quantity = 0;
                }

                if (selected == 6)
                {
                    text = "Keys being the currency in the apocalypse has made being a locksmith the riches man around.";
                    keys = 250;
                    food = 50;
                    water = 50;
                    roach = 2;
                    item1.TypeUpdate(Item.Type.none);
                    item1.quantity = 0;
                    item2.TypeUpdate(Item.Type.none);
                    item2.quantity = 0;
                }

                if (selected == 7)
                {
                    text = "Why ride a horse when you can ride a roach? Roach Wrangler starts with extra roaches.";
                    keys = 150;
                    food = 50;
                    water = 50;
                    roach = 4;
                    item1.TypeUpdate(Item.Type.none);
                    item1.quantity = 0;
                    item2.TypeUpdate(Item.Type.none);
                    item2.quantity = 0;
                }


            }
            // Recorded even when unchanged, so the next call compares against this frame's
            // selection.
            oldSelected = selected;
        }

        /// <summary>
        /// Only records the request; it does not open the prompt used by KeyboardStart and
        /// KeyboardEntered.
        /// </summary>
        public void KeyboardInput(string newTitle, string newDescription, string newDefaultText, int newChangeName)
        {
            KeyboardInputRequested = true;
            title = newTitle;
            description = newDescription;
            defaultText = newDefaultText;
            changeName = newChangeName;
        }

    }
}
