/*
 * Runs the game loop as a state machine that sends each update and draw to one screen object
 * picked by gameState. Each XStart method resets the shared object lists, prepares its screen and
 * switches state. Each XUpdate method ticks its screen and then reads the flags that screen raised
 * to choose the next transition. Update does nothing until the storage device picked in PromptMe
 * is ready and LoadData has run once. Saved progress and screen resolution go through LoadData and
 * SaveData, which must keep the same line order.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using EasyStorage;

namespace TrailOfFearsPC
{
    public class Game1 : Game
    {
        /// <summary>
        /// The back buffer starts at 1280x720; TitleUpdate and ResChange later resize it from
        /// Items.Window.
        /// </summary>
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// Holds the last "save" cue so OptionsUpdate can tell whether that sound is still playing.
        /// </summary>
        Cue cue;
        /// <summary>
        /// Stays false until the save device is ready and LoadData has run once; Update runs no
        /// screen logic before then.
        /// </summary>
        bool initLoad = false;
        /// <summary>
        /// Keeps the last keyboard text across frames; CharacterSelectUpdate writes it into the
        /// selected character's name whenever it is non-null.
        /// </summary>
        string result = null;
        /// <summary>
        /// The fixed 1280x720 play area. Initialize copies it into Items.Window, and AdjustRes
        /// changes that copy.
        /// </summary>
        Rectangle window = new Rectangle(0, 0, 1280, 720);
        /// <summary>
        /// Cleared when B is held while the on-screen keyboard is open, so the finished text is
        /// thrown away.
        /// </summary>
        public bool useKeyboardResult = false;
        /// <summary>
        /// Non-null while a keyboard prompt is pending; GetKeyboardInput polls it and sets it back
        /// to null once the prompt is done.
        /// </summary>
        public IAsyncResult KeyboardResult = null;
        /// <summary>
        /// Four black bars drawn just outside the 1280x720 play area; their sizes are set in
        /// Initialize and their positions in Draw.
        /// </summary>
        Rectangle[] boarder = new Rectangle[4];
        enum GameState
        {
            Title,
            Trail,
            GetAway,
            Menu,
            Fight,
            CharacterSelect,
            Hunt,
            Options,
            Tutorial,
        }
        GameState gameState;
        IAsyncSaveDevice saveDevice;
        Trail Trail;
        Title Title;
        GetAway GetAway;
        Menu Menu;
        Fight Fight;
        Tutorial Tutorial;
        CharacterSelect CharacterSelect;
        Hunt Hunt;
        Options Options;

        public Game1()
        {
            // GraphicsDeviceManager must be built in the constructor, before Initialize, so the
            // back buffer settings below apply when the device is created.
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferMultiSampling = true;
            // MonoGame asks for 32 samples, which no display offers; XNA picked a supported count.
            graphics.PreparingDeviceSettings += (s, e) => e.GraphicsDeviceInformation.PresentationParameters.MultiSampleCount = 4;
            graphics.PreferredBackBufferHeight = window.Height;
            graphics.PreferredBackBufferWidth = window.Width;
            Content.RootDirectory = "Content";
            // Guide calls used later (keyboard input, marketplace, sign-in, IsVisible) need the
            // GamerServicesComponent to be registered.
            Components.Add(new GamerServicesComponent(this));
            
        }
        protected override void Initialize()
        {
            // Rectangle is a struct, so Items.Window gets its own copy, and AdjustRes can change
            // it without touching window.
            Items.Window = window;
           
            CharacterSelect = new CharacterSelect();
            CharacterSelect.Initialize();
            Title = new Title();
            Trail = new Trail();
            Menu = new Menu();
            GetAway = new GetAway();
            Fight = new Fight();
            Hunt = new Hunt();
            Options = new Options();
            Tutorial = new Tutorial();
            Items.Initialize();

            // Two 1480x200 bars (top and bottom) and two 200x1120 bars (left and right). With the
            // positions in Draw they cover a 200 px margin on every side of the 0..1280 by 0..720
            // area.
            boarder[0] = new Rectangle(0, 0, 1480, 200);
            boarder[1] = new Rectangle(0, 0, 1480, 200);
            boarder[2] = new Rectangle(0, 0, 200, 1120);
            boarder[3] = new Rectangle(0, 0, 200, 1120);

            // Title is the first screen, but it does not update until initLoad turns true in
            // Update.
            gameState = GameState.Title;

            base.Initialize();
        }

        protected override void LoadContent()
        {
            Sounds.Load();
            Items.LoadContent(Content);
            Menu.LoadContnent(Content);
            Title.LoadContent(Content);
            Trail.LoadContent(Content);
            GetAway.LoadContent(Content);
            CharacterSelect.LoadContent(Content);
            Hunt.LoadContent(Content);
            Options.LoadContent(Content);
            Tutorial.LoadContent(Content);
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // PromptMe is called from LoadContent, which runs before the first Update, so
            // saveDevice is set before Update reads saveDevice.IsReady.
            PromptMe();
        }
        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            // Pumps gamer services every frame so Guide overlays and async Guide calls can
            // progress.
            GamerServicesDispatcher.Update();

            if (initLoad == false)
            {
                // The first frame where the device is ready loads the save once. Width 0 means no
                // resolution was read, so noSave is set and TitleUpdate will write a save later.
                if (saveDevice.IsReady)
                {
                    initLoad = true;
                    LoadData();
                    if (Items.screenResolution.Width == 0)
                    {
                        Items.noSave = true;
                    }
                    if (Items.noSave == false)
                    {
                        AdjustRes(Items.screenResolution);
                    }
                }
            }

            // Screen logic stops while a Guide overlay is visible or the save device is busy, so
            // input is not handled under a prompt or during a save.
            if (!Guide.IsVisible && !saveDevice.IsBusy && initLoad == true)
            {
                switch (gameState)
                {
                    case GameState.Title:
                        TitleUpdate(gameTime);
                        break;

                    case GameState.Trail:
                        TrailUpdate(gameTime);
                        break;

                    case GameState.GetAway:
                        GetAwayUpdate(gameTime);
                        break;

                    case GameState.Menu:
                        MenuUpdate(gameTime);
                        break;

                    case GameState.Fight:
                        FightUpdate(gameTime);
                        break;

                    case GameState.CharacterSelect:
                        CharacterSelectUpdate(gameTime);
                        break;

                    case GameState.Hunt:
                        HuntUpdate(gameTime);
                        break;

                    case GameState.Options:
                        OptionsUpdate(gameTime);
                        break;

                    case GameState.Tutorial:
                        TutorialUpdate(gameTime);
                        break;

                }
                Sounds.Update();
            }
            base.Update(gameTime);
        }
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            
            // After AdjustRes sets resChange to 5, the frames with values 5, 4, 3, 2 and 1 only
            // clear to black and count down; normal drawing comes back at 0.
            if (Title.resChange <= 0)
            {
                
                // Every screen except Title is drawn shifted by Items.Window.X and Items.Window.Y.
                // With FrontToBack sorting, the bars at layer depth 1f are drawn last, over any
                // screen content that goes past the play area.
                spriteBatch.Begin(SpriteSortMode.FrontToBack, null, null, null, null, null, Matrix.CreateTranslation(Items.Window.X, Items.Window.Y, 0));
                spriteBatch.Draw(Items.black, new Vector2(-200, -200), boarder[0], Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                // For example, the bottom bar starts at y 720 and is 200 tall, so it covers rows
                // 720 to 920 from x -200 to 1280.
                spriteBatch.Draw(Items.black, new Vector2(-200, 720), boarder[1], Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                spriteBatch.Draw(Items.black, new Vector2(-200, -200), boarder[2], Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                spriteBatch.Draw(Items.black, new Vector2(1280, -200), boarder[3], Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                switch (gameState)
                {
                    case GameState.Trail:
                        Trail.Draw(spriteBatch);
                        break;

                    case GameState.GetAway:
                        GetAway.Draw(spriteBatch);
                        break;

                    case GameState.Menu:
                        Menu.Draw(spriteBatch);
                        break;

                    case GameState.Fight:
                        Fight.Draw(spriteBatch);
                        break;

                    case GameState.CharacterSelect:
                        CharacterSelect.Draw(spriteBatch);
                        break;

                    case GameState.Hunt:
                        Hunt.Draw(spriteBatch);
                        break;

                    case GameState.Options:
                        Options.Draw(spriteBatch);
                        break;

                    case GameState.Tutorial:
                        Tutorial.Draw(spriteBatch);
                        break;

                }
                spriteBatch.End();
                // Title is drawn in a second batch with no translation matrix, so it ignores the
                // offset that AdjustRes applies.
                spriteBatch.Begin(SpriteSortMode.FrontToBack, null);
                if (gameState == GameState.Title)
                {
                    Title.Draw(spriteBatch);
                }
                spriteBatch.End();
            }
            else
            {
                Title.resChange--;
            }
            
            base.Draw(gameTime);
        }

        //Title
        //Title
        //Title
        //Title
        //Title
        public void TitleStart()
        {
            gameState = GameState.Title;
        }
        public void TitleUpdate(GameTime gameTime)
        {
            Title.Update(gameTime);
            if (Title.StartPressed == true)
            {
                // When no resolution was saved, pressing Start saves right away so the current
                // Items.screenResolution is stored for the next launch.
                if (Items.noSave == true)
                {
                    SaveData();
                }
                // The back buffer takes its size from Items.Window, which AdjustRes may have
                // changed, and ApplyChanges applies it before the menu opens.
                graphics.PreferredBackBufferHeight = Items.Window.Height;
                graphics.PreferredBackBufferWidth = Items.Window.Width;
                graphics.ApplyChanges();
                MenuStart();
            }

        }
        /// <summary>
        /// Resets the game to the default resolution and goes back to Title in its screen-size
        /// mode, so the player can pick a new layout. Setting noSave makes the next Start press
        /// save the result.
        /// </summary>
        public void ResChange()
        {
            ObjListReset();
            // AdjustRes with a width of 1280 gives 2*1280-1280 = 1280 (and 720 for height), so the
            // window goes back to exactly 1280x720 at offset 0,0.
            AdjustRes(new Rectangle(0, 0, 1280, 720));
            graphics.PreferredBackBufferHeight = Items.Window.Height;
            graphics.PreferredBackBufferWidth = Items.Window.Width;
            graphics.ApplyChanges();
            Items.noSave = true;
            gameState = GameState.Title;
            Title.screenSize = true;
            Title.StartPressed = false;
            // The two markers are placed near the top-left and bottom-right corners of the
            // 1280x720 area.
            Title.stickPos[0] = new Vector2(100, 50);
            Title.stickPos[1] = new Vector2(1200, 670);
            
        }
        /// <summary>
        /// Mirrors a requested size around 1280x720: the window grows by as much as the request
        /// falls short. For example, a width of 1200 gives 2560-1200 = 1360, and a height of 700
        /// gives 1440-700 = 740.
        /// </summary>
        public void AdjustRes(Rectangle newScreenResolution)
        {
            Items.Window.X = newScreenResolution.X;
            Items.Window.Y = newScreenResolution.Y;
            Items.Window.Width = 1280 * 2 - newScreenResolution.Width;
            Items.Window.Height = 720 * 2 - newScreenResolution.Height;
            // Makes Draw skip five frames after the resize.
            Title.resChange = 5;
        }

        //Trail
        //Trail
        //Trail
        //Trail
        //Trail
        public void TrailStart()
        {
            // Starts a new run from the character-select loadout: every item slot is emptied, and
            // keys and supplies are then refilled from CharacterSelect.
            ObjListReset();
            foreach (Item item in Items.itemSlot)
            {
                item.TypeUpdate(Item.Type.none);
            }
            Items.keys = 0;
            Items.keys = CharacterSelect.keys;
            Trail.AddItem(Item.Type.roach, CharacterSelect.roach);
            Trail.AddItem(Item.Type.water, CharacterSelect.water);
            Trail.AddItem(Item.Type.beans, CharacterSelect.food);
            // Each of the two optional starting items is added only if one was chosen, so an empty
            // choice adds nothing.
            if (CharacterSelect.item1.type != Item.Type.none)
            {
                Trail.AddItem(CharacterSelect.item1.type, CharacterSelect.item1.quantity);
            }
            if (CharacterSelect.item2.type != Item.Type.none)
            {
                Trail.AddItem(CharacterSelect.item2.type, CharacterSelect.item2.quantity);
            }
                    
            // The state is set before Trail.Start, so the state is already Trail whatever Start
            // does.
            gameState = GameState.Trail;
            Trail.Start();
        }
        public void TrailLoad()
        {
            ObjListReset();
            gameState = GameState.Trail;
            Trail.Load();

        }
        public void TrailResume()
        {
            ObjListReset();
            Trail.Resume();
            gameState = GameState.Trail;
        }
        public void TrailUpdate(GameTime gameTime)
        {
            // A fight flagged on an earlier frame starts before Trail.Update runs. The flag is
            // cleared so the same fight is not started again below.
            if (Trail.startFight == true && Trail.popUp == false)
            {
                FightStart();
                Trail.startFight = false;
            }
            Trail.Update(gameTime);
            // Only one transition runs per frame, in this order: get-away, fight, hunt, loss,
            // trial limit, end of game. A fight or hunt waits while a popup is open.
            if (Trail.startGetAway == true)
            {
                GetAwayStart();
                Trail.startGetAway = false;
            }
            else if (Trail.startFight == true && Trail.popUp == false)
            {
                FightStart();
                Trail.startFight = false;
            }
            else if (Trail.huntStart == true && Trail.popUp == false)
            {
                HuntStart();
                Trail.huntStart = false;
            }
            else if (Trail.lose == true)
            {

                // On a loss the distance is set to 0 and saved, so a later load starts with no
                // distance. MenuStart then sees distance 0 and disables playTypeButton[1].
                Trail.endGame = true;
                Trail.lose = false;
                Trail.travelDistance = 0;
                SaveData();
                MenuStart();
                Items.darkness.A = 0;
            }

            else if (Trail.travelDistance / Trail.travelDistanceConverter >= 1000 && Guide.IsTrialMode && Trail.shownPurchase == false)
            {
                Trail.shownPurchase = true;
                SaveData();
                ShowMarketPlace();
                MenuStart();
            }
            else if (Trail.endGame == true)
            {
                MenuStart();
            }
            // The options button opens Options only when no popup, item menu, trade, bar, event
            // choice or options menu is open. Clearing clicked stops it from firing again on the
            // next frame.
            if (Items.wButton[2].clicked == true && Trail.popUp == false && Trail.itemsMenu == false && Trail.trading == false && Trail.inBar == false && Items.events.choosing == false && Trail.optionsMenu == false)
            {
                OptionsStart();
                Options.trailReturn = true;
                Items.wButton[2].clicked = false;
            }
        }
        //Trail- GetWay
        //Trail- GetWay
        //Trail- GetWay
        //Trail- GetWay
        //Trail- GetWay
        public void GetAwayStart()
        {
            // The get-away screen is re-initialized and its content reloaded every time it starts,
            // so each run begins fresh.
            ObjListReset();
            GetAway.Initialize();
            GetAway.LoadContent(Content);
            GetAway.Start();
            gameState = GameState.GetAway;
        }
        public void GetAwayUpdate(GameTime gameTime)
        {
            GetAway.Update(gameTime);
            if (GetAway.finish == true)
            {

                // TrailResume runs before the outcome is stored, and the result is left in Trail's
                // getAwayLose or getAwayWin flag.
                TrailResume();
                GetAway.finish = false;
                if (GetAway.win == false)
                {
                    Trail.getAwayLose = true;
                }
                else
                {
                    Trail.getAwayWin = true;
                }
            }
        }

        //Trail- Fight
        //Trail- Fight
        //Trail- Fight
        //Trail- Fight
        //Trail- Fight
        public void FightStart()
        {
            ObjListReset();
            // Setting trailSpeed to 0 and inFight to true stops trail movement for the fight;
            // FightUpdate sets inFight back to false.
            Items.trailSpeed = 0;
            Items.inFight = true;
            Fight.Initialize();
            Fight.LoadContent(Content);
            // TutorialUpdate sets Fight.tutorial just before calling this method, and that is what
            // makes the tutorial's enemy get used.
            if (Fight.tutorial == true)
            {
                Fight.Start(Tutorial.newEnemy, Tutorial.newEnemyFrameRow, Tutorial.newEnemyDmg, Tutorial.newEnemyHp, Tutorial.newSlash);
            }
            else
            {
                // On the trail, enemy health grows with the distance travelled. For example, a
                // converted distance of 400 adds 400 / 40 = 10 HP.
                Fight.Start(Trail.newEnemy, Trail.newEnemyFrameRow, Trail.newEnemyDmg, Trail.newEnemyHp + Trail.travelDistance / Trail.travelDistanceConverter / 40, Trail.newSlash);
            }
            gameState = GameState.Fight;
        }
        public void FightUpdate(GameTime gameTime)
        {
            Fight.Update(gameTime);
            if (Fight.fightEnd == true)
            {
                // Tutorial fights return to the tutorial; TutorialResume clears Fight.tutorial.
                if (Fight.tutorial == true)
                {
                    TutorialResume();
                    Fight.fightEnd = false;
                    Items.inFight = false;
                }
                else
                {
                    Fight.fightEnd = false;
                    Items.inFight = false;
                    // The outcome is copied into Trail before TrailResume. If the player did not
                    // run away, a prize for that enemy is given; if they ran, the current event is
                    // ended instead.
                    Trail.fightWin = Fight.won;
                    TrailResume();
                    if (Fight.ran == false)
                    {
                        Trail.GivePrize(Fight.enemy);
                    }
                    else
                    {
                        Items.events.EndEvent();
                    }
                }
            }
        }

        public void MenuStart()
        {
            // endGame is cleared first so the endGame branch in TrailUpdate does not send the game
            // back to the menu again.
            Trail.endGame = false;
            ObjListReset();
            Menu.bounce = false;

           
            // playTypeButton[1] is disabled when there is no distance to resume, or when a trial
            // run has reached the converted limit of 1000. Otherwise it is enabled and its colours
            // are reset to white with black text.
            if (Trail.travelDistance == 0 || (Guide.IsTrialMode && Trail.travelDistance / Trail.travelDistanceConverter >= 1000))
            {
                Items.playTypeButton[1].useable = false;
            }
            else
            {
                Items.playTypeButton[1].useable = true;
                Items.playTypeButton[1].color = Color.White;
                Items.playTypeButton[1].textColor = Color.Black;
            }
           
            gameState = GameState.Menu;
            Sounds.PlaySong("trailmenu", .1f);
            Menu.Start();
        }
        public void MenuUpdate(GameTime gameTime)
        {
            // Trail and get-away objects are marked dead on every menu frame, not only when the
            // menu opens.
            foreach (Obj obj in Items.trailObjList)
            {
                obj.alive = false;
            }
            foreach (Obj obj in Items.getAwayObjList)
            {
                obj.alive = false;
            }
            if (Trail.travelDistance == 0 || (Guide.IsTrialMode && Trail.travelDistance / Trail.travelDistanceConverter >= 1000))
            {
                
                Items.playTypeButton[1].useable = false;
            }
            else
            {
                Items.playTypeButton[1].useable = true;
                Items.playTypeButton[1].color = Color.White;
                Items.playTypeButton[1].textColor = Color.Black;
            }
            // menuButton[2], which leads to Menu.purchase and the marketplace, can be used only in
            // trial mode.
            if (!Guide.IsTrialMode)
            {
                Items.menuButton[2].useable = false;
            }
            else
            {
                Items.menuButton[2].useable = true;
            }
            Menu.Update(gameTime);
            if (Menu.settings == true)
            {
                OptionsStart();
                // trailReturn false makes the Options back button return to the menu instead of
                // the trail.
                Options.trailReturn = false;
            }
            if (Menu.newGame == true)
            {
                CharacterSelectStart();
            }
            if (Menu.loadGame == true)
            {

                // The save is read again before TrailLoad, so the trail starts from the stored
                // distance, items and characters.
                LoadData();
                TrailLoad();
            }
            if (Menu.exit == true)
            {
                Exit();
            }
            if (Menu.purchase == true)
            {

                ShowMarketPlace();
                Menu.purchase = false;
            }
        }
        
        public void CharacterSelectStart()
        {
            ObjListReset();
            gameState = GameState.CharacterSelect;
            CharacterSelect.Start();
        }
        public void CharacterSelectUpdate(GameTime gameTime)
        {
            CharacterSelect.Update(gameTime);
            if (CharacterSelect.start == true)
            {
                TutorialStart();
                CharacterSelect.start = false;
            }
            try
            {
                // While a name change is requested, GetKeyboardInput is polled every frame. It
                // returns null until the prompt finishes, and then returns the entered text.
                if (CharacterSelect.KeyboardInputRequested)
                {
                    result = GetKeyboardInput(CharacterSelect.title, CharacterSelect.description, CharacterSelect.defaultText);
                }

                if (result != null)
                {
                    // Names of 9 or more characters are cut to their first 8. For example,
                    // "Alexandria" (10) becomes "Alexandr", and an 8-letter name is kept as it is.
                    if (result.Length >= 9)
                    {
                        result = result.Substring(0, 8);
                    }
                    Items.character[CharacterSelect.changeName].name = result;
                    CharacterSelect.textBox[CharacterSelect.changeName].text = result;
                }
            }
            catch
            {
                CharacterSelect.KeyboardInputRequested = false;
            }
        }
        //Hunt
        //Hunt
        //Hunt
        //Hunt
        //Hunt
        public void HuntStart()
        {
            ObjListReset();
            Hunt.Start();
            gameState = GameState.Hunt;
        }
        public void HuntUpdate(GameTime gameTime)
        {
            Hunt.Update(gameTime);
            // When the hunt ends, the meat it yielded is added to the trail inventory, the cursor
            // and the walking sky rotation are reset, and play returns to the trail.
            if (Hunt.endHunt == true)
            {
                Items.player.UpdateCursor(Items.player.cursorChoice);
                Items.walkSky.rotation = 359f;
                Trail.AddItem(Item.Type.meat, Hunt.meat);
                TrailResume();
            }
        }
        //Options
        //Options
        //Options
        //Options
        //Options
        public void OptionsStart()
        {
            // The camera is reset to the origin so the options screen is drawn without any trail
            // scroll.
            Items.Camera = new Vector2(0, 0);
            ObjListReset();
            Options.Start();
            gameState = GameState.Options;
        }
        public void OptionsUpdate(GameTime gameTime)
        {
            Options.Update(gameTime);
            // Only the first clicked button is handled: back (0), save (1), change resolution (2),
            // save and go to the menu (3).
            if (Items.optionButton[0].clicked == true)
            {
                Options.End();
                // trailReturn tells where Options was opened from: TrailUpdate sets it true and
                // MenuUpdate sets it false.
                if (Options.trailReturn == true)
                {
                    TrailResume();
                }
                else
                {
                    MenuStart();
                }
            }
            else if (Items.optionButton[1].clicked == true)
            {
                // The save only runs when the last save cue is not still playing. This stops a held
                // click from saving every frame.
                if (cue == null || cue.IsPlaying == false)
                {
                    cue = Sounds.soundBank.GetCue("save");
                    cue.Play();
                    SaveData();
                }
            }
            else if (Items.optionButton[2].clicked == true)
            {

                ResChange();
            }
            else if (Items.optionButton[3].clicked == true)
            {

                // Saves, then returns to the menu.
                SaveData();
                MenuStart();
            }
        }
        //Tutorial
        //Tutorial
        //Tutorial
        //Tutorial
        //Tutorial
        public void TutorialStart()
        {
            ObjListReset();
            // Trail.Start runs before the slots are emptied, so the tutorial kit below replaces
            // whatever inventory that start set up.
            Trail.Start();
            foreach (Item item in Items.itemSlot)
            {
                item.TypeUpdate(Item.Type.none);
            }
            Items.keys = 0;
            Items.keys = CharacterSelect.keys;
            // The tutorial gives a fixed kit no matter what was picked in CharacterSelect; only
            // the key count comes from CharacterSelect.
            Tutorial.AddItem(Item.Type.roach, 4);
            Tutorial.AddItem(Item.Type.water, 1);
            Tutorial.AddItem(Item.Type.beans, 50);
            Tutorial.AddItem(Item.Type.drill, 1);
            Tutorial.AddItem(Item.Type.sword, 1);
            Tutorial.AddItem(Item.Type.morphine, 1);
            Tutorial.AddItem(Item.Type.flashlight, 1);
            Tutorial.AddItem(Item.Type.wheel, 1);
            Tutorial.AddItem(Item.Type.harness, 1);
            Tutorial.AddItem(Item.Type.hammer, 1);
            gameState = GameState.Tutorial;
            Items.wButton[3].text = "Skip Tutorial";
            // Items.tutorial stays true until TutorialUpdate hands over to TrailStart.
            Items.tutorial = true;
            Tutorial.Start();
        }
        public void TutorialResume()
        {
            ObjListReset();
            Fight.tutorial = false;
            Tutorial.Resume();
            gameState = GameState.Tutorial;
        }
        public void TutorialUpdate(GameTime gameTime)
        {
            Tutorial.Update(gameTime);
            if (Tutorial.startGetAway == true)
            {
                GetAwayStart();
                Tutorial.startGetAway = false;
            }
            else if (Tutorial.startFight == true)
            {
                // Fight.tutorial must be true before FightStart so the tutorial's enemy is used
                // instead of the trail's.
                Fight.tutorial = true;
                FightStart();
                Tutorial.startFight = false;
            }
            else if (Tutorial.huntStart == true)
            {
                HuntStart();
                Tutorial.huntStart = false;
            }
            else if (Tutorial.endTutorial == true)
            {
                // TrailStart empties the tutorial kit and gives the character-select loadout for
                // the real run.
                TrailStart();
                Items.tutorial = false;
                Tutorial.endTutorial = false;
            }
            if (Items.wButton[2].clicked == true)
            {
                OptionsStart();
            }
        }
        /// <summary>
        /// Called at every screen change. It marks the objects in all six lists as not alive, and
        /// it fully empties only the fight and get-away lists, which is why those screens are
        /// rebuilt on each start.
        /// </summary>
        public void ObjListReset()
        {
            foreach (Obj obj in Items.optionsObjList)
            {
                obj.alive = false;
            }
            foreach (Obj obj in Items.menuObjList)
            {
                obj.alive = false;
            }
            foreach (Obj obj in Items.getAwayObjList)
            {
                obj.alive = false;
            }
            foreach (Obj obj in Items.fightObjList)
            {
                obj.alive = false;
            }
            foreach (Obj obj in Items.trailObjList)
            {
                obj.alive = false;
            }
            foreach (Obj obj in Items.huntObjList)
            {
                obj.alive = false;
            }
            // clickHold is cleared so a mouse button held across a screen change does not carry
            // over as a held click.
            Items.player.clickHold = false;
            Items.fightObjList.Clear();
            Items.getAwayObjList.Clear();
        }
    

        private void PromptMe()
        {
            // Before any devices are selected
            EasyStorageSettings.SetSupportedLanguages(Language.English, Language.French, Language.Spanish);

            // Create the new device
            SharedSaveDevice device = new SharedSaveDevice();

            // Add it to the components list
            Components.Add(device);

            // And save a reference to it
            saveDevice = device;

            // Cancelling the selector or unplugging the device is answered with Force, so the
            // player is asked for a device again and the game does not go on without one.
            device.DeviceSelectorCanceled += (s, e) => e.Response = SaveDeviceEventResponse.Force;
            device.DeviceDisconnected += (s, e) => e.Response = SaveDeviceEventResponse.Force;


            // Make the save device prompt the user to choose a storage device
            device.PromptForDevice();
            // The selected device is stored in Global.SaveDevice, which LoadData and SaveData use;
            // Update only waits on saveDevice.IsReady.
            device.DeviceSelected += (s, e) =>
            {
                Global.SaveDevice = (SaveDevice)s;           
            };

        }
        /// <summary>
        /// Reads the save one value per line, in exactly the order SaveData writes it. The order is
        /// distance; type and quantity for each slot; profession and keys; mood, living and weapon
        /// for each character; four stats; then resolution X, Y, Width and Height.
        /// </summary>
        public void LoadData()
        {
            try
            {
                // If there is no file, nothing changes. A parse error is swallowed, so every value
                // read before the bad line has already been set.
                if (Global.SaveDevice.FileExists(Global.containerName, Global.fileName_options))
                {
                    Global.SaveDevice.Load(Global.containerName, Global.fileName_options, stream =>
                    {
                        using (var reader = new System.IO.StreamReader(stream))
                        {
                            Trail.travelDistance = int.Parse(reader.ReadLine());

                            foreach (Item item in Items.itemSlot)
                            {
                                item.TypeUpdate((Item.Type)int.Parse(reader.ReadLine()));
                                item.quantity = int.Parse(reader.ReadLine());
                            }
                            Items.profession = reader.ReadLine();
                            Items.keys = int.Parse(reader.ReadLine());
                            foreach (Character c in Items.character)
                            {
                                c.mood = int.Parse(reader.ReadLine());
                                // bool.Parse reads back the "True" or "False" text that WriteLine
                                // writes for a bool.
                                c.living = bool.Parse(reader.ReadLine());
                                c.Equip((Item.Type)int.Parse(reader.ReadLine()));
                            }
                            Items.medical = int.Parse(reader.ReadLine());
                            Items.mechanical = int.Parse(reader.ReadLine());
                            Items.day = int.Parse(reader.ReadLine());
                            Items.weightIncrease = int.Parse(reader.ReadLine());
                            Items.screenResolution.X = int.Parse(reader.ReadLine());
                            Items.screenResolution.Y = int.Parse(reader.ReadLine());
                            Items.screenResolution.Width = int.Parse(reader.ReadLine());
                            Items.screenResolution.Height = int.Parse(reader.ReadLine());
                        }
                    });
                }
            }
            catch
            {
            }
        }
        public void SaveData()
        {
            // A save is written only when Trail.elevator is 0, 3 or 6; for any other value the
            // call does nothing.
            if (Trail.elevator == 0 || Trail.elevator == 3 || Trail.elevator == 6)
            {
                try
                {
                    if (Global.SaveDevice.IsReady)
                    {
                        // The write runs asynchronously through the device, and Update waits while
                        // saveDevice.IsBusy. If the device is not ready, or an exception is
                        // thrown, no save is made and nothing is reported.
                        Global.SaveDevice.SaveAsync(Global.containerName,
                                    Global.fileName_options, stream =>
                        {
                            using (var writer = new System.IO.StreamWriter(stream))
                            {
                                writer.WriteLine(Trail.travelDistance);
                                foreach (Item item in Items.itemSlot)
                                {
                                    writer.WriteLine((int)item.type);
                                    writer.WriteLine(item.quantity);
                                }
                                writer.WriteLine(Items.profession);
                                writer.WriteLine(Items.keys);
                                foreach (Character c in Items.character)
                                {
                                    writer.WriteLine(c.mood);
                                    writer.WriteLine(c.living);
                                    // Only the type of each character's weapon is stored; LoadData
                                    // rebuilds it with Equip.
                                    writer.WriteLine((int)c.weapon.type);
                                }
                                writer.WriteLine(Items.medical);
                                writer.WriteLine(Items.mechanical);
                                writer.WriteLine(Items.day);
                                writer.WriteLine(Items.weightIncrease);
                                writer.WriteLine(Items.screenResolution.X);
                                writer.WriteLine(Items.screenResolution.Y);
                                writer.WriteLine(Items.screenResolution.Width);
                                writer.WriteLine(Items.screenResolution.Height);
                            }
                        });

                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Called every frame while a name is requested. The first call opens the keyboard prompt,
        /// later calls poll it, and the entered text comes back once, on the frame the prompt
        /// completes. Every other call returns null.
        /// </summary>
        public string GetKeyboardInput(string title, string description, string defaultText)
        {
            try
            {
                // Holding B at any point marks the result as unwanted, but the prompt still runs
                // to completion.
                if (GamePad.GetState(Items.controller).IsButtonDown(Buttons.B))
                {
                    useKeyboardResult = false;
                }
                // A new prompt is opened only when none is pending and no other Guide overlay is
                // showing.
                if (KeyboardResult == null && !Guide.IsVisible)
                {
                    KeyboardResult = Guide.BeginShowKeyboardInput(Items.controller, title, description, defaultText, null, null);
                    useKeyboardResult = true;
                }
                else if (KeyboardResult != null)
                {
                    if (KeyboardResult.IsCompleted == true)
                    {
                        CharacterSelect.KeyboardInputRequested = false;

                        // The request flag is cleared and the handle reset before returning, so
                        // the next request opens a new prompt.
                        string value = Guide.EndShowKeyboardInput(KeyboardResult);
                        KeyboardResult = null;
                        if (useKeyboardResult)
                        {
                            return value;
                        }
                    }
                }
                return null;
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// If the marketplace cannot be shown, a sign-in prompt for one pane, online profiles only,
        /// is opened instead.
        /// </summary>
        public void ShowMarketPlace()
        {
            try
            {
                Guide.ShowMarketplace(Items.controller);
            }
            catch
            {
                Guide.ShowSignIn(1, true);
            }
        }
    }
}
