/*
 * Base game object that pairs a sprite-sheet texture with a location and animation state, and from
 * them works out a screen position, a collision box and a source rectangle on every Update.
 * Construct it with a sprite name, then call LoadContent before Update or Draw, because Draw needs
 * the texture and LoadContent sizes the frame when no width was given. Update wraps rotation,
 * rebuilds the collision box, offsets the location by Items.Camera unless stationary, and steps
 * the animation on a timer. Draw renders only when alive is set and hidden is not. pushTo and
 * PointDirection both work in degrees on screen axes.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace TrailOfFearsPC
{
    class Obj
    {
        public Vector2 position;
        /// <summary>
        /// location is the object's own coordinate; position is derived from it in Update, as
        /// location plus Items.Camera, or equal to location when stationary.
        /// </summary>
        public Vector2 location;

        public float speed;

        public float rotation;

        public bool alive;
        public bool hidden;

        public float depth;

        public Texture2D texture;
        public String spriteName;

        public bool stationary;

        public float scale = 1;
        public Color color = Color.White;

        public Rectangle spriteRectangle;
        public Rectangle collisionBox;

        public float timer;

        public int currentFrame;
        public int frameRow;
        public int frames;
        public int frameWidth;
        public int frameHeight;
        public int interval;

        public SpriteEffects effect;

        /// <summary>
        /// Pixels trimmed from each side of the collision box, so each buffer is subtracted twice
        /// from the box's width or height.
        /// </summary>
        public int collisionBoxXBuffer;
        public int collisionBoxYBuffer;

        public Obj(Vector2 pos, String sprName, float newDepth)
        {
            location = pos;
            spriteName = sprName;
            depth = newDepth;
            
        }

        public Obj(Vector2 pos, String sprName, float newDepth, int newFrameWidth, int newFrameHeight, int newFrameRow = 0, int newInterval = 0, int newFrames = 0)
        {
            location = pos;
            spriteName = sprName;
            depth = newDepth;

            UpdateSprite(newFrameWidth, newFrameHeight, newFrameRow, newInterval, color, 0, newFrames, SpriteEffects.None);

        }
        /// <summary>
        /// Loads the sprite texture and, if no frame size was set, uses the whole texture as the frame.
        /// </summary>
        public virtual void LoadContent(ContentManager Content)
        {
            texture = Content.Load<Texture2D>(spriteName ?? "");

            // The first constructor leaves frameWidth at 0, so the whole texture becomes a single,
            // non-animated frame.
            if (!(frameWidth > 0))
            {
                UpdateSprite(texture.Width, texture.Height, 0, 0, color, 0, 0, effect);
            }
        }

        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public virtual void Update(GameTime gameTime)
        {
            // Only one 360 is removed or added per call, so 800 becomes 440 here and is brought
            // into range on later updates.
            if (rotation > 360)
            {
                rotation -= 360;
            }
            else if (rotation < 0)
            {
                rotation += 360;
            }

            // Near 90 or 270 degrees the sprite lies sideways, so frame width, height and buffers
            // swap. With a 32x16 frame, scale 2, rotation 90, position (100,100) and no buffers,
            // the box is X 84, Y 68, 32 wide and 64 high.
            if (rotation > 45 && rotation < 135 || rotation > 225 && rotation < 315 )
            {
                collisionBox.X = (int)(position.X - frameHeight * scale/2 + collisionBoxYBuffer);
                collisionBox.Y = (int)(position.Y - frameWidth*scale / 2 + collisionBoxXBuffer);
                collisionBox.Width = (int)(frameHeight * scale) - collisionBoxYBuffer * 2;
                collisionBox.Height = (int)(frameWidth * scale) - collisionBoxXBuffer  * 2;

            }
            else
            {
                collisionBox.X = (int)(position.X - frameWidth *scale / 2 + collisionBoxXBuffer);
                collisionBox.Y = (int)(position.Y - frameHeight * scale / 2 + collisionBoxYBuffer);
                collisionBox.Width = (int)(frameWidth * scale) - collisionBoxXBuffer * 2;
                collisionBox.Height = (int)(frameHeight * scale) - collisionBoxYBuffer  * 2;
            }

            // frameRow is used directly as the pixel Y of the source rectangle, not as a row
            // index.
            spriteRectangle = new Rectangle(currentFrame * frameWidth, frameRow, frameWidth, frameHeight);

            if (!stationary)
            {
                position.X = Items.Camera.X + location.X;
                position.Y = Items.Camera.Y  + location.Y;
            }
            else
            {
                position = location;
            }

            // frames is the last frame index, so frames+1 frames cycle. The timer gains half the
            // elapsed milliseconds, so interval 100 advances a frame after just over 200 ms.
            if (interval > 0)
            {
                if (currentFrame > frames) currentFrame = 0;
                spriteRectangle = new Rectangle(currentFrame * frameWidth, frameRow, frameWidth, frameHeight);
                timer += (float)(gameTime.ElapsedGameTime.TotalMilliseconds) / 2;

                if (timer > interval)
                {
                    currentFrame++;
                    timer = 0;
                    if (currentFrame > frames) currentFrame = 0;
                }
            }


           
        }
        
        public virtual void Draw(SpriteBatch spriteBatch){
            if (!alive || hidden) return;
            

            // The origin is the frame's center, so rotation and scaling pivot there and the drawn
            // sprite is centered on the same point as the collision box.
            Vector2 center = new Vector2(frameWidth/2, frameHeight/2);


            if (!stationary)
            {
                spriteBatch.Draw(texture, position, spriteRectangle, color, MathHelper.ToRadians(rotation), center, scale, effect, depth);
            }
            else if (stationary)
            {
                spriteBatch.Draw(texture, location, spriteRectangle, color, MathHelper.ToRadians(rotation), center, scale, effect, depth);
            }
        }


        //Width, height, row, frames until change, color, frame, amount of frames, effect
        public void UpdateSprite(int newFrameWidth, int newFrameHeight, int newFrameRow, int newInterval, Color newColor, int newCurrentFrame = 0, int newFrames = 0, SpriteEffects newEffect = SpriteEffects.None){
            frames = newFrames;
            interval = newInterval;
            color = newColor;
            frameRow = newFrameRow;
           

            frameWidth = newFrameWidth;
            frameHeight = newFrameHeight;
            currentFrame = newCurrentFrame;
            effect = newEffect;

            spriteRectangle = new Rectangle(currentFrame * frameWidth, frameRow, frameWidth, frameHeight);
        }

        /// <summary>
        /// Moves location by pix pixels toward dir degrees, where 90 points down the screen: pix
        /// 10, dir 90 adds 10 to location.Y.
        /// </summary>
        public void pushTo(float pix, float dir){
            float dirLength = (float)Math.Cos(MathHelper.ToRadians(dir));
            float dirHeight = (float)Math.Sin(MathHelper.ToRadians(dir));

            location.X += pix * dirLength;
            location.Y += pix * dirHeight;
        }

        /// <summary>
        /// Returns the angle in [0,360) from (x,y) toward (x2,y2), in the form pushTo takes. From
        /// (0,0) to (10,0), atan2 gives 180 and subtracting 180 leaves 0.
        /// </summary>
        public float PointDirection(float x, float y, float x2, float y2){
            float subX = x - x2;
            float subY = y - y2;

            float degrees = MathHelper.ToDegrees((float)Math.Atan2(subY, subX));
            degrees = (degrees - 180.0f) % 360.0f;
            // C# % keeps the sign of its left operand, so negative results are shifted up by 360
            // here.
            if (degrees < 0.0f) degrees += 360.0f;

            return degrees;

            
        }


        
    }



}
