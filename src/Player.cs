/*
 * Turns one gamepad's state into the shared cursor and button flags that other objects read. Each
 * Update moves the cursor with the left stick. It then sets click, RB and LB as one-update pulses
 * that rearm on release, except that click repeats while clickHold is set. Draw renders the cursor
 * image from a strip of 100-pixel rows selected by UpdateCursor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TrailOfFearsPC
{
    class Player
    {
        public int Xspeed = 11;
        public int Yspeed = 11;

        public bool RB;
        public bool LB;
        bool rbAllowed;
        bool lbAllowed;
        bool clickAllowed;
        public float Xmovement;
        public float Ymovement;
        public int cursorChoice = 0;

        public bool click;
        public bool clickHold;
        public Vector2 cursor;
        Texture2D cursorTexture;
        Rectangle cursorRectangle;

        MouseState prevMouse;
        GamePadState prevGamePad;

        public void Initialize()
        {
            cursor.X = Items.Window.Width / 2;
            cursor.Y = Items.Window.Height / 2;
        }

        public void LoadContent(ContentManager Content)
        {
            cursorTexture = Content.Load<Texture2D>("Test/cursor");
            // Cursor frames are 100 pixels tall regardless of the texture's height;
            // UpdateCursor(2) selects the row starting at Y 200.
            cursorRectangle = new Rectangle(0, 0, cursorTexture.Width, 100);
        }

        public void Update(GameTime gameTime)
        {
            //Controller Support
            GamePadState state = GamePad.GetState(Items.controller);

            #region Cursor Position

            // A stick reading beyond 0.01 moves the cursor up to 11 pixels per update. Y is
            // negated because stick up is positive. A step that would leave 0..720 or 0..1280 is
            // dropped, not clamped.
            if(state.ThumbSticks.Left.Y > 0.01f || state.ThumbSticks.Left.Y < -0.01f)
                if (cursor.Y + -Yspeed * state.ThumbSticks.Left.Y > 0 && cursor.Y + -Yspeed * state.ThumbSticks.Left.Y < 720)
                    cursor.Y += -Yspeed * state.ThumbSticks.Left.Y;


            if (state.ThumbSticks.Left.X > 0.01f || state.ThumbSticks.Left.X < -0.01f)
                if (cursor.X + Xspeed * state.ThumbSticks.Left.X > 0 && cursor.X + Xspeed * state.ThumbSticks.Left.X < 1280)
                    cursor.X += Xspeed * state.ThumbSticks.Left.X;
            #endregion

            #region Click

            // click is true on the first frame A is held, and on every held frame while clickHold
            // is set; it rearms when A is released.
            if (GamePad.GetState(Items.controller).Buttons.A == ButtonState.Pressed && (clickAllowed == true || clickHold == true))
            {
                click = true;
                clickAllowed = false;
            }
            else
                click = false;

            if (GamePad.GetState(Items.controller).Buttons.A == ButtonState.Released)
                clickAllowed = true;

            #endregion

            #region RB/LB

            // RB and LB use the same press-once, rearm-on-release pattern as A, without a hold
            // option.
            if (GamePad.GetState(Items.controller).Buttons.RightShoulder == ButtonState.Pressed && rbAllowed == true)
            {
                RB = true;
                rbAllowed = false;
            }
            else
                RB = false;

            if (GamePad.GetState(Items.controller).Buttons.RightShoulder == ButtonState.Released)
                rbAllowed = true;

            if (GamePad.GetState(Items.controller).Buttons.LeftShoulder == ButtonState.Pressed && lbAllowed == true)
            {
                LB = true;
                lbAllowed = false;
            }
            else
                LB = false;

            if (GamePad.GetState(Items.controller).Buttons.LeftShoulder == ButtonState.Released)
                lbAllowed = true;

            #endregion

            prevGamePad = state;

            // Each update triples whatever Xmovement and Ymovement hold; the player car adds these
            // to its location.
            int speedMultBy = 3;

            Ymovement *= speedMultBy;
            Xmovement *= speedMultBy;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // The cursor image is centred on the cursor position and drawn at depth 0.99.
            spriteBatch.Draw(cursorTexture, cursor, cursorRectangle, Color.White, 0f, new Vector2(cursorRectangle.Width / 2, cursorRectangle.Height / 2), 
                1f, SpriteEffects.None, 0.99f);
        }
        
        public void UpdateCursor(int cursorNum)
        {
            cursorRectangle.Y = cursorNum * cursorRectangle.Height;
        }
    }
}
