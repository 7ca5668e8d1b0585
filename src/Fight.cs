/*
 * Runs a turn-based battle between the party and one enemy. Start rolls the enemy's stats and
 * picks the first living member as the target; Initialize sets up the slide-in; then Update is
 * called once per frame. TextChange is a message-driven state machine: each time the message timer
 * runs out or the player clicks, it reads flags such as partyAttack, enemyAttack, run,
 * playerDeath, win and lose to choose the next message and step. The action buttons and the item
 * and party overlays set those flags. Most sprites, buttons and party data are static members of
 * Items, and the result of a fight is reported through fightEnd, won and ran.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace TrailOfFearsPC
{
    class Fight
    {
        /// <summary>
        /// One shared sound cue for all hit effects. Each punch or slash method stops the previous
        /// cue at once before starting its own, so only one attack sound plays at a time.
        /// </summary>
        Cue cue;
        /// <summary>
        /// Number of enemy turns still to skip. UseItem sets it to 2 for a rope, EndTurn counts it
        /// down, and Start clears it.
        /// </summary>
        int tied;
        public bool tutorial;
        /// <summary>
        /// Both defaults are overwritten by Start before any fight logic reads them.
        /// </summary>
        int enemyDmg = 5;
        int enemyMaxHP = 100;
        /// <summary>
        /// Countdown copy of the party size, used only by the enemy HP loop in Start.
        /// </summary>
        int HCparty;

        int roll;

        bool itemsMenu;
        /// <summary>
        /// Both parts move by 5 per page and start at (0, 9). X indexes the slot whose screen
        /// position stops a page scroll, and Y + 1 is the slot checked to decide whether a next
        /// page exists.
        /// </summary>
        Vector2 itemsPage;
        /// <summary>
        /// Camera pixels per frame during a page scroll: -20 going forward, +20 going back, 0 when
        /// still.
        /// </summary>
        int iCamSpeed;
        bool iMoving;
        /// <summary>
        /// True while the intro slide-in runs. Initialize sets it, and Slide clears it once the
        /// enemy sprite reaches its spot.
        /// </summary>
        bool slide;

        public Fight()
        {
        }

        
        /// <summary>
        /// Loads every fight object, then the fonts. ParseText needs font, so this must run before
        /// any message is typed.
        /// </summary>
        public void LoadContent(ContentManager Content)
        {
            foreach (Obj o in Items.fightObjList)
            {
                o.LoadContent(Content);
            }

            font = Content.Load<SpriteFont>("Other/battleFont");
            // The rectangle's top-left corner is where messages are drawn, and its 1125-pixel
            // width is the wrap limit ParseText uses.
            TextRectangle = new Rectangle(75, 500, 1125, 300);

            compFont = Content.Load<SpriteFont>("Other/buttonFont");
            partyFont = Content.Load<SpriteFont>("Other/partyFont");
        }
        
        public void Initialize()
        {
            Items.FightInitialize();
            // While this is true, Slide runs the intro and hides the text box. The message that
            // Start leaves in text appears only once the slide ends.
            slide = true;
        }

        public void Start(string newEnemy, int newEnemyFrameRow, int newEnemyDmg,int newEnemyHp,bool newSlash)
        {
            tied = 0;

            // Base enemy damage comes from Items.Roll(5, 15). The HP formula below uses only this
            // roll, because the per-enemy bonus is added later.
            enemyDmg = Items.Roll(5, 15);
            enemyMaxHP = 0;
            HCparty = Items.partyMembers;
            // Adds 20 / enemyDmg * HCparty * 7 for each party member, counting HCparty down, and
            // counts at most 8 members. This is integer division, so tougher hitters get less HP.
            // Example with enemyDmg 7 and 3 members: 20 / 7 is 2, giving 42 + 28 + 14 = 84, plus
            // the 30 added after the loop makes 114.
            for (int i = 0; i < 8; i++)
            {
                if (HCparty > 0)
                {
                    enemyMaxHP += 20 / enemyDmg * HCparty * 7;
                    HCparty--;
                }
            }
            enemyMaxHP += 30;

            ran = false;
            smokeUsed = false;
            Sounds.SongChangeStart("fightSong");
            enemy = newEnemy;
            // Selects the enemy's row in a sprite sheet with 225-pixel rows. PlayerAttack treats
            // frameRow 225, which is newEnemyFrameRow 1, as the enemy that bats hit harder.
            Items.enemyPic.frameRow = newEnemyFrameRow * 225;
            enemyDmg += newEnemyDmg;
            // The tutorial fight always uses 15 HP and drops the rolled HP along with newEnemyHp.
            if (tutorial)
            {
                enemyMaxHP = 15;
            }
            else
            {
                enemyMaxHP += newEnemyHp;
            }

            enemySlash = newSlash;

            // Knock-outs last only one fight. living is not touched, so dead members stay dead.
            foreach (Character c in Items.character)
            {
                c.unconcious = false;
            }

            // Picks the first living member as the opening target. Setting i to 5 ends the loop.
            // If nobody is alive, whosAttacking keeps its old value.
            for (int i = 0; i < 5; i++)
            {
                if (Items.character[i].living)
                {
                    whosAttacking = i;
                    i = 5;
                }
            }
            PlayerEquals(Items.character[whosAttacking]);
            Items.fightBG.alive = true;
            Items.playerPic.alive = true;
            Items.enemyPic.alive = true;
            Items.fightBox.alive = true;
            text = enemy + " wants to fight!!";

            foreach (Button b in Items.fightButton)
            {
                b.font = font;
                b.textScale = 1.25f;
            }

            // The displayed HP starts equal to the real HP, so the enemy's bar begins full instead
            // of easing up from 0.
            enemyHP = enemyMaxHP;
            enemyActualHP = enemyHP;
            fightEnd = false;
            // initialText makes the first TextChange advance open the action panel instead of
            // running a turn.
            initialText = true;
            partyAttack = false;
            enemyAttack = false;
        }
        
        /// <summary>
        /// The order matters. Menus and animations update first, then TextChange advances the
        /// fight, then Items.FightUpdate runs. Button clicks are read last in the frame, after
        /// Items.FightUpdate.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            PartyUpdate();
            AttackUpdate();
            ItemMenuUpdate(gameTime);

            Win();
            Death();

            HealthUpdate();
            TextChange();
            Items.FightUpdate(gameTime);

            Slide();

            TextWriting(gameTime);
            // Every action is blocked while the party or item overlay is open, so one click cannot
            // start two actions.
            if (Items.fightButton[0].clicked&&!partyMenu&&!itemsMenu)
            {
                Attack();
                if (tutorial)
                {
                    // Hides the tutorial hint image that TextChange showed for the Attack step.
                    Items.stepPic[12].alive = false;
                }
            }
            if (Items.fightButton[1].clicked&&!partyMenu && !itemsMenu)
            {
                ItemMenuSart();
            }
            if (Items.fightButton[2].clicked && !partyMenu && !itemsMenu)
            {
                PartyStart();
            }
            if (Items.fightButton[3].clicked && !partyMenu && !itemsMenu)
            {
                Run();
            }
        }        
        /// <summary>
        /// Items.Draw draws the sprites. Text is added at layer depth 0.31, and the overlay text at
        /// about 0.71 to 0.72.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            Items.Draw(spriteBatch);

            // Names and HP numbers appear only after the slide-in. Panel locations are treated as
            // centres, so half the frame size is subtracted to reach the edges.
            if (!slide)
            {
                Vector2 enemyTextPos = new Vector2(Items.enemyPnl.location.X - Items.enemyPnl.frameWidth / 2, Items.enemyPnl.location.Y - Items.enemyPnl.frameHeight / 2 - 75);
                Vector2 playerTextPos = new Vector2(Items.playerPnl.location.X - Items.playerPnl.frameWidth / 2 + 150, Items.playerPnl.location.Y - Items.playerPnl.frameHeight / 2);
                Vector2 healthTextPos = new Vector2(Items.playerPnl.location.X +45, Items.playerPnl.location.Y +23f);
                spriteBatch.DrawString(font, enemy, enemyTextPos, Color.Black, 0, Vector2.Zero, 1f, SpriteEffects.None, 0.31f);
                spriteBatch.DrawString(font, player, playerTextPos, Color.Black, 0, Vector2.Zero, 1f, SpriteEffects.None, 0.31f);
                // Current and maximum HP are drawn as two separate numbers on either side of a
                // fixed point on the player panel.
                spriteBatch.DrawString(font, HP + "", new Vector2(healthTextPos.X-75, healthTextPos.Y), Color.Black, 0, Vector2.Zero, 1f, SpriteEffects.None, 0.31f);
                spriteBatch.DrawString(font, maxHP + "", new Vector2(healthTextPos.X +50, healthTextPos.Y), Color.Black, 0, Vector2.Zero, 1f, SpriteEffects.None, 0.31f);
                
            }

            // typedText grows a few characters each frame in TextWriting, which gives the
            // typewriter effect.
            if (typedText != null && TextBoxOn == true)
            {
                spriteBatch.DrawString(font, typedText, new Vector2(TextRectangle.X, TextRectangle.Y), Color.Black, 0, Vector2.Zero, 1f, SpriteEffects.None, 0.31f);
            }

            if (itemsMenu)
            {
                spriteBatch.DrawString(compFont, "INVENTORY", new Vector2(640, 50), Color.White, 0, compFont.MeasureString("INVENTORY") / 2, 2f, SpriteEffects.None, 0.71f);
                spriteBatch.DrawString(compFont, "Keys:   " + Items.keys + "\nWeight: " + Items.weight + " / " + Items.maxWeight, new Vector2(850, 30), Color.DarkGreen, 0, Vector2.Zero, 1f, SpriteEffects.None, 0.72f);
                
            }

            if (partyMenu)
            {
                // Each column is 200 pixels wide. Columns map to character indexes 3, 2, 4, 1, 0
                // from left to right, and only loop values 0 to 4 pick a character.
                for (int i = 0; i < Items.character.Length; i++)
                {
                    Character character = null;
                    if (i == 0)
                    {
                        character = Items.character[3];
                    }
                    else if (i == 1)
                    {
                        character = Items.character[2];
                    }
                    else if (i == 2)
                    {
                        character = Items.character[4];
                    }
                    else if (i == 3)
                    {
                        character = Items.character[1];
                    }
                    else if (i == 4)
                    {
                        character = Items.character[0];
                    }
                    spriteBatch.DrawString(partyFont, "STATUS:", new Vector2(i * 200 + 150, 410), Color.Black, 0, Vector2.Zero, 1f, SpriteEffects.None, 0.71f);
                    // Unconscious is checked before dead, so a member with both flags shows as
                    // UNCONSCIOUS.
                    if (character.unconcious)
                    {
                        spriteBatch.DrawString(partyFont, "UNCONSCIOUS", new Vector2(i * 200 + 240, 450), Color.Red, 0, partyFont.MeasureString("UNCONSCIOUS") / 2, .9f, SpriteEffects.None, 0.71f);
                    }
                    else if (!character.living)
                    {
                        spriteBatch.DrawString(partyFont, "DEAD", new Vector2(i * 200 + 240, 450), Color.Red, 0, partyFont.MeasureString("DEAD") / 2, .9f, SpriteEffects.None, 0.71f);
                    }
                    else
                    {
                        spriteBatch.DrawString(partyFont, "CONSCIOUS", new Vector2(i * 200 + 240, 450), Color.Black, 0, partyFont.MeasureString("CONSCIOUS") / 2, .9f, SpriteEffects.None, 0.71f);
                    }
                    spriteBatch.DrawString(partyFont, "WEAPON:", new Vector2(i * 200 + 150, 470), Color.Black, 0, Vector2.Zero, 1f, SpriteEffects.None, 0.71f);
                    if (character.weapon.type != Item.Type.none)
                    {
                        spriteBatch.DrawString(partyFont, character.weapon.text, new Vector2(i * 200 + 240, 510), Color.Black, 0, partyFont.MeasureString(character.weapon.text) / 2, .9f, SpriteEffects.None, 0.71f);
                    }
                    else
                    {
                        spriteBatch.DrawString(partyFont, "NONE", new Vector2(i * 200 + 240, 510), Color.Black, 0, partyFont.MeasureString("NONE") / 2, .9f, SpriteEffects.None, 0.71f);
                    }
                }
            }
        }

        /// <summary>
        /// Each frame during the intro, moves the player sprite 10 pixels left and the enemy 10
        /// pixels right. When the enemy reaches x 900, it shows the panels and bars and starts
        /// typing the opening message. It also resets textTimer and initialText, so the first
        /// advance waits a full period after the slide ends.
        /// </summary>
        public void Slide()
        {
            if (slide)
            {
                TextBoxOn = false;
                int enemyS = 10;
                int playerS = 10;
                Items.playerPic.location.X -= playerS;
                Items.enemyPic.location.X += enemyS;
                if (Items.enemyPic.location.X >= 900)
                {
                    TextBoxOn = true;
                    slide = false;
                    Items.playerPnl.alive = true;
                    Items.enemyPnl.alive = true;
                    TextBoxDraw(text);
                    Items.enemyHP.alive = true;
                    Items.playerHP.alive = true;
                    textTimer = 0;
                    initialText = true;
                }
            }
        }

        SpriteFont font;
        public string enemy;
        public int enemyFrameRow;
        public string player;
        int textTimer;

        string text;
        bool TextBoxOn;
        /// <summary>
        /// Milliseconds per typed character. 0 makes TextWriting show the whole message at once.
        /// </summary>
        int delayInMilliseconds;
        bool isDoneDrawing;
        string parsedText;
        string TextBoxText;
        Rectangle TextRectangle;
        string typedText;
        /// <summary>
        /// Fractional count of characters shown so far. Its integer part is the length of
        /// typedText.
        /// </summary>
        double typedTextLength;

        bool initialText;
        bool partyAttack;
        bool enemyAttack;
        int whosAttacking;
        int dmg;
        /// <summary>
        /// actualHP is the smoothed value the bar shows. HP is the real value, and HealthUpdate
        /// moves actualHP toward it.
        /// </summary>
        float actualHP;
        int HP;
        int maxHP;
        float enemyActualHP;
        int enemyHP;
        bool enemySlash;
        public bool fightEnd;
        bool playerDeath;
        bool playerSlideDown;
        bool playerSlideRight;
        /// <summary>
        /// The party member currently taking the enemy's hits. UseItem and EndTurn read its weapon
        /// and HP, and PlayerEquals sets it.
        /// </summary>
        Character fighter;
        public bool lose;
        public bool win;
        /// <summary>
        /// textTimer counts Update calls. At 150 calls or on a click, it resets and does exactly
        /// one step. The branches run in a fixed order: the opening message, finishing a loss,
        /// finishing a win, then fight checks. Enemy defeat is checked before the target's HP, so
        /// an enemy killed during an exchange wins even if the target is also down.
        /// </summary>
        public void TextChange()
        {
            textTimer++;
            if (textTimer >= 150 || Items.player.click)
            {
                textTimer = 0;
                if (initialText)
                {
                    if (tutorial)
                    {
                        Items.stepPic[12].alive = true;
                    }
                    initialText = false;
                    ActionPanelOn();
                }
                else if (lose)
                {
                    // The loss message has already been shown, so this advance ends the fight with
                    // won false.
                    fightEnd = true;
                    won = false;
                    lose = false;
                }
                else if (win)
                {
                    fightEnd = true;
                    won = true;
                    win = false;
                }
                else
                {
                    // Only sets up the victory message and the win flag. The next advance reaches
                    // the win branch and sets fightEnd and won.
                    if (enemyHP <= 0)
                    {
                        win = true;
                        text = enemy + " has been defeated!";
                        TextBoxDraw(text);
                    }
                    else if (playerDeath)
                    {
                        // 5 means no member is left standing. Otherwise the loop picks the first
                        // member who is both living and conscious.
                        int whoDies = 5;
                        for (int i = 0; i < 5; i++)
                        {
                            if (Items.character[i].living&&!Items.character[i].unconcious)
                            {
                                whoDies = i;
                                i = 5;
                            }
                        }
                        if (whoDies == 5)
                        {
                            lose = true;
                            text = "Everyone in your party has been defeated.";
                        }
                        else
                        {
                            // PlayerEquals resets HP to the new target's full hp and starts its
                            // slide-in animation.
                            PlayerEquals(Items.character[whoDies]);
                            text = player + " is now the target of " + enemy + "'s attacks.";
                        }

                        TextBoxDraw(text);
                        playerDeath = false;
                    }
                    else if (HP <= 0)
                    {
                        // Marks the target as knocked out, then sets playerDeath so the next
                        // advance picks a new target or ends the fight. playerSlideDown starts the
                        // sink-away animation in Death.
                        fighter.unconcious = true;
                        text = player + " has been knocked unconscious.";
                        TextBoxDraw(text);
                        playerDeath = true;
                        playerSlideDown = true;
                    }
                    else if (partyAttack)
                    {
                        // The party attacks one member per text advance, passing over members who
                        // are dead or knocked out. Once the index passes 4, the turn passes to the
                        // enemy.
                        while (whosAttacking <= 4 && (!Items.character[whosAttacking].living || Items.character[whosAttacking].unconcious))
                        {
                            whosAttacking++;
                        }
                        if (whosAttacking <= 4)
                        {
                            PlayerAttack(Items.character[whosAttacking]);
                            whosAttacking++;
                        }
                        else
                        {
                            partyAttack = false;
                            EndTurn();
                        }
                    }
                    else if (enemyAttack)
                    {
                        // The enemy's message has been read, so control goes back to the player.
                        enemyAttack = false;
                        ActionPanelOn();
                    }
                    else if (run)
                    {
                        // A successful run ends the fight with ran set. A failed one gives the
                        // enemy a turn, and EndTurn's enemyAttack flag reopens the panel on the
                        // following advance.
                        if (runSuccessful)
                        {
                            fightEnd = true;
                            runSuccessful = false;
                            ran = true;
                        }
                        else
                        {
                            EndTurn();
                        }
                        run = false;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the action panel and hides the message box. In the tutorial every button is shown
        /// but only Attack can be used, and only its text colour is reset. Otherwise all four
        /// buttons are enabled and reset to black.
        /// </summary>
        public void ActionPanelOn()
        {
            if (tutorial)
            {
                Items.actionPnl.alive = true;
                TextBoxOn = false;
                foreach (Button b in Items.fightButton)
                {
                    b.alive = true;
                    b.useable = false;
                }
                Items.fightButton[0].useable = true;
                Items.fightButton[0].textColor = Color.Black;
            }
            else
            {
                Items.actionPnl.alive = true;
                TextBoxOn = false;
                foreach (Button b in Items.fightButton)
                {
                    b.alive = true;
                    b.useable = true;
                    b.textColor = Color.Black;
                }
            }
        }
        /// <summary>
        /// Hides the panel and its buttons and shows the message box again, ready for the action's
        /// message.
        /// </summary>
        public void ActionPanelOff()
        {
            Items.actionPnl.alive = false;
            TextBoxOn = true;
            foreach (Button b in Items.fightButton)
            {
                b.alive = false;
            }
        }
        /// <summary>
        /// Makes the given character the enemy's target. It copies the name and hp, starting HP and
        /// the shown bar at full. It picks the sprite row, which is 250 pixels per charNumber, and
        /// sets playerSlideRight so Death slides the sprite in.
        /// </summary>
        public void PlayerEquals(Character character)
        {
            playerSlideRight = true;
            Items.playerPic.frameRow = character.charNumber * 250;
            player = character.name;
            maxHP = character.hp;
            HP = maxHP;
            actualHP = HP;
            fighter = character;
        }

        /// <summary>
        /// Starts typing a new message. It clears the typing state and sets 25 ms per character. At
        /// about 16.7 ms per frame, that is roughly two characters every three frames.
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
        /// Greedy word wrap. Each word is measured together with the current line, and a newline is
        /// added before a word that would cross the box width. Every word keeps a trailing space.
        /// Splitting on single spaces means doubled spaces produce empty words, and a word wider
        /// than the box is never broken.
        /// </summary>
        public string ParseText(string write)
        {
            string modifiedText = string.Empty;
            string finalText = string.Empty;
            string[] wordsInText = write.Split(' ');

            foreach (string eachWord in wordsInText)
            {
                if (font.MeasureString(modifiedText + eachWord).Length() > TextRectangle.Width)
                {
                    finalText += modifiedText + '\n';
                    modifiedText = string.Empty;
                }
                modifiedText += eachWord + ' ';
            }
            finalText += modifiedText;
            return finalText;
        }
        /// <summary>
        /// Adds elapsed ms divided by the delay to the typed length. For example, a 40 ms frame at
        /// 25 ms per character adds 1.6. At the end it clamps to the full length and marks typing
        /// done. The cast to int floors, so a partly earned character waits for the next frame.
        /// </summary>
        public void TextWriting(GameTime gameTime)
        {
            if (TextBoxOn == true)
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

        bool run;
        public bool runSuccessful;

        bool usedItem;
        Item itemUsed;
        public bool won;

        bool partyMenu;
        SpriteFont compFont;
        SpriteFont partyFont;

        bool smokeUsed;
        public bool ran;
        /// <summary>
        /// Starts the party's attack round. TextChange advances on Items.player.click, so the flag
        /// is cleared before the new message starts. The tutorial uses only
        /// Items.tutorialCharacter. Otherwise the first living, conscious member attacks now, and
        /// the index moves past it so TextChange's loop continues with the next member.
        /// </summary>
        public void Attack()
        {
            if (tutorial)
            {
                Items.player.click = false;
                ActionPanelOff();
                partyAttack = true;
                PlayerAttack(Items.tutorialCharacter);
            }
            else
            {
                Items.player.click = false;
                ActionPanelOff();
                partyAttack = true;
                whosAttacking = 0;
                for (int i = whosAttacking; i < 5; i++)
                {
                    if (Items.character[i].living && !Items.character[i].unconcious)
                    {
                        whosAttacking = i;
                        i = 5;
                    }
                }
                PlayerAttack(Items.character[whosAttacking]);
                whosAttacking++;
            }
        }
        /// <summary>
        /// dmg is the character's base damage plus the weapon's damage, then it is subtracted from
        /// enemyHP. Bandit armor sits in the weapon slot but adds nothing and counts as a punch. A
        /// wand deals 0. A sabre, Ralem's sword or sword plays the slash effect, and other weapons
        /// play the punch effect. Resetting textTimer gives the message a full display period.
        /// </summary>
        public void PlayerAttack(Character character)
        {
            textTimer = 0;
            dmg = character.damage + character.weapon.damage;
            if(character.weapon.type==Item.Type.banditArmor)
            {
                dmg = character.damage;
            }
            if (character.weapon.type == Item.Type.none || character.weapon.type == Item.Type.banditArmor)
            {
                text = character.name + " punches " + enemy + " and does " + dmg + " damage.";
                EnemyPunch();
            }
            else if (character.weapon.type == Item.Type.wand)
            {
                dmg = 0;
                text = character.name + " flails " + character.hisHer + " arm around holding a stick in " + character.hisHer + " hand.";
            }
            else
            {
                if (character.weapon.type == Item.Type.sabre || character.weapon.type == Item.Type.RalemsSword || character.weapon.type == Item.Type.sword)
                {
                    EnemySlash();
                }
                else
                {
                    EnemyPunch();
                }
                // Bats get +2 only against the enemy on sprite row 225. The bonus is part of dmg,
                // so the message shows the raised total.
                if (Items.enemyPic.frameRow == 225 && character.weapon.type == Item.Type.bat)
                {
                    dmg += 2;
                    text = character.name + " does bonus damage to " + enemy + " with a " + character.weapon.text + " doing " + dmg + " dmg.";
                }
                else if (character.weapon.type == Item.Type.brassKnuckles)
                {
                    // On Roll(0, 5) of 4 or more, brass knuckles take 5 extra directly off
                    // enemyHP, on top of dmg. For example, base 3 plus knuckles 4 gives 7, and a
                    // good roll makes it 12.
                    int bonusDmg = 5;
                    int roll = Items.Roll(0, 5);
                    if (roll >= 4)
                    {
                        text = character.name + " hits with both fists and does " + dmg + " + " + bonusDmg + " damage.";
                        enemyHP -= bonusDmg;
                    }
                    else
                    {
                        text = character.name + " attacks " + enemy + " with " + character.weapon.text + " and does " + dmg + " damage.";
                    }
                }
                else
                {
                    text = character.name + " attacks " + enemy + " with a " + character.weapon.text + " and does " + dmg + " damage.";
                }
            }
            enemyHP -= dmg;

            TextBoxDraw(text);
        }
        /// <summary>
        /// Runs one of two player-sprite animations each frame. Sinking has priority over sliding
        /// in. A knocked-out sprite drops 10 pixels per frame until y 720, then is parked
        /// off-screen at (-200, 340). From there, the slide-in started by PlayerEquals moves it
        /// right 10 pixels per frame until x 380.
        /// </summary>
        public void Death()
        {
            if (playerSlideDown)
            {
                Items.playerPic.location.Y += 10;
                if (Items.playerPic.location.Y >= 720)
                {
                    playerSlideDown = false;
                    int whoDies=5;
                    for (int i = 0; i < 5; i++)
                    {
                        if (Items.character[i].living&&!Items.character[i].unconcious)
                        {
                            whoDies = i;
                            i = 5;
                        }
                    }
                    Items.playerPic.location = new Vector2(-200, 340);
                }
            }
            else if (playerSlideRight)
            {
                Items.playerPic.location.X += 10;
                if (Items.playerPic.location.X >= 380)
                {
                    playerSlideRight = false;
                }
            }
        }
        /// <summary>
        /// Runs the enemy's turn and sets enemyAttack, so the next TextChange advance returns
        /// control to the player. While tied is above 0, the enemy skips the attack. With tied at
        /// 2, the first skip says it tries to break free and the second says it breaks free,
        /// leaving tied at 0.
        /// </summary>
        public void EndTurn()
        {
            textTimer = 0;
            enemyAttack = true;
            if (tied > 0)
            {
                if (tied == 1)
                {
                    text = enemy + " is unable to attack, but breaks free from the rope.";
                }
                else
                {
                    text = enemy + " is unable to attack and tries to break free from the rope. ";
                }
                tied--;
            }
            else
            {
                int enemyDamage = enemyDmg;
                // Bandit armor reduces each hit by the armor's damage value, with a floor of 2.
                // For example, enemyDmg 12 with armor 5 deals 7, and armor 11 gives 1, which is
                // raised to 2. The roll's modifiers are applied after this reduction.
                if (fighter.weapon.type == Item.Type.banditArmor)
                {
                    enemyDamage -= fighter.weapon.damage;
                    if (enemyDamage < 2)
                    {
                        enemyDamage = 2;
                    }
                }
                int dice = Items.Roll(0, 20);
                // The enemy's attack depends on a roll. A roll of 18 or more adds 7 damage, 17
                // misses, 16 takes off 4 but never goes below 0, and anything else deals normal
                // damage.
                if (dice >= 18)
                {
                    int criticalDamage = enemyDamage + 7;
                    text = enemy + " crits " + player + " and does " + criticalDamage + " damage.";
                    HP -= criticalDamage;
                    if (enemySlash)
                    {
                        PlayerSlash();
                    }
                    else
                    {
                        PlayerPunch();
                    }
                }
                else if (dice == 17)
                {
                    text = enemy + " attacks " + player + " but misses.";
                }
                else if (dice == 16)
                {
                    // For example, enemyDamage 3 on a 16 gives Math.Max(-1, 0), which is 0. The
                    // other cases do not clamp, so HP can drop below 0 until HealthUpdate clamps
                    // it.
                    int lowDamage = Math.Max(enemyDamage - 4, 0);
                    text = enemy + " attacks " + player + " but barely hits doing " + lowDamage + " damage.";
                    HP -= lowDamage;
                    if (enemySlash)
                    {
                        PlayerSlash();
                    }
                    else
                    {
                        PlayerPunch();
                    }
                }
                else
                {
                    text = enemy + " attacks " + player + " and does " + enemyDamage + " damage.";
                    HP -= enemyDamage;
                    if (enemySlash)
                    {
                        PlayerSlash();
                    }
                    else
                    {
                        PlayerPunch();
                    }
                }
            }
            TextBoxDraw(text);
        }
        /// <summary>
        /// Each frame, moves the shown HP toward the real HP by 0.2 for the player and 0.6 for the
        /// enemy. It stops once within one step, so the bar can settle slightly off the exact
        /// value. HP is clamped at 0 after the bar maths, so Draw never shows a negative number,
        /// while TextChange still sees HP &lt;= 0.
        /// </summary>
        public void HealthUpdate()
        {
            float getSmall = .2f;
            float getSmall2 = .6f;
            if (HP < actualHP - getSmall)
            {
                actualHP -= getSmall;
            }
            else if (HP > actualHP + getSmall)
            {
                actualHP += getSmall;
            }
            if (enemyHP < enemyActualHP - getSmall2)
            {
                enemyActualHP -= getSmall2;
            }
            else if (enemyHP > enemyActualHP + getSmall2)
            {
                enemyActualHP += getSmall2;
            }
            // The bar width is the texture width scaled by shown HP over max HP. For example, with
            // a 200-pixel texture and 25 of 50 HP, the width is 100. The centre shifts by half the
            // lost width (50 here), which keeps one end of the bar fixed.
            Items.playerHP.frameWidth = (int)(actualHP * Items.playerHP.texture.Width) / maxHP;
            Items.playerHP.location.X = (Items.playerPnl.location.X + 77) - (Items.playerHP.texture.Width - (actualHP * Items.playerHP.texture.Width) / maxHP) / 2;

            Items.enemyHP.frameWidth = (int)(enemyActualHP * Items.enemyHP.texture.Width) / enemyMaxHP;
            Items.enemyHP.location.X = (Items.enemyPnl.location.X - 3) - (Items.enemyHP.texture.Width - (enemyActualHP * Items.enemyHP.texture.Width) / enemyMaxHP) / 2;

            if (HP < 0)
            {
                HP = 0;
            }
        }
        /// <summary>
        /// After victory, sinks the enemy sprite 10 pixels per frame. It is hidden once its bottom
        /// edge reaches the bottom of the player panel.
        /// </summary>
        public void Win()
        {
            if (win)
            {
                Items.enemyPic.location.Y += 10;
                if (Items.enemyPic.location.Y + Items.enemyPic.frameHeight / 2 >= Items.playerPnl.location.Y + Items.playerPnl.frameHeight / 2)
                {
                    Items.enemyPic.alive = false;
                }
            }
        }
        /// <summary>
        /// The escape succeeds only when the roll equals 3. Without smoke it is a plain
        /// Items.Roll(1, 4). With smoke, a Roll(1, 10) of 4 or more is turned into 3 and anything
        /// lower into 1, so escape becomes much more likely. TextChange later ends the fight or
        /// hands the turn to the enemy.
        /// </summary>
        public void Run()
        {
            ActionPanelOff();
            run = true;
            roll = Items.Roll(1, 4);
            if (smokeUsed)
            {
                roll = Items.Roll(1, 10);
                if (roll >= 4)
                {
                    roll = 3;
                }
                else
                {
                    roll = 1;
                }
            }
            if (roll == 3)
            {
                text = "You successfully escape the clutches of " + enemy + ".";
                runSuccessful = true;
            }
            else
            {
                text = "You were not able to escape.";
            }
            TextBoxDraw(text);
            textTimer = 0;
        }
        /// <summary>
        /// Closes the inventory overlay. It resets the camera scroll used for paging, brings back
        /// the action panel, and hides the background, the paging buttons and every slot.
        /// </summary>
        public void ItemMenuEnd()
        {
            Items.Camera = Vector2.Zero;
            ActionPanelOn();
            Items.ItemsBG.alive = false;
            for (int i = 0; i < Items.iButton.Length; i++)
            {
                Items.iButton[i].alive = false;
            }
            for (int i = 0; i < Items.itemSlot.Length; i++)
            {
                Items.itemSlot[i].alive = false;
            }
            itemsMenu = false;
        }
        /// <summary>
        /// Item slots are updated every frame, even with the menu closed. Any slot flagged used is
        /// applied through UsedItem and then unflagged, so each use is handled once.
        /// </summary>
        public void ItemMenuUpdate(GameTime gameTime)
        {
            foreach (Item i in Items.itemSlot)
            {
                i.Update(gameTime);
                if (i.used)
                {
                    UsedItem(i);
                    i.used = false;
                }
            }
            foreach (Button b in Items.iButton)
            {
                b.Update(gameTime);
            }
            if (itemsMenu)
            {
                // Paging buttons are hidden while a scroll runs. Back shows only when not on the
                // first page.
                if (itemsPage.X > 0 && !iMoving)
                {
                    Items.iButton[1].alive = true;
                }
                else
                {
                    Items.iButton[1].alive = false;
                }
                // Next shows only if slot itemsPage.Y + 1 lies below the last index and holds an
                // item, so empty pages cannot be reached.
                if (itemsPage.Y + 1 < Items.itemSlot.Length - 1 && Items.itemSlot[(int)itemsPage.Y + 1].type != Item.Type.none && !iMoving)
                {
                    Items.iButton[0].alive = true;
                }
                else
                {
                    Items.iButton[0].alive = false;
                }

                if (Items.iButton[2].clicked)
                {
                    ItemMenuEnd();
                    Items.Camera = Vector2.Zero;
                }

                // Moves one page of 5 slots and scrolls the camera 20 pixels per frame. The scroll
                // ends when the page's first slot reaches x 300 or less going forward, or x 250 or
                // more going back.
                if (Items.iButton[0].clicked)
                {
                    itemsPage += new Vector2(5, 5);
                    iMoving = true;
                    iCamSpeed = -20;
                }
                else if (Items.iButton[1].clicked)
                {
                    itemsPage -= new Vector2(5, 5);
                    iMoving = true;
                    iCamSpeed = 20;
                }
                if (iMoving)
                {
                    Items.Camera.X += iCamSpeed;
                    if (iCamSpeed < 0 && Items.itemSlot[(int)itemsPage.X].position.X <= 300 || iCamSpeed > 0 && Items.itemSlot[(int)itemsPage.X].position.X >= 250)
                    {
                        iCamSpeed = 0;
                        iMoving = false;
                    }
                }
            }
        }
        /// <summary>
        /// Opens the inventory overlay on page (0, 9) unless the party screen is open. It hides the
        /// action panel and sets trailSpeed to 0.
        /// </summary>
        public void ItemMenuSart()
        {
            if (!partyMenu)
            {
                ActionPanelOff();
                itemsMenu = true;
                Items.trailSpeed = 0;
                Items.ItemsBG.alive = true;
                itemsPage = new Vector2(0f, 9f);
                for (int i = 0; i < Items.iButton.Length; i++)
                {
                    Items.iButton[i].alive = true;
                }
                for (int i = 0; i < Items.itemSlot.Length; i++)
                {
                    Items.itemSlot[i].alive = true;
                }
            }
        }

        /// <summary>
        /// Using an item takes the turn of the first living, conscious member. partyAttack is set,
        /// so TextChange then lets the remaining members attack before the enemy's turn.
        /// </summary>
        public void UsedItem(Item newItemUsed)
        {
            itemUsed = newItemUsed;
            ItemMenuEnd();
            Items.player.click = false;
            ActionPanelOff();
            partyAttack = true;
            whosAttacking = 0;
            for (int i = whosAttacking; i < 5; i++)
            {
                if (Items.character[i].living && !Items.character[i].unconcious)
                {
                    whosAttacking = i;
                    i = 5;
                }
            }
            UseItem(Items.character[whosAttacking]);
            whosAttacking++;
        }
        /// <summary>
        /// Applies the chosen item for character c. A senzu heals the current target, fighter, to
        /// full, even when c is someone else. Smoke sets the flag Run checks. A rope sets tied so
        /// the enemy skips its next two turns. C4 deals 40 damage and unequips c's weapon. Without
        /// a weapon, the C4 is kept but the turn is still used.
        /// </summary>
        public void UseItem(Character c)
        {
            if (itemUsed.type == Item.Type.senzu)
            {
                HP = fighter.hp;
                if (fighter != c)
                {
                    text = c.name + " used a " + itemUsed.text + " to fully heal " + fighter.name + ".";
                }
                else
                {
                    text = c.name + " used a " + itemUsed.text + " to fully heal.";
                }
                itemUsed.Discard(1);
            }
            else if (itemUsed.type == Item.Type.smoke)
            {
                text = c.name + " used a smoke grenade making escaping much easier.";
                smokeUsed = true;
                itemUsed.Discard(1);
            }
            else if (itemUsed.type == Item.Type.rope)
            {
                text = c.name + " managed to tie " + enemy + " up with rope.";
                tied = 2;
                itemUsed.Discard(1);
            }
            else if (itemUsed.type == Item.Type.c4)
            {
                if (c.weapon.type != Item.Type.none)
                {
                    dmg = 40;
                    text = c.name + " put the C4 on " + c.hisHer + " weapon and hurled it doing " + dmg + " damage.";
                    EnemyPunch();
                    enemyHP -= dmg;
                    itemUsed.Discard(1);
                    c.Equip(Item.Type.none);
                }
                else
                {
                    text = c.name + " does not have a weapon to attach the C4 to.";
                }
            }
            textTimer = 0;
            TextBoxDraw(text);
        }

        /// <summary>
        /// Shows the party status overlay and hides the action buttons. It does nothing while the
        /// inventory is open.
        /// </summary>
        public void PartyStart()
        {
            if (!itemsMenu)
            {
                partyMenu = true;
                foreach (Button b in Items.fightButton)
                {
                    b.alive = false;
                }
                Items.partyBG.alive = true;
                Items.partyButton.alive = true;
            }
        }
        public void PartyUpdate()
        {
            if (partyMenu)
            {
                if (Items.partyButton.clicked)
                {
                    PartyEnd();
                }
            }
        }
        /// <summary>
        /// Closes the party overlay by showing all four action buttons again. Their useable flags
        /// are left as they were.
        /// </summary>
        public void PartyEnd()
        {
            partyMenu = false;
            foreach (Button b in Items.fightButton)
            {
                b.alive = true;
            }
            Items.partyBG.alive = false;
            Items.partyButton.alive = false;
        }

        /// <summary>
        /// When an attack effect reaches its frame count, it is hidden and rewound to frame 0,
        /// ready for the next hit to replay it.
        /// </summary>
        public void AttackUpdate()
        {
            if (Items.attackSpriteEnemy.currentFrame == Items.attackSpriteEnemy.frames)
            {
                Items.attackSpriteEnemy.alive = false;
                Items.attackSpriteEnemy.currentFrame = 0;
            }
            if (Items.attackSpritePlayer.currentFrame == Items.attackSpritePlayer.frames)
            {
                Items.attackSpritePlayer.alive = false;
                Items.attackSpritePlayer.currentFrame = 0;
            }
        }
        /// <summary>
        /// A punch effect drawn on the enemy, played when the party hits it. Resetting the timer
        /// and calling UpdateSprite restarts the animation from the start.
        /// </summary>
        public void EnemyPunch()
        {
            if (cue != null)
            {
                cue.Stop(AudioStopOptions.Immediate);
            }
            cue = Sounds.soundBank.GetCue("punch");
            cue.Play();
            Items.attackSpriteEnemy.timer = 0;
            Items.attackSpriteEnemy.UpdateSprite(200, 300, 0, 60, Items.attackSpriteEnemy.color, 0, 4, Items.attackSpriteEnemy.effect);
            Items.attackSpriteEnemy.alive = true;
        }
        /// <summary>
        /// The blade version of the enemy-side hit effect, with the sword sound and a different
        /// sprite setup.
        /// </summary>
        public void EnemySlash()
        {
            if (cue != null)
            {
                cue.Stop(AudioStopOptions.Immediate);
            }
            cue = Sounds.soundBank.GetCue("sword");
            cue.Play();
            Items.attackSpriteEnemy.timer = 0;
            Items.attackSpriteEnemy.UpdateSprite(200, 350, 250, 60, Items.attackSpriteEnemy.color, 0, 5, Items.attackSpriteEnemy.effect);
            Items.attackSpriteEnemy.alive = true;
        }
        /// <summary>
        /// The hit effect drawn on the player sprite when the enemy lands a non-blade attack.
        /// </summary>
        public void PlayerPunch()
        {
            if (cue != null)
            {
                cue.Stop(AudioStopOptions.Immediate);
            }
            cue = Sounds.soundBank.GetCue("punch");
            cue.Play();
            Items.attackSpritePlayer.timer = 0;
            Items.attackSpritePlayer.UpdateSprite(200, 300, 0, 60, Items.attackSpritePlayer.color, 0, 4, Items.attackSpritePlayer.effect);
            Items.attackSpritePlayer.alive = true;
        }
        /// <summary>
        /// The player-side effect used when enemySlash is set for this enemy.
        /// </summary>
        public void PlayerSlash()
        {
            if (cue != null)
            {
                cue.Stop(AudioStopOptions.Immediate);
            }
            cue = Sounds.soundBank.GetCue("sword");
            cue.Play();
            Items.attackSpritePlayer.timer = 0;
            Items.attackSpritePlayer.UpdateSprite(200, 350, 250, 60, Items.attackSpritePlayer.color, 0, 5, Items.attackSpritePlayer.effect);
            Items.attackSpritePlayer.alive = true;
        }

    }
}
