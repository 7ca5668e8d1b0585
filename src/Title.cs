/*
 * Runs the title screen: a blinking start prompt over a background, or, once Items.noSave is set
 * and start is pressed, a screen-area adjustment mode steered by gamepad thumbsticks. Update polls
 * the Space key and the Start button of four gamepads; the first hit stores that pad in
 * Items.controller and either sets StartPressed or turns on screenSize. In adjustment mode, the
 * two stickPos points mark the corners of a rectangle. A fresh Start press writes that rectangle
 * into Items.Window and Items.screenResolution and sets StartPressed. Draw uses the same
 * screenSize flag to choose what to render.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;

using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;

namespace TrailOfFearsPC
{
    class Title
    {
        public bool resSaved;

        Texture2D scrnResChangeBG;

        Texture2D BG;

        Texture2D Start;

        bool showStart;

        int StartTimer;

        KeyboardState keyboard;

        PlayerIndex controller;

        public bool StartPressed;

        public bool screenSize;

        /// <summary>
        /// This starting value is only used until the first adjustment update rebuilds it from
        /// stickPos.
        /// </summary>
        Rectangle screenResolution = new Rectangle(0, 0, 1152, 648);

        Rectangle screenSource;

        Texture2D screenRes;

        Texture2D stick;

        Rectangle stickRect;

        Vector2 stickCenter;

        /// <summary>
        /// Index 0 is the top-left corner and index 1 is the bottom-right corner of the adjustable
        /// area.
        /// </summary>
        public Vector2[] stickPos = new Vector2[2];

        float stickSpeed = 1.0f;

        GamePadState prevGamePad;

        public int resChange;

        public Title()
        {

        }

        public void LoadContent(ContentManager Content)
        {
            scrnResChangeBG = Content.Load<Texture2D>("Title/resolutionChangeScreen");

            BG = Content.Load<Texture2D>("Title/ralem");

            Start = Content.Load<Texture2D>("Title/start");

            screenRes = Content.Load<Texture2D>("Title/ScreenRes");

            stick = Content.Load<Texture2D>("Title/stick");
            stickRect = new Rectangle(0, 0, stick.Width, stick.Height);

            stickPos[0] = new Vector2(100, 50);
            stickPos[1] = new Vector2(1200, 670);

            // This is used as the draw origin, so each stick sprite is centred on its corner
            // point.
            stickCenter = new Vector2(stick.Width / 2, stick.Height / 2);

            screenSource = new Rectangle(0, 0, screenRes.Width, screenRes.Height);
        }

        public void Update(GameTime gameTime)
        {
            if (!screenSize)
            {
                keyboard = Keyboard.GetState();
                // Space is checked on every pass, so a Space press is matched at i == 0 and
                // records PlayerIndex.One.
                for (int i = 0; i < 4; i++)
                {
                    if (i == 0) { controller = PlayerIndex.One; }
                    if (i == 1) { controller = PlayerIndex.Two; }
                    if (i == 2) { controller = PlayerIndex.Three; }
                    if (i == 3) { controller = PlayerIndex.Four; }

                    if (keyboard.IsKeyDown(Keys.Space) || GamePad.GetState(controller).Buttons.Start == ButtonState.Pressed)
                    {
                        if (Items.noSave) { screenSize = true; }
                        else { StartPressed = true; }

                        Items.controller = controller;

                        // Because this state is captured here, prevGamePad already shows Start as
                        // held on the first adjustment frame, so the press that opened the mode
                        // does not also confirm it.
                        prevGamePad = GamePad.GetState(Items.controller);

                        // Returning here skips the blink timer for this frame.
                        return;
                    }
                }

                // StartTimer starts at 0, so the first update drops it to -1, resets it to 75 and
                // turns showStart on. After that the prompt toggles once every 76 updates.
                StartTimer--;
                if (StartTimer < 0)
                {
                    StartTimer = 75;
                    if (showStart == true)
                    {
                        showStart = false;
                    }
                    else if (showStart == false)
                    {
                        showStart = true;
                    }
                }
            }
            else
            {
                ScreenSizeAdjustUpdate();
            }
        }

        public void UnloadContent()
        {
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (!screenSize)
            {
                if (showStart == true)
                {
                    // The prompt is centred horizontally on x = 640 at y = 600, with layer depth
                    // 0.2 against the background's 0.1.
                    spriteBatch.Draw(
                        Start, 
                        new Vector2(640 - (Start.Width / 2), 600), 
                        new Rectangle(0, 0, Start.Width, Start.Height), 
                        Color.White, 
                        0f, 
                        Vector2.Zero, 
                        1f, 
                        SpriteEffects.None,
                        0.2f);
                }

                spriteBatch.Draw(
                   BG,
                   Vector2.Zero,
                   new Rectangle(0, 0, BG.Width, BG.Height),
                   Color.White,
                   0f,
                   Vector2.Zero,
                   1f,
                   SpriteEffects.None,
                   0.1f);
            }
            else
            {
                // The ScreenRes texture is stretched over the rectangle built from the two corner
                // points.
                spriteBatch.Draw(screenRes, screenResolution, screenSource, Color.White, 0f, Vector2.Zero, SpriteEffects.None, 0.9f);

                spriteBatch.Draw(stick, stickPos[0], stickRect, Color.White, 0f, stickCenter, 1f, SpriteEffects.None, 0.95f);
                spriteBatch.Draw(stick, stickPos[1], stickRect, Color.White, 0f, stickCenter, 1f, SpriteEffects.None, 0.95f);

                spriteBatch.Draw(
                   scrnResChangeBG,
                   Vector2.Zero,
                   new Rectangle(0, 0, BG.Width, BG.Height),
                   Color.White,
                   0f,
                   Vector2.Zero,
                   1f,
                   SpriteEffects.None,
                   0.1f);
            }
        }

        public void ScreenSizeAdjustUpdate()
        {
            // The rectangle is rebuilt before input is read, so it reflects the corners from the
            // previous frame. For example, corners (100, 50) and (1200, 670) give X 100, Y 50,
            // width 1100 and height 620.
            screenResolution.X = (int)stickPos[0].X;
            screenResolution.Y = (int)stickPos[0].Y;
            screenResolution.Width = (int)(stickPos[1].X - stickPos[0].X);
            screenResolution.Height = (int)(stickPos[1].Y - stickPos[0].Y);

            GamePadState gamePad = GamePad.GetState(Items.controller);

            // Values within ±0.01 are ignored. Y is negated because pushing the stick up gives a
            // positive value, while screen Y grows downward. A move is dropped entirely if it
            // would leave the open range 0 to 200.
            if (gamePad.ThumbSticks.Left.Y > 0.01f || gamePad.ThumbSticks.Left.Y < -0.01f)
            {
                if (stickPos[0].Y + -stickSpeed * gamePad.ThumbSticks.Left.Y > 0 && stickPos[0].Y + -stickSpeed * gamePad.ThumbSticks.Left.Y < 200)
                {
                    stickPos[0].Y += -stickSpeed * gamePad.ThumbSticks.Left.Y;
                }
            }

            if (gamePad.ThumbSticks.Left.X > 0.01f || gamePad.ThumbSticks.Left.X < -0.01f)
            {
                if (stickPos[0].X + stickSpeed * gamePad.ThumbSticks.Left.X > 0 && stickPos[0].X + stickSpeed * gamePad.ThumbSticks.Left.X < 200)
                {
                    stickPos[0].X += stickSpeed * gamePad.ThumbSticks.Left.X;
                }
            }

            if (gamePad.ThumbSticks.Right.Y > 0.01f || gamePad.ThumbSticks.Right.Y < -0.01f)
            {
                // The bottom-right corner is held strictly between 520 and Items.Window.Height on
                // Y, and between 1080 and Items.Window.Width on X.
                if (stickPos[1].Y + -stickSpeed * gamePad.ThumbSticks.Right.Y > 520 && stickPos[1].Y + -stickSpeed * gamePad.ThumbSticks.Right.Y < Items.Window.Height)
                {
                    stickPos[1].Y += -stickSpeed * gamePad.ThumbSticks.Right.Y;
                }
            }

            if (gamePad.ThumbSticks.Right.X > 0.01f || gamePad.ThumbSticks.Right.X < -0.01f)
            {
                if (stickPos[1].X + stickSpeed * gamePad.ThumbSticks.Right.X > 1080 && stickPos[1].X + stickSpeed * gamePad.ThumbSticks.Right.X < Items.Window.Width)
                {
                    stickPos[1].X += stickSpeed * gamePad.ThumbSticks.Right.X;
                }
            }

            // Start counts only on the frame it changes from released to pressed, compared against
            // prevGamePad.
            if (GamePad.GetState(controller).Buttons.Start == ButtonState.Pressed && !(prevGamePad.Buttons.Start == ButtonState.Pressed))
            {
                Items.Window.X = screenResolution.X;
                Items.Window.Y = screenResolution.Y;

                // With a width of 1100 and a height of 620, the window size becomes 1460 by 820.
                Items.Window.Width = 2560 - screenResolution.Width;
                Items.Window.Height = 1440 - screenResolution.Height;

                Items.screenResolution = screenResolution;

                StartPressed = true;

                resChange = 5;
            }

            // Saved every adjustment frame so the next frame can tell a new press from a held one.
            prevGamePad = gamePad;
        }
    }
}
