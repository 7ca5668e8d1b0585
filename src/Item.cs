/*
 * Models one row of an inventory or shop list: a 400-wide sprite strip that shows an item's icon,
 * name, weight and count, with clickable buttons beside it. TypeUpdate is the single place an
 * item's kind is set. It fills in the label, modifiers, weight, sell price, sprite cell and
 * allowed-button flags, and its overloads add a shop price and count on top. Each frame, Update
 * toggles the Use button for battle or travel, counts down the steal banner, and runs ButtonUpdate
 * and InfoShow. Their clicks call Use, Discard, Sell, Buy or Steal, which change the shared Items
 * slots, keys and weight. LoadContent must run before TypeUpdate, because ParseText needs the font
 * and wrap width that it loads.
 */
using System;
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
    class Item : Obj
    {
        /// <summary>
        /// Height in pixels of one sprite row. It is used as frameHeight and as the stride that
        /// TypeUpdate multiplies frameRow by, so row 4 becomes a y offset of 300.
        /// </summary>
        int height = 75;
        SpriteFont font;
        SpriteFont quantFont;
        /// <summary>
        /// Count held in this slot. TypeUpdate raises 0 to 1 but leaves other counts alone, so a
        /// new item typed through the one-argument TypeUpdate still shows 10. Update forces the
        /// count to 0 while the type is none.
        /// </summary>
        public int quantity = 10;
        /// <summary>
        /// Sprite sheet column, which TypeUpdate copies into currentFrame.
        /// </summary>
        public int column;
        public string text;

        /// <summary>
        /// Inventory rows (selling false) create Discard, Use and Sell, while shop rows create Buy
        /// and Steal. The buttons not created stay null, so every use of them sits behind a
        /// sellingItem check. The flag after each button gates its clicks and, for most of them,
        /// whether the button is alive.
        /// </summary>
        Button bInfo;
        bool infoAllowed;
        public Button bDiscard;
        bool disgardAllowed;
        public Button bUse;
        bool useAllowed;
        Button bSell;
        public bool sellAllowed;
        Button bBuy;
        bool buyAllowed;
        public Button bSteal;
        public bool stealAllowed;

        /// <summary>
        /// Tooltip panel shown below or above the row while the Info button is hovered. description
        /// holds the wrapped text, and textRectangle supplies the wrap width.
        /// </summary>
        Obj infoPanel;
        bool showInfo;
        string description;
        Rectangle textRectangle;
        bool startMoving;

        bool sellingItem;

        /// <summary>
        /// Shop cost in keys, set only by the TypeUpdate overloads that take a price. sellPrice is
        /// what one unit fetches through Sell and comes from the TypeCharacteristics table.
        /// </summary>
        int price;
        int sellPrice;
        public float weight;
        public int mechanicModifier;
        public int medicModifier;
        public int moralModifier;
        public int luckModifier;
        public int fightingModifier;
        public bool food;
        public bool water;
        public bool weapon;

        /// <summary>
        /// Set each frame by InfoShow when the tooltip would run past the bottom limit, which moves
        /// the tooltip above the row.
        /// </summary>
        public bool invertInfo;

        public string plural;

        /// <summary>
        /// Damage of a weapon. The bandit armor case stores its armor value here too, and the
        /// weapon descriptions build this number into their text.
        /// </summary>
        public int damage;
        /// <summary>
        /// When true, the row draws only its base sprite and takes no button input.
        /// </summary>
        public bool charWeapon;

        /// <summary>
        /// Set by Use when a weapon's Use button is pressed. Nothing in this class clears it.
        /// </summary>
        public bool equip;

        /// <summary>
        /// While the Steal button is hovered, this swaps the price label for the steal odds.
        /// </summary>
        bool stealShow;
        int stealPercentage;
        public bool stolen;
        /// <summary>
        /// Starts at 25 after a steal and drops by one per Update, down to -1. SUCCESS is drawn
        /// while the value is at least 1, and no new steal is accepted while it is above 0.
        /// </summary>
        int stolenSuccess;
        int roll;

        /// <summary>
        /// battleUse allows Use during a fight and useable allows it outside one. used marks a
        /// battle item as spent, for code that reads it.
        /// </summary>
        bool battleUse;
        bool useable;
        public bool used;


        public Type type = Type.none;
        public enum Type
        {
            none, RalemsSword, cards, wrench, 
            water, wheel, flashlight, battery, 
            purifier, fez, beans, dogFood, bandages, 
            harness, roach, bat, twinky, 
            lunarSugar, wand, senzu, junk, 
            sabre, pills, sword, cat, dog, 
            tourniquet, drill, morphine, screwdriver, 
            hammer, mechBook, medBook, key, smoke, 
            bullet, meat, humanMeat, vegetable, truck, 
            roachFood, topHat, map, metalDetector, 
            rope, c4, brassKnuckles, banditArmor, 
            bucket, crate
        };

        /// <summary>
        /// When false, ButtonUpdate does nothing, so the buttons neither move nor react.
        /// </summary>
        public bool clickAllowed = true;

        public Item(Vector2 pos, string sprName, float newDepth, bool selling)
            : base(pos, sprName, newDepth)
        {
            interval = 0;
            // A 400-pixel cell is both the sprite width and the row width, and every button and
            // text offset in ButtonUpdate and Draw is measured from it.
            frameWidth = 400;
            sellingItem = selling;

            // Buttons are offset 0.002 from the row's depth and the info panel 0.02, so each layer
            // has its own depth apart from the row and its text at 0.001.
            bInfo = new Button(Vector2.Zero, "Trail/itemButtons", depth + 0.002f, 100, 35, 0, 0, 0);
            bInfo.text = "Info";
            bInfo.color = Color.DarkGreen;
            infoPanel = new Obj(Vector2.Zero, "Trail/infoPanel", depth + 0.02f);
            infoPanel.alive = true;
            infoPanel.color = Color.DarkGreen;

            if (selling == false)
            {
                bDiscard = new Button(Vector2.Zero, "Trail/itemButtons", depth + 0.002f, 100, 35, 0, 0, 0);
                bDiscard.text = "Discard";
                bDiscard.color = Color.DarkGreen;

                bUse = new Button(Vector2.Zero, "Trail/itemButtons", depth + 0.002f, 100, 35, 0, 0, 0);
                bUse.text = "Use";
                bUse.color = Color.Orange;

                bSell = new Button(Vector2.Zero, "Trail/itemButtons", depth + 0.002f, 100, 35, 0, 0, 0);
                bSell.text = "Sell";
                bSell.color = Color.DarkGreen;
            }
            else
            {
                bBuy = new Button(Vector2.Zero, "Trail/itemButtons", depth + 0.002f, 100, 35, 0, 0, 0);
                bBuy.text = "Buy";
                bBuy.color = Color.DarkGreen;

                bSteal = new Button(Vector2.Zero, "Trail/itemButtons", depth + 0.002f, 100, 35, 0, 0, 0);
                bSteal.text = "Steal";
                bSteal.color = Color.DarkRed;

                // A shop row starts unable to be bought or stolen. TypeUpdate with a real type
                // turns both on.
                buyAllowed = false;
                stealAllowed = false;
            }
        }

        public override void LoadContent(ContentManager Content)
        {
            // Only the buttons the constructor created are loaded, following the same sellingItem
            // split.
            base.LoadContent(Content);
            // Set after base.LoadContent so that the row's sprite cell is height pixels tall.
            frameHeight = height;
            font = Content.Load<SpriteFont>("Other/ItemFont");
            quantFont = Content.Load<SpriteFont>("Other/QuantityFont");
            bInfo.LoadContent(Content);
            infoPanel.LoadContent(Content);

            // ParseText reads only Width, as its wrap limit, and InfoShow later moves X and Y with
            // the panel. A description set before LoadContent comes back empty from ParseText,
            // because the font is still null then.
            textRectangle = new Rectangle(0, 0, infoPanel.frameWidth - 20, infoPanel.frameHeight - 20);

            if (sellingItem == false)
            {
                bDiscard.LoadContent(Content);
                bUse.LoadContent(Content);
                bSell.LoadContent(Content);
            }
            else
            {
                bSteal.LoadContent(Content);
                bBuy.LoadContent(Content);
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (sellingItem == false)
            {
                // In a fight, only battleUse items keep Use enabled; elsewhere, only useable items
                // do. Each branch changes the button only when its state differs, and re-enabling
                // also restores the orange colour.
                if (Items.inFight == true)
                {
                    if (battleUse == false && bUse.useable == true)
                    {
                        bUse.useable = false;
                    }
                    else if (battleUse == true && bUse.useable == false)
                    {
                        bUse.useable = true;
                        bUse.color = Color.Orange;
                    }
                }
                else
                {
                    if (useable == true && bUse.useable == false)
                    {
                        bUse.useable = true;
                        bUse.color = Color.Orange;
                    }
                    else if (useable == false && bUse.useable == true)
                    {
                        bUse.useable = false;
                    }
                }
            }

            // An empty slot always reports a count of 0, whatever was left in it.
            if (quantity > 0 && type == Type.none)
            {
                quantity = 0;
            }

            if (stolenSuccess >= 0)
            {
                stolenSuccess--;
            }

            if (alive == true && charWeapon == false)
            {
                ButtonUpdate(gameTime);
                InfoShow();
            }

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            if (alive == true && charWeapon == false)
            {
                // Name text starts 90 pixels in from the row's left edge and is vertically centred
                // on the font's line spacing. With position.X 600, the left edge is 400 and the
                // text starts at 490. The weight goes 25 pixels below it at 0.75 scale.
                Vector2 textPos = new Vector2(position.X - frameWidth / 2 + 90, position.Y - font.LineSpacing / 2);

                if (text != null)
                {
                    spriteBatch.DrawString(font, text, textPos, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, depth + 0.001f);
                }

                if (weight != 0)
                {
                    spriteBatch.DrawString(font, weight + "KG", new Vector2(textPos.X, textPos.Y + 25), Color.DarkGreen, 0, Vector2.Zero, .75f, SpriteEffects.None, depth + 0.001f);
                }

                if (quantity > 1)
                {
                    // Using the measured string as the origin anchors the count's bottom-right
                    // corner 75 pixels in from the left, on the row's bottom edge, so longer
                    // counts grow leftward.
                    Vector2 quantPos = new Vector2(position.X - frameWidth / 2 + 75, position.Y + frameHeight / 2);
                    spriteBatch.DrawString(quantFont, quantity + "", quantPos, Color.Gray, 0, quantFont.MeasureString("" + quantity), 1, SpriteEffects.None, depth + 0.001f);
                }

                bInfo.Draw(spriteBatch);
                if (showInfo == true)
                {
                    infoPanel.Draw(spriteBatch);
                    // The description is drawn 10 and 7 pixels in from the panel's top-left
                    // corner, slightly past the panel's depth.
                    spriteBatch.DrawString(font, description, new Vector2(infoPanel.position.X - infoPanel.frameWidth / 2 + 10, infoPanel.position.Y - infoPanel.frameHeight / 2 + 7), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, infoPanel.depth + .01f);
                }

                if (sellingItem == false)
                {
                    bUse.Draw(spriteBatch);
                    bDiscard.Draw(spriteBatch);

                    // An empty inventory slot still draws Use and Discard but hides Sell. Hovering
                    // Sell shows the price of one unit.
                    if (type != Type.none)
                    {
                        bSell.Draw(spriteBatch);
                        if (sellAllowed == true && bSell.mouseOver == true)
                        {
                            spriteBatch.DrawString(bSell.font, sellPrice + "K", new Vector2(bSell.position.X + 50, bSell.position.Y - 25), Color.DarkGreen, 0, Vector2.Zero, 1.5f, SpriteEffects.None, depth);

                        }
                    }
                }
                else
                {
                    bSteal.Draw(spriteBatch);
                    bBuy.Draw(spriteBatch);
                    // All three shop labels share one spot right of the row. SUCCESS comes first,
                    // then the steal odds while Steal is hovered, then the key price if it is not
                    // 0.
                    if (stolenSuccess >= 1)
                    {
                        spriteBatch.DrawString(bSteal.font, "SUCCESS", new Vector2(position.X + frameWidth / 2 + 45, position.Y + frameHeight / 2 - bInfo.frameHeight / 2), Color.DarkGreen, 0, font.MeasureString("SUCCESS") / 2, 1, SpriteEffects.None, depth + 0.001f);

                    }
                    else if (stealShow == true)
                    {
                        spriteBatch.DrawString(bSteal.font, stealPercentage + "%", new Vector2(position.X + frameWidth / 2 + 45, position.Y + frameHeight / 2 - bInfo.frameHeight / 2), Color.Red, 0, font.MeasureString(price + "Keys") / 2, 1, SpriteEffects.None, depth + 0.001f);
                    }
                    else if (price != 0)
                    {
                        spriteBatch.DrawString(bSteal.font, price + " Keys", new Vector2(position.X + frameWidth / 2 + 45, position.Y + frameHeight / 2 - bInfo.frameHeight / 2), Color.DarkGreen, 0, font.MeasureString(price + "Keys") / 2, 1, SpriteEffects.None, depth + 0.001f);
                    }
                }
            }
        }

        public void TypeUpdate(Type newType)
        {
            // Flags and damage are cleared before the switch so that a slot reused for a new type
            // never keeps the last type's use or weapon settings. Each case then sets only what it
            // needs.
            used = false;
            battleUse = false;
            useable = false;

            damage = 0;
            weapon = false;

            type = newType;
            if (quantity == 0)
            {
                quantity = 1;
            }
            // Every Type value has a case, so column and frameRow are always reassigned before
            // frameRow is scaled below. Several types share a sprite cell: sword with RalemsSword,
            // meat with humanMeat, mechBook with medBook, and key with none.
            switch (type)
            {
                //   column, frameRow, text, food, water, medic, mechanic, fighting, moral, luck, infoAllowed, disgardAllowed, useAllowed, description, sellPrice, weight
                case Type.none:
                    column = 0;
                    frameRow = 0;
                    TypeCharacteristics("", false, false, 0, 0, 0, 0, 0, false, false, false, "", 0, 0);
                    // Clearing to none zeros the count, undoing the 0-to-1 raise above, and turns
                    // off buying and stealing.
                    quantity = 0;
                    stealAllowed = false;
                    buyAllowed = false;
                    quantity = 0;
                    break;
                case Type.RalemsSword:
                    column = 0;
                    damage = 300;
                    weapon = true;
                    frameRow = 1;
                    TypeCharacteristics("Telririo's Sword", false, false, 0, 0, 0, 0, 0, true, true, true, "This is my sword. There are many like it but this one is mine. Without me my sword is useless. Without my sword I am useless.", 0, 3);
                    plural = "Telririo's swords";
                    break;
                case Type.cards:
                    column = 0;
                    frameRow = 2;
                    TypeCharacteristics("Playing Cards", false, false, 0, 0, 0, 10, 0, true, true, true, "An excellent way to pass the time in the apocalypse.", 5, 1);
                    plural = "playing cards";
                    break;
                case Type.wrench:
                    column = 0;
                    frameRow = 3;
                    TypeCharacteristics("Wrench", false, false, 0, 10, 0, 0, 0, true, true, true, "Used to fix all sorts of things. A mechanic's best friend.", 5, 1);
                    plural = "wrenches";
                    break;
                case Type.water:
                    column = 0;
                    frameRow = 4;
                    TypeCharacteristics("Water", false, true, 0, 0, 0, 0, 0, true, true, true, "1 Litre of water. The most delightful drink in the apocalypse.", 1, .5f);
                    plural = "litres of water";
                    break;
                case Type.wheel:
                    column = 0;
                    frameRow = 5;
                    TypeCharacteristics("Wheel", false, false, 0, 1, 0, 0, 0, true, true, true, "Spare tires. You never know when you might need one.", 10, 15);
                    plural = "wheels";
                    break;
                case Type.flashlight:
                    column = 0;
                    frameRow = 6;
                    TypeCharacteristics("Flashlight", false, false, 0, 0, 0, 0, 1, true, true, true, "You need a flashlight to find items in caves.", 14, 2);
                    plural = "flashlights";
                    break;
                case Type.battery:
                    column = 0;
                    frameRow = 7;
                    TypeCharacteristics("Battery", false, false, 0, 2, 0, 0, 0, true, true, true, "Used to power everything during the end of the world.", 17, 8);
                    plural = "batteries";
                    break;
                case Type.purifier:
                    column = 0;
                    frameRow = 8;
                    TypeCharacteristics("Water Purifier", false, false, 0, 0, 0, 0, 0, true, true, true, "Allows you to gather water when you come across radioactive lakes.", 15, 5);
                    plural = "water purifiers";
                    break;
                case Type.fez:
                    column = 0;
                    frameRow = 9;
                    TypeCharacteristics("Fez", false, false, 0, 0, 0, 0, 0, true, true, true, "Sweet fez that you can wear on your travels. Fezzes are cool!", 12, 1);
                    plural = "fezzes";
                    break;
                case Type.beans:
                    column = 0;
                    frameRow = 10;
                    TypeCharacteristics("Beans", true, false, 0, 0, 0, 0, 0, true, true, true, "Delicous refried beans.", 1, .5f);
                    plural = "cans of beans";
                    break;
                case Type.dogFood:
                    column = 0;
                    frameRow = 11;
                    TypeCharacteristics("Dog Food", true, false, 0, 0, 0, 0, 0, true, true, true, "Goes great with anything that is not also dog food.", 1, .5f);
                    plural = "cans of dog food";
                    break;
                case Type.bandages:
                    column = 0;
                    frameRow = 12;
                    TypeCharacteristics("Bandages", false, false, 10, 0, 0, 0, 0, true, true, true, "Bandages are a basic medical supply. A must have for traveling on the road.", 5, 1);
                    plural = "rolls of bandages";
                    break;
                case Type.harness:
                    column = 0;
                    frameRow = 13;
                    TypeCharacteristics("Roach Harness", false, false, 0, 0, 0, 0, 0, true, true, true, "Roach harnesses break all the time. It's good to have extras.", 7, 15);
                    plural = "roach harnesses";
                    break;
                case Type.roach:
                    column = 0;
                    frameRow = 14;
                    TypeCharacteristics("Roaches", false, false, 0, 0, 0, 0, 0, true, true, true, "Roachs are important for pulling your crap around in a car.", 25, 0);
                    plural = "roaches";
                    break;
                case Type.bat:
                    // Weapon cases set damage before calling TypeCharacteristics so that the
                    // description can include it; here the text begins with DAMAGE : 4.
                    damage = 4;
                    weapon = true;
                    column = 0;
                    frameRow = 15;
                    TypeCharacteristics("Rat Stick", false, false, 0, 0, 10, 0, 0, true, true, true, "DAMAGE : " + damage + " \nNot the greatest looking weapon, but it gets the job done. Also does bonus damage to rats.", 10, 5);
                    plural = "rat sticks";
                    break;
                case Type.twinky:
                    useable = true;
                    column = 0;
                    frameRow = 16;
                    TypeCharacteristics("Twinker", false, false, 0, 0, 0, 0, 0, true, true, true, "This item increases your party's morale when used. Everyone loves twinkers.", 15, 1);
                    plural = "twinkers";
                    break;
                case Type.lunarSugar:
                    useable = true;
                    column = 0;
                    frameRow = 17;
                    TypeCharacteristics("Lunar Sugar", false, false, 0, 0, 0, 0, 0, true, true, true, "This item increases your party's morale, but too much will make them addicted. Drugs are bad unless it's the end of the world.", 20, 1);
                    plural = "lunar sugar";
                    break;
                case Type.wand:
                    damage = 45;
                    weapon = true;
                    column = 0;
                    frameRow = 18;
                    TypeCharacteristics("Magic Wand", false, false, 0, 0, 0, 0, 0, true, true, true, "MAGICAL DAMAGE : " + damage + " \nA magical wand with limitless power.", 1, 1);
                    plural = "magic wands";
                    break;
                case Type.senzu:
                    column = 0;
                    frameRow = 19;
                    battleUse = true;
                    TypeCharacteristics("Senzo Bean", false, false, 0, 0, 0, 0, 0, true, true, true, "Heals a party member to full health and can be used in battle.", 15, 1);
                    plural = "senzo beans";
                    break;
                case Type.junk:
                    column = 0;
                    frameRow = 20;
                    TypeCharacteristics("Pile Of Junk", false, false, 0, 0, 0, 0, 0, true, true, true, "Crap you don't need but someone else might buy it from you.", 20, 10);
                    plural = "piles of junk";
                    break;
                case Type.sabre:
                    damage = 15;
                    weapon = true;
                    column = 0;
                    frameRow = 21;
                    TypeCharacteristics("Sabre Of Light", false, false, 0, 0, 0, 0, 0, true, true, true, "DAMAGE : " + damage + " \nA laser weapon crafted by giant forcefull brutes to cut through metal.", 50, 10);
                    plural = "sabres of light";
                    break;
                case Type.pills:
                    column = 0;
                    frameRow = 22;
                    TypeCharacteristics("Pain Killers", false, false, 15, 0, 0, 0, 0, true, true, true, "Pain killers are a very common but a practical medical item for the road.", 10, 1);
                    plural = "pain killers";
                    break;
                case Type.sword:
                    damage = 10;
                    weapon = true;
                    column = 0;
                    frameRow = 1;
                    TypeCharacteristics("Sword", false, false, 0, 0, 0, 0, 0, true, true, true, "DAMAGE : " + damage + " \nWhen bullets are scarce it's never a bad idea to have a sword.", 45, 15);
                    plural = "swords";
                    break;
                case Type.cat:
                    column = 0;
                    frameRow = 23;
                    TypeCharacteristics("Cat", false, false, 0, 0, 0, 15, 0, true, true, true, "It is a mystery how cats survive here. This cat in particular seems very unfriendly.", 0, 20);
                    plural = "cats";
                    break;
                case Type.dog:
                    column = 0;
                    frameRow = 24;
                    TypeCharacteristics("Dog", false, false, 0, 0, 0, 15, 0, true, true, true, "Dogs are not only a morale booster but also help you find extra scavenging points on the trail for some special loot.", 14, 30);
                    plural = "dogs";
                    break;
                case Type.tourniquet:
                    column = 0;
                    frameRow = 25;
                    TypeCharacteristics("Tourniquet", false, false, 15, 0, 0, 0, 0, true, true, true, "Step 1: Tourniquet", 20, 2);
                    plural = "tourniquets";
                    break;
                case Type.drill:
                    column = 0;
                    frameRow = 26;
                    TypeCharacteristics("Drill", false, false, 0, 35, 0, 0, 0, true, true, true, "The drill is one of the most useful mechanical items. Its very rare to find one with a charge.", 50, 5);
                    plural = "drills";
                    break;
                case Type.morphine:
                    column = 1;
                    frameRow = 0;
                    TypeCharacteristics("Morphine", false, false, 35, 0, 0, 0, 0, true, true, true, "A very important medical item used to numbs the patients. These shots are very rare.", 50, 2);
                    plural = "morphine shots";
                    break;
                case Type.screwdriver:
                    column = 1;
                    frameRow = 1;
                    TypeCharacteristics("Screwdriver", false, false, 0, 10, 0, 0, 0, true, true, true, "Screwdrivers are essential for any type of mechanical repairs.", 20, 2);
                    plural = "screw drivers";
                    break;
                case Type.hammer:
                    column = 1;
                    frameRow = 2;
                    TypeCharacteristics("Hammer", false, false, 0, 15, 0, 0, 0, true, true, true, "A general purpose tool that will reduce mechanical incidents.", 20, 2);
                    plural = "hammers";
                    break;
                case Type.mechBook:
                    column = 1;
                    frameRow = 3;
                    useable = true;
                    TypeCharacteristics("DIY Handbook", false, false, 0, 0, 0, 0, 0, true, true, true, "Using this book will increase your overall mechanical skills permanently.", 25, 5);
                    plural = "DIY handbooks";
                    break;
                case Type.medBook:
                    column = 1;
                    frameRow = 3;
                    useable = true;
                    TypeCharacteristics("Medical Book", false, false, 0, 0, 0, 0, 0, true, true, true, "Using this book will increase your overall medical skills permanently.", 25, 5);
                    plural = "medical handbooks";
                    break;

                case Type.key:
                    column = 0;
                    frameRow = 0;
                    TypeCharacteristics("Keys", false, false, 0, 0, 0, 0, 0, true, true, true, "", 0, 0);
                    plural = "keys";
                    break;
                case Type.smoke:
                    column = 1;
                    frameRow = 4;
                    battleUse = true;
                    TypeCharacteristics("Smoke Grenade", false, false, 0, 0, 0, 0, 0, true, true, true, "Using this smoke gernade in a fight greatly increased your chances of escaping.", 15, 5);
                    plural = "smoke Grenades";
                    break;
                case Type.bullet:
                    column = 1;
                    frameRow = 5;
                    TypeCharacteristics("Hunting Bullet", false, false, 0, 0, 0, 0, 0, true, true, true, "The only bullets strong enough to take down animals that were able to live through the nuclear apocalypse.", 5, 1);
                    plural = "hunting bullets";
                    break;
                case Type.meat:
                    column = 1;
                    frameRow = 6;
                    TypeCharacteristics("Meat", true, false, 0, 0, 0, 0, 0, true, true, true, "A great source of food as long as you don't let it rot.", 2, 1);
                    plural = "pounds of meat";
                    break;
                case Type.humanMeat:
                    column = 1;
                    frameRow = 6;
                    TypeCharacteristics("Human Meat", true, false, 0, 0, 0, 0, 0, true, true, true, "Meat that came from a human. It is edible but will you choose to eat it?", 2, 1);
                    plural = "pounds of human meat";
                    break;
                case Type.vegetable:
                    column = 1;
                    frameRow = 7;
                    TypeCharacteristics("Vegetable", true, false, 0, 0, 0, 0, 0, true, true, true, "A very rare food to find. Worth a lot of keys, also very healthy to eat.", 10, 1);
                    plural = "vegetables";
                    break;
                case Type.truck:
                    column = 1;
                    frameRow = 8;
                    useable = true;
                    TypeCharacteristics("Truck", false, false, 0, 0, 0, 0, 0, true, true, true, "Using this item gets rid of your car and gives you a truck. The truck can hold a lot more cargo.", 100, 20);
                    plural = "trucks";
                    break;
                case Type.roachFood:
                    column = 1;
                    frameRow = 9;
                    useable = true;
                    TypeCharacteristics("Roach Food", false, false, 0, 0, 0, 0, 0, true, true, true, "Not needed, but using this will drastically increase your speed for a period of time.", 5, 2);
                    plural = "piles of roach food";
                    break;
                case Type.topHat:
                    column = 1;
                    frameRow = 10;
                    TypeCharacteristics("Top Hat", false, false, 0, 0, 0, 0, 0, true, true, true, "Sweet top hat that you can wear on your travels. Puttin' on the ritz!", 25, 1);
                    plural = "top hats";
                    break;
                case Type.map:
                    column = 1;
                    frameRow = 11;
                    TypeCharacteristics("Map", false, false, 0, 0, 0, 0, 0, true, true, true, "Maps allow you to find locations for keys. Every 50 miles traveled you will receive 3 keys. \n(Stackable Max 3)", 12, 2);
                    plural = "maps";
                    break;
                case Type.metalDetector:
                    damage = 2;
                    weapon = true;
                    column = 1;
                    frameRow = 12;
                    TypeCharacteristics("Metal Detector", false, false, 0, 0, 0, 0, 0, true, true, true, "DAMAGE : " + damage + " \nDoubles the amount of keys found using maps.", 25, 15);
                    plural = "metal detectors";
                    break;
                case Type.rope:
                    column = 1;
                    frameRow = 13;
                    battleUse = true;
                    TypeCharacteristics("Rope", false, false, 0, 0, 0, 0, 0, true, true, true, "When used in battle will disable the enemy for two turns.", 5, 3);
                    plural = "rolls of rope";
                    break;
                case Type.c4:
                    column = 1;
                    frameRow = 14;
                    battleUse = true;
                    TypeCharacteristics("C4", false, false, 0, 0, 0, 0, 0, true, true, true, "When used in combat the user sticks C4 to their weapon and hurls it at the enemy doing massive damage.", 7, 3);
                    plural = "charges of c4";
                    break;
                case Type.brassKnuckles:
                    damage = 6;
                    weapon = true;
                    column = 1;
                    frameRow = 15;
                    TypeCharacteristics("Brass Knuckles", false, false, 0, 0, 0, 0, 0, true, true, true, "DAMAGE : " + damage + " \nHas a chance of doing extra damage when user attacks.", 15, 5);
                    plural = "brass knuckles";
                    break;
                case Type.banditArmor:
                    // Armor is flagged as a weapon, so the check after the switch makes it usable
                    // and Use equips it.
                    damage = 7;
                    weapon = true;
                    column = 1;
                    frameRow = 16;
                    TypeCharacteristics("Bandit Armor", false, false, 0, 0, 0, 0, 0, true, true, true, "ARMOR : " + damage + " \nReduces damage taken when in combat. Also makes you look like fashionable bandits.", 40, 15);
                    plural = "your bandit armor";
                    break;
                case Type.bucket:
                    column = 1;
                    frameRow = 17;
                    TypeCharacteristics("Bucket", false, false, 0, 0, 0, 0, 0, true, true, true, "When going through a rain storm you the buckets will automatically give you litres of water.", 12, 5);
                    plural = "buckets";
                    break;
                case Type.crate:
                    useable = true;
                    column = 1;
                    frameRow = 18;
                    TypeCharacteristics("Crate", false, false, 0, 0, 0, 0, 0, true, true, true, "Using this item increases your maximum carrying capacity.", 37, 10);
                    plural = "crates";
                    break;
            }

            // Weapons are always usable outside a fight, which lets Use set equip.
            if (weapon == true)
            {
                useable = true;
            }
            // Any real type may be bought or stolen. The none case turns both off, so an empty
            // shop slot never offers either, and a Steal button greyed while its slot was empty is
            // made usable again here.
            if (type != Type.none)
            {
                buyAllowed = true;
                stealAllowed = true;
                if (sellingItem == true)
                {
                    bSteal.useable = true;
                    bSteal.color = Color.DarkRed;
                }
            }
            // currentFrame picks the sheet column, and frameRow becomes a pixel offset, so row 18
            // with a height of 75 becomes 1350.
            currentFrame = column;
            frameRow *= height;
        }

        public void TypeUpdate(Type newType, int newPrice)
        {
            TypeUpdate(newType);
            // The price is set after the base call. The base call resets everything else but never
            // touches price.
            price = newPrice;
        }

        /// <summary>
        /// The given count replaces whatever TypeUpdate left in quantity, for example the 1 it
        /// writes over a count of 0.
        /// </summary>
        public void TypeUpdate(Type newType, int newPrice, int newQuantity)
        {
            TypeUpdate(newType, newPrice);
            quantity = newQuantity;
        }

        public void ButtonUpdate(GameTime gameTime)
        {
            if (clickAllowed == true)
            {
                // The buttons form a two-by-two grid to the right of the row's centre. Info and
                // Discard (or Steal) share one x, and Use and Sell (or Buy) share a second x
                // further right. The top row lines up with the row's top edge and the bottom row
                // with its bottom edge.
                bInfo.location.X = location.X + frameWidth / 2 - bInfo.frameWidth + 40;
                bInfo.location.Y = location.Y - frameHeight / 2 + bInfo.frameHeight / 2;

                if (infoAllowed == true)
                {
                    bInfo.alive = true;
                }
                else
                {
                    bInfo.alive = false;
                }

                infoPanel.Update(gameTime);

                bInfo.Update(gameTime);
                if (sellingItem == false)
                {
                    if (bUse.clicked == true)
                    {
                        Use();
                    }

                    bUse.location.X = location.X + frameWidth / 2 + 45;
                    bUse.location.Y = location.Y - frameHeight / 2 + bInfo.frameHeight / 2;

                    bDiscard.location.X = location.X + frameWidth / 2 - bInfo.frameWidth + 40;
                    bDiscard.location.Y = location.Y + frameHeight / 2 - bInfo.frameHeight / 2;

                    bSell.location.X = location.X + frameWidth / 2 + 45;
                    bSell.location.Y = location.Y + frameHeight / 2 - bInfo.frameHeight / 2;

                    if (disgardAllowed == true)
                    {
                        bDiscard.alive = true;
                    }
                    else
                    {
                        bDiscard.alive = false;
                    }
                    if (useAllowed == true)
                    {
                        bUse.alive = true;
                    }
                    else
                    {
                        bUse.alive = false;
                    }
                    if (sellAllowed == true)
                    {
                        bSell.alive = true;
                    }
                    else
                    {
                        bSell.alive = false;
                    }

                    // Discard and Sell each remove one unit per click. Sell pays sellPrice first
                    // and then calls Discard(1).
                    if (disgardAllowed == true && bDiscard.clicked == true)
                    {
                        Discard(1);
                    }

                    if (sellAllowed == true && bSell.clicked == true)
                    {
                        Sell(sellPrice);
                    }

                    bDiscard.Update(gameTime);
                    bUse.Update(gameTime);
                    bSell.Update(gameTime);

                }
                else
                {
                    bBuy.location.X = location.X + frameWidth / 2 + 45;
                    bBuy.location.Y = location.Y - frameHeight / 2 + bInfo.frameHeight / 2;

                    bSteal.location.X = location.X + frameWidth / 2 - bInfo.frameWidth + 40;
                    bSteal.location.Y = location.Y + frameHeight / 2 - bInfo.frameHeight / 2;

                    // Hover state is copied into stealShow so that Draw can swap the price for the
                    // steal odds.
                    if (bSteal.mouseOver == true && stealShow == false)
                    {
                        stealShow = true;
                    }
                    else if (stealShow == true && bSteal.mouseOver == false)
                    {
                        stealShow = false;
                    }

                    if (buyAllowed == true)
                    {
                        bBuy.alive = true;
                    }
                    else
                    {
                        bBuy.alive = false;
                    }
                    if (buyAllowed == true && bBuy.clicked == true)
                    {
                        Buy();
                    }

                    if (stealAllowed == true)
                    {
                        bSteal.alive = true;
                        // The odds are the shared steal stat, plus the stat of the character at
                        // index 3, minus the price. For example, steal 50, stat 10 and price 15
                        // give 45.
                        stealPercentage = Items.steal + Items.character[3].stat - price;
                    }
                    else
                    {
                        // A row that cannot be stolen greys out Steal instead of hiding it, and
                        // TypeUpdate re-enables it for a real type.
                        bSteal.useable = false;
                    }
                    // A stolenSuccess above 0 blocks a second steal until the banner countdown
                    // ends.
                    if (stealAllowed == true && bSteal.clicked == true && stolenSuccess <= 0)
                    {
                        Steal();
                    }
                    bBuy.Update(gameTime);
                    bSteal.Update(gameTime);
                }
            }
        }

        /// <summary>
        /// Stores one row of the table in TypeUpdate. The description is wrapped once, here, so a
        /// later change of font or panel size does not rewrap it.
        /// </summary>
        public void TypeCharacteristics(string newText, bool newFood, bool newWater, int newMedic, int newMechanic, int newFighting, int newMoral, int newLuck, bool newInfo, bool newDisgard, bool newUse, string newDescription, int newSellPrice, float newWeight)
        {
            food = newFood;
            water = newWater;
            medicModifier = newMedic;
            mechanicModifier = newMechanic;
            fightingModifier = newFighting;
            moralModifier = newMoral;
            luckModifier = newLuck;
            weight = newWeight;

            sellPrice = newSellPrice;
            text = newText;
            infoAllowed = newInfo;
            disgardAllowed = newDisgard;
            useAllowed = newUse;
            description = ParseText(newDescription);
        }

        public void InfoShow()
        {
            // The panel goes below the row unless its bottom edge plus a 5-pixel gap would reach y
            // 720. For example, position.Y 600, a half height of 37 and a panel height of 80 give
            // 722, so the panel flips above.
            if (position.Y + frameHeight / 2 + infoPanel.frameHeight + 5 >= 720)
            {
                invertInfo = true;
            }
            else
            {
                invertInfo = false;
            }

            if (invertInfo == true)
            {
                // Either way, the panel is shifted 5 pixels right and kept 5 pixels away from the
                // row.
                infoPanel.location = new Vector2(location.X + 5, location.Y - frameHeight / 2 - infoPanel.frameHeight / 2 - 5);
            }
            else
            {
                infoPanel.location = new Vector2(location.X + 5, location.Y + frameHeight / 2 + infoPanel.frameHeight / 2 + 5);
            }
            // Only these X and Y follow the panel. Draw places the description from the panel's
            // own corner, not from textRectangle.
            textRectangle.X = (int)infoPanel.location.X - infoPanel.frameWidth / 2 + 35;
            textRectangle.Y = (int)infoPanel.location.Y - infoPanel.frameHeight / 2 + 35;


            if (bInfo.mouseOver == true)
            {
                showInfo = true;
            }
            else
            {
                showInfo = false;
            }
        }

        /// <summary>
        /// Greedy word wrap: words are added to the current line until the next one would exceed
        /// textRectangle.Width, and then the line is flushed with a newline. Each word keeps a
        /// trailing space, and a word wider than the limit still gets a line to itself.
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
            else
            {
                // Without a loaded font nothing can be measured, so the description is empty.
                return "";
            }
        }

        public void Discard(int discardQuantity = 1)
        {
            // Removing the last unit closes the gap. From this slot on, each slot takes the type
            // and count of the next one, and the final slot becomes none. For example, water,
            // beans, fez, none with the beans emptied becomes water, fez, none, none. If this item
            // is not one of the slots, nothing shifts.
            quantity = quantity - discardQuantity;

            if (quantity <= 0)
            {
                startMoving = false;

                for (int i = 0; i < Items.itemSlot.Length; i++)
                {
                    if (Items.itemSlot[i] == this)
                    {
                        startMoving = true;
                    }
                    if (startMoving == true)
                    {

                        if (i != Items.itemSlot.Length - 1)
                        {
                            Items.itemSlot[i].TypeUpdate(Items.itemSlot[i + 1].type);
                            // The count is copied after TypeUpdate, because TypeUpdate may have
                            // raised a zero count to 1.
                            Items.itemSlot[i].quantity = Items.itemSlot[i + 1].quantity;
                        }
                        else
                        {
                            Items.itemSlot[i].TypeUpdate(Type.none);
                        }
                    }
                }
            }

            // The carried weight is rebuilt from scratch over every slot as weight times count.
            // For example, 4 water at 0.5 and 2 wheels at 15 give 32.
            Items.weight = 0;

            foreach (Item item in Items.itemSlot)
            {
                Items.weight += item.weight * item.quantity;
            }

        }

        /// <summary>
        /// Buys the shop row's whole count for one price and leaves this shop row unchanged.
        /// Without enough keys, nothing happens.
        /// </summary>
        public void Buy()
        {
            if (Items.keys >= price)
            {
                // Filled slots are packed at the front, so a matching type is found before the
                // first empty slot. The price is paid only when the goods find a slot.
                for (int i = 0; i < Items.itemSlot.Length; i++)
                {
                    if (Items.itemSlot[i].type == type)
                    {
                        Items.keys -= price;
                        Items.itemSlot[i].quantity += quantity;
                        i = Items.itemSlot.Length;
                    }
                    else if (Items.itemSlot[i].type == Type.none)
                    {
                        Items.keys -= price;
                        Items.itemSlot[i].TypeUpdate(type);
                        Items.itemSlot[i].quantity = quantity;
                        i = Items.itemSlot.Length;
                    }
                }
            }
        }

        public void Sell(int sellingPrice)
        {
            Items.keys += sellingPrice;
            Discard(1);

        }

        public void Steal()
        {
            // Success needs a roll no higher than stealPercentage, which ButtonUpdate refreshes
            // each frame while stealing is allowed.
            roll = Items.Roll(0, 101);

            if (roll <= stealPercentage)
            {
                // This merges the goods into the first slot of the same type, or else puts them in
                // the first empty slot. The loop ends by pushing i past the end. The same rule is
                // used by Buy, and the steal counts only when the goods find a slot.
                for (int i = 0; i < Items.itemSlot.Length; i++)
                {
                    if (Items.itemSlot[i].type == type)
                    {
                        // Each successful steal lowers the shared steal stat by 5, so later odds
                        // drop by 5 points.
                        Items.steal -= 5;
                        stolenSuccess = 25;
                        Items.itemSlot[i].quantity += quantity;
                        i = Items.itemSlot.Length;
                    }
                    else if (Items.itemSlot[i].type == Type.none)
                    {
                        Items.steal -= 5;
                        stolenSuccess = 25;
                        Items.itemSlot[i].TypeUpdate(type);
                        Items.itemSlot[i].quantity = quantity;
                        i = Items.itemSlot.Length;
                    }
                }
            }
            else
            {
                // A failed roll only sets stolen. Nothing here clears it, so it stays true for
                // other code to act on.
                stolen = true;
            }
        }

        public void Use()
        {
            // Weapons, armor included, are only marked for equipping. Battle items only mark
            // themselves used, consumables apply their effect and then remove one unit, and types
            // without a case do nothing.
            if (weapon == true)
            {
                equip = true;
            }
            else
            {
                switch (type)
                {
                    case Type.senzu:
                        used = true;
                        break;
                    case Type.smoke:
                        used = true;
                        break;
                    case Type.rope:
                        used = true;
                        break;
                    case Type.c4:
                        used = true;
                        break;
                    case Type.twinky:
                        foreach (Character c in Items.character)
                        {
                            c.ChangeMood(true, 0, 0, 75);
                        }
                        Discard(1);
                        break;
                    case Type.lunarSugar:
                        foreach (Character c in Items.character)
                        {
                            c.ChangeMood(true, 0, 0, 50);
                        }
                        Discard(1);
                        break;
                    case Type.medBook:
                        Items.medical += 25;
                        Discard(1);
                        break;
                    case Type.mechBook:
                        Items.mechanical += 25;
                        Discard(1);
                        break;
                    case Type.truck:
                        Items.vehicle = "truck";
                        Discard(1);
                        break;
                    case Type.roachFood:
                        // The timer is assigned, not added to, so using roach food again restarts
                        // it at 750.
                        Items.roachFoodTimer = 750;
                        Discard(1);
                        break;
                    case Type.crate:
                        Items.weightIncrease += 25;
                        // Capacity is rebuilt from a vehicle base plus all crate bonuses: 175 for
                        // a car and 250 otherwise. Two crates in a car give 175 + 50 = 225. The
                        // truck case changes only the vehicle name and does not recompute
                        // maxWeight.
                        if (Items.vehicle == "car")
                        {
                            Items.maxWeight = 175 + Items.weightIncrease;
                        }
                        else
                        {
                            Items.maxWeight = 250 + Items.weightIncrease;
                        }
                        Discard(1);
                        break;
                }
            }
        }
    }
}
