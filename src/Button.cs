/*
 * Draws a sprite button with optional centred text that reacts to the shared cursor in
 * Items.player. Each Update runs the base update first. It then slides the button toward
 * bDestination if the button was built with one. For usable live buttons it then swaps hover frame
 * rows and latches clicked when the cursor is inside and a click is pending. Latching clears
 * Items.player.click, so objects updated later in the same frame see no click. Kill parks a button
 * off screen and marks it dead, which stops hover and click handling.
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
    class Button : Obj
    {
        public string text;
        /// <summary>
        /// Set on the update in which a pending click lands inside the box. It is cleared on any
        /// update where the cursor is outside, no click is pending, or the button is dead, disabled
        /// or unusable.
        /// </summary>
        public bool clicked;
        public SpriteFont font;
        public Color textColor = Color.Black;
        public float textScale = 1f;
        public bool useable = true;

        public Vector2 bDestination;
        public bool movingButton;
        public float spd;
        public bool mouseOver;
        
        /// <summary>
        /// Blocks clicking only; hover highlighting still runs while disabled.
        /// </summary>
        public bool disabled;

        public Button(Vector2 pos, string sprName, float newDepth)
            : base(pos, sprName, newDepth)
        {
            //just a copy of the constructor in the Obj class, for buttons
        }

        public Button(Vector2 pos, string sprName, float newDepth, Vector2 newbDestination)
            : base(pos, sprName, newDepth)
        {
            bDestination = newbDestination;
            movingButton = true;
            // Speed per update is the sum of both axis distances over 100. A move from (0,0) to
            // (300,400) steps 3 + 4 = 7 pixels per update on each axis, so X arrives first and
            // then only Y keeps moving.
            spd = (Math.Abs(location.X - bDestination.X) / 100) + (Math.Abs(location.Y - bDestination.Y) / 100);
        }

        public Button(Vector2 pos, string sprName, float newDepth, int newFrameWidth, int newFrameHeight, int newFrameRow = 0, int newInterval = 0, int newFrames = 0)
            : base(pos, sprName, newDepth, newFrameWidth, newFrameHeight, newFrameRow, newInterval, newFrames)
        {
            //just a copy of the constructor in the Obj class, for buttons
        }

        public override void LoadContent(ContentManager Content)
        {
            base.LoadContent(Content);
            font = Content.Load<SpriteFont>("Other/buttonFont");
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            MovingButton();

            if (useable == true)
            {
                if (alive == true)
                {
                    ScrollingOver();
                    IsMouseOver();
                }

                if (collisionBox.Contains((int)Items.player.cursor.X, (int)Items.player.cursor.Y) && Items.player.click && alive == true && disabled == false)
                {
                    if (clicked == false && alive == true)
                    {
                        clicked = true;
                        // Consuming the shared click here stops buttons and objects updated later
                        // this frame from reacting to the same press.
                        Items.player.click = false;
                    }
                }

                else
                    clicked = false;
            }

            else if (useable == false)
            {
                // Unusable buttons are redrawn grey every frame and never become clicked; a click
                // left from before they were greyed is dropped.
                clicked = false;
                color = Color.Gray;
                textColor = Color.Gray;
                frameRow = 0;
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            #region String Draw

            if (alive == true)
            {
                // Text is centred on its anchor by using half its measured size as origin, and
                // drawn 0.001 above the sprite's depth so it lies on top. Stationary buttons
                // anchor at location, others at position.
                if (text != null && stationary == true)
                    spriteBatch.DrawString(font, text, location, textColor, 0f, font.MeasureString(text) / 2, textScale,
                        SpriteEffects.None, depth + 0.001f);

                else if (text != null)
                    spriteBatch.DrawString(font, text, position, textColor, 0f, font.MeasureString(text) / 2, textScale,
                        SpriteEffects.None, depth + 0.001f);
            }

            #endregion
        }

        public void IsMouseOver()
        {
            if (collisionBox.Contains((int)Items.player.cursor.X, (int)Items.player.cursor.Y) && alive == true)
                mouseOver = true;
            else
                mouseOver = false;
        }

        public void ScrollingOver()
        {
            if (collisionBox.Contains((int)Items.player.cursor.X, (int)Items.player.cursor.Y) && alive == true)
            {
                // Hover picks a highlight frame row per sprite sheet: 85 for window and arrow
                // sheets, 35 for item buttons, 75 for the fight button. Other sprites keep their
                // frame.
                if (spriteName == "Trail/windowButton" || spriteName == "Trail/arrowButton" || spriteName == "Trail/arrowUp")
                {
                    frameRow = 85;
                    textColor = Color.Black;
                }

                else if (spriteName == "Trail/itemButtons")
                {
                    frameRow = 35;
                    textColor = Color.Black;
                }

                else if (spriteName == "Fight/fightButton")
                    frameRow = 75;
            }

            else
            {
                if (spriteName == "Trail/windowButton" || spriteName == "Trail/arrowButton" || spriteName == "Trail/itemButtons" || spriteName == "Trail/arrowUp")
                {
                    frameRow = 0;
                    // Leaving sets the text to the button's tint rather than back to black; the
                    // fight button's text colour is never changed here.
                    textColor = color;
                }

                else if (spriteName == "Fight/fightButton")
                    frameRow = 0;
            }
        }

        public void MovingButton()
        {
            if (movingButton == true)
            {
                #region Moving X
                // Each axis steps by spd until it is within spd of the target, then snaps onto it,
                // so the button never overshoots.
                if (bDestination.X < location.X - spd)
                    location.X -= spd;

                else if (bDestination.X > location.X + spd)
                    location.X += spd;

                else
                    location.X = bDestination.X;
                #endregion

                #region Moving Y
                if (bDestination.Y < location.Y - spd)
                    location.Y -= spd;

                else if (bDestination.Y > location.Y + spd)
                    location.Y += spd;

                else
                    location.Y = bDestination.Y;
                #endregion
            }
        }

        public void Kill()
        {
            // Clearing alive stops hover, click checks and text drawing.
            location = new Vector2(-100, -100);
            alive = false;
        }

    }
}
