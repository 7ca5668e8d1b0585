/*
 * Runs the options screen: three sliders, each a roller on a rollerLine, set cursor speed, music
 * volume and effect volume, and the cursor buttons pick a cursor style. Start places each roller
 * from the current settings and revives the screen's objects. Every Update then turns each
 * roller's position back into a value. A new value is pushed to the player or to Sounds only on a
 * frame when its line is not clicked, so changes take effect after the drag is released. End
 * applies the cursor speed and clears clickHold.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace TrailOfFearsPC
{
    class Options
    {
        SpriteFont font;
        /// <summary>
        /// Ranges from 1 at the line's left edge to 21 at its right edge; see RollerUpdate.
        /// </summary>
        public int cursorSpeed;
        /// <summary>
        /// Whole numbers 0..100 shown on screen; Sounds gets this divided by 100.
        /// </summary>
        public float musicVolume;
        public float effectVolume;

        public bool trailReturn;

        public Options()
        {
        }

        // Initialize Object(s)
        public void Initialize()
        {
        }

        public void LoadContent(ContentManager Content)
        {
            font = Content.Load<SpriteFont>("Other/buttonFont");
        }

        // Called When Going to Options Screen
        public void Start()
        {
            RollerStart();
            Items.player.clickHold = true;
            foreach (Obj o in Items.optionsObjList)
                o.alive = true;
        }

        // Called When Exiting Options Screen
        public void End()
        {
            Items.player.clickHold = false;
            // Both axes get the same speed, even if the roller was still being dragged.
            Items.player.Xspeed = cursorSpeed;
            Items.player.Yspeed = cursorSpeed;
        }

        public void Update(GameTime gameTime)
        {
            RollerUpdate();
            CursorSeleectUpdate();
            Items.OptionsUpdate(gameTime);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Options Title
            spriteBatch.DrawString(font, "OPTIONS", new Vector2(640, 50), Color.White, 0f, (font.MeasureString("OPTIONS") / 2), 2f, SpriteEffects.None, .71f);
            // Roller Options
            spriteBatch.DrawString(font, "Cursor Speed: " + cursorSpeed, new Vector2(250, Items.rollerLine[0].location.Y - 50), Color.DarkGreen, 0f, Vector2.Zero, 1.25f, SpriteEffects.None, .71f);
            // Cursor Options
            spriteBatch.DrawString(font, "Click To Change Cursor Style: ", new Vector2(250, Items.cursorButton[0].location.Y - 75), Color.DarkGreen, 0f, Vector2.Zero, 1.25f, SpriteEffects.None, .71f);
            // Roller Options
            spriteBatch.DrawString(font, "Music Volume: " + musicVolume, new Vector2(250, Items.rollerLine[1].location.Y - 50), Color.DarkGreen, 0f, Vector2.Zero, 1.25f, SpriteEffects.None, .71f);
            spriteBatch.DrawString(font, "Effect Volume: " + effectVolume, new Vector2(250, Items.rollerLine[2].location.Y - 50), Color.DarkGreen, 0f, Vector2.Zero, 1.25f, SpriteEffects.None, .71f);
            Items.Draw(spriteBatch);
        }

        public void RollerUpdate()
        {
            for (int i = 0; i < Items.rollerLine.Length; i++)
            {
                if (Items.rollerLine[i].clicked == true)
                {
                    // The roller follows the cursor's X while its line is held; no clamping to the
                    // line happens here.
                    Items.roller[i].location.X = Items.player.cursor.X;
                }
                // Cursor Speed Roller
                if (i == 0)
                {
                    // Applying is checked before the value is recomputed below, so what gets
                    // pushed is the value computed in the previous frame.
                    if (Items.player.Xspeed != cursorSpeed && Items.rollerLine[i].clicked == false)
                    {
                        Items.player.Xspeed = cursorSpeed;
                        Items.player.Yspeed = cursorSpeed;
                    }
                    // Offset from the line's left edge is scaled to 0..20 and shifted by 1, e.g. a
                    // 400-wide line with the roller 200 from the left gives 10+1 = 11.
                    cursorSpeed = (int)((Items.roller[i].location.X - (Items.rollerLine[i].location.X - Items.rollerLine[i].frameWidth / 2)) * 20f / Items.rollerLine[i].frameWidth) + 1;
                }
                else if (i == 1)
                {
                    if (Sounds.musicMaxVolume != musicVolume / 100 && Items.rollerLine[i].clicked == false)
                    {
                        Sounds.musicMaxVolume = musicVolume / 100;
                        Sounds.musicVolume = musicVolume / 100;
                    }
                    // Same mapping scaled to 0..100 and truncated, e.g. 100 from the left on a
                    // 400-wide line gives 25, sent to Sounds as 0.25.
                    musicVolume = (int)((Items.roller[i].location.X - (Items.rollerLine[i].location.X - Items.rollerLine[i].frameWidth / 2)) * 100f / Items.rollerLine[i].frameWidth);
                }
                else if (i == 2)
                {
                    if (Sounds.effectsMaxVolume != effectVolume / 100 && Items.rollerLine[i].clicked == false)
                    {
                        Sounds.effectsMaxVolume = effectVolume / 100;
                        Sounds.soundeffectVolume = effectVolume / 100;
                    }
                    effectVolume = (int)((Items.roller[i].location.X - (Items.rollerLine[i].location.X - Items.rollerLine[i].frameWidth / 2)) * 100f / Items.rollerLine[i].frameWidth);
                }
            }
        }

        /// <summary>
        /// Called from Start so that the first RollerUpdate reads back the settings already in use
        /// instead of resetting them.
        /// </summary>
        public void RollerStart()
        {
            // Inverse of the mappings in RollerUpdate; the step is divided in floating point, so a
            // line whose width is not a multiple of 100 reads back the same values.
            Items.roller[0].location.X = Items.rollerLine[0].location.X - (Items.rollerLine[0].frameWidth / 2) + (Items.rollerLine[0].frameWidth / 20f) * (Items.player.Xspeed - 1);
            Items.roller[1].location.X = Items.rollerLine[1].location.X - (Items.rollerLine[1].frameWidth / 2) + (Items.rollerLine[1].frameWidth / 100f) * (Sounds.musicMaxVolume * 100);
            Items.roller[2].location.X = Items.rollerLine[2].location.X - (Items.rollerLine[2].frameWidth / 2) + (Items.rollerLine[2].frameWidth / 100f) * (Sounds.effectsMaxVolume * 100);
        }

        public void CursorSeleectUpdate()
        {
            for (int i = 0; i < Items.cursorButton.Length; i++)
            {
                if (Items.cursorButton[i].clicked == true)
                {
                    // If several buttons report a click in one frame, the highest index wins
                    // because it is applied last.
                    Items.player.cursorChoice = i;
                    Items.player.UpdateCursor(i);
                }
            }
        }
    }
}
