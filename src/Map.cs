/*
 * Draws a map sprite with a trail of small dots laid over it, revealing the trail one dot at a
 * time as travelDistance grows. LoadContent loads the dot texture and then builds a fixed list of
 * dot positions. The list begins at a point offset from the sprite's top-left corner, and each
 * later dot is a small step from the one before it. Draw renders the map through the base class,
 * then draws the first travelDistance + 1 dots from that list, but only while alive is set.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TrailOfFearsPC
{
    class Map : Obj
    {
        /// <summary>
        /// Texture drawn once for every revealed point of the trail; it is loaded from the asset
        /// name held in dotString.
        /// </summary>
        Texture2D dot;
        Rectangle dotSource;
        /// <summary>
        /// Origin passed to SpriteBatch.Draw, so each dot is centred on its stored position rather
        /// than hung from its top-left corner.
        /// </summary>
        Vector2 dotCenter;
        string dotString;
        /// <summary>
        /// Position of the most recently added dot; AddPixel offsets each new dot from it.
        /// </summary>
        Vector2 currentDot;
        /// <summary>
        /// Index of the last dot to draw: 0 shows only the starting dot, any negative value shows
        /// none, and values past the end of the list show the whole trail.
        /// </summary>
        public int travelDistance;

        int x;
        int y;

        int testTimer = 0;

        /// <summary>
        /// Screen positions of the trail in drawing order, filled once by CreatePixelList and never
        /// cleared, so each further call appends another copy of the path.
        /// </summary>
        List<Vector2> dotPosition = new List<Vector2>();

        public Map(Vector2 pos, string sprName, float newDepth, string newDot)
            : base(pos, sprName, newDepth)
        {
            dotString = newDot;
        }

        public override void LoadContent(ContentManager Content)
        {
            base.LoadContent(Content);

            // The dot asset is loaded after base.LoadContent, and CreatePixelList runs last
            // because it reads frameWidth and frameHeight.
            dot = Content.Load<Texture2D>(dotString);

            dotSource = new Rectangle(0, 0, dot.Width, dot.Height);

            // Integer halves of the texture size, so a 5x5 dot gives an origin of (2, 2).
            dotCenter = new Vector2(dotSource.Width/2, dotSource.Height/2);

            CreatePixelList();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            if (alive)
            {
                // The loop is inclusive of travelDistance. The bounds check below lets
                // travelDistance run past the 200 stored dots without an index error.
                for (int i = 0; i <= travelDistance; i++)
                {
                    if (i < dotPosition.Count)
                    {
                        // The layer depth is set just off the map's own depth, so the dots keep a
                        // fixed stacking order against the map sprite.
                        spriteBatch.Draw(dot, dotPosition[i], dotSource, Color.White, 0,dotCenter, 1, SpriteEffects.None, depth + 0.001f);
                    }
                }
            }
        }

        public void CreatePixelList()
        {
            // The first dot sits at (126, 44) from the sprite's top-left corner, found by taking
            // half the frame from location. For example, location (400, 300) with a 256x192 frame
            // gives (398, 248).
            dotPosition.Add(new Vector2(126 + (location.X - frameWidth/2), 44 + (location.Y - frameHeight / 2)));
            // This seeds the chain so the first AddPixel steps from the starting dot.
            currentDot = dotPosition[0];

            // There are 199 steps, giving 200 dots with indices 0 to 199. Each step moves at most
            // one unit on each axis, and negative y moves the trail up the screen.
            AddPixel(1, -1);
            AddPixel(1, -1);
            AddPixel(1, -1);
            AddPixel(1, -1);
            AddPixel(1, -1);
            AddPixel(1, -1);
            AddPixel(1, 0);
            AddPixel(1, -1);
            AddPixel(1, 0);
            AddPixel(1, -1);
            AddPixel(1, 0);
            AddPixel(1, -1);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(0, 1);
            AddPixel(0, 1);
            AddPixel(0, 1);
            AddPixel(0, 1);
            AddPixel(0, 1);
            AddPixel(0, 1);
            AddPixel(0, 1);
            AddPixel(0, 1);
            AddPixel(0, 1);
            AddPixel(0, 1);
            AddPixel(1, 0);
            AddPixel(1, 1);
            AddPixel(1, 0);
            AddPixel(1, 1);
            AddPixel(1, 0);
            AddPixel(1, 1);
            AddPixel(1, 0);
            AddPixel(1, 1);
            AddPixel(1, 0);
            AddPixel(1, 1);
            AddPixel(1, 0);
            AddPixel(1, 1);
            AddPixel(1, 0);
            AddPixel(1, 1);
            AddPixel(1, 0);
            AddPixel(1, 1);
            AddPixel(1, 0);
            AddPixel(1, 1);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(0, 1);
            AddPixel(0, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(0, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 1);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 1);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 1);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 1);
            AddPixel(1, 0);
            AddPixel(0, 1);
            AddPixel(0, 1);
            AddPixel(0, 1);
            AddPixel(0, 1);
            AddPixel(0, 1);
            AddPixel(0, 1);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 1);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 1);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 1);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(0, 1);
            AddPixel(0, 1);
            AddPixel(0, 1);
            AddPixel(0, 1);
            AddPixel(1, 1);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, -1);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(0, 1);
            AddPixel(0, 1);
            AddPixel(1, 1);
            AddPixel(0, 1);
            AddPixel(0, 1);
            AddPixel(1, 1);
            AddPixel(0, 1);
            AddPixel(0, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 1);
            AddPixel(1, 0);
            AddPixel(1, 0);
            AddPixel(1, 0);
        }

        /// <summary>
        /// Appends one dot offset from currentDot by the given step, then makes that dot the new
        /// currentDot. Calls therefore build a connected path, and their order matters.
        /// </summary>
        public void AddPixel(int x, int y)
        {
            // Each unit of step becomes 2 pixels, so AddPixel(1, -1) from (398, 248) adds a dot at
            // (400, 246).
            x *= 2;
            y *= 2;
            dotPosition.Add(new Vector2(currentDot.X + x, currentDot.Y + y));
            // This reads the dot just added, so the next call steps from the new end of the trail.
            currentDot = dotPosition[dotPosition.Count - 1];
        }
    }
}
