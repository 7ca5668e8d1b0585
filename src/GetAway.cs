/*
 * Runs the car-chase stage. Start resets the enemy count to 10, revives the enemy cars, both
 * background lines, the player car and the HP bar, and asks Sounds to fade over to "carChase".
 * Each Update counts destroyed enemies and respawns them, resizes the HP bar and scrolls the two
 * object lines, then hands the rest to Items.GetAwayUpdate. The stage raises finish when the count
 * runs out or the car reaches X 2000, and win only in the first case. Draw puts the HUD text on a
 * black strip and then draws all Items.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace TrailOfFearsPC
{
    class GetAway
    {
        /// <summary>
        /// Start overwrites this with 10 before each run.
        /// </summary>
        private int enemiesLeft = 15;
        SpriteFont compFont;
        public bool win;
        /// <summary>
        /// Frames left until the next LineShoot.
        /// </summary>
        int lineTimer;
        /// <summary>
        /// Index of the next object in both lines to recycle; it wraps to 0 after the last.
        /// </summary>
        int nextLine;

        public bool finish;

        private Rectangle blackRectangle;

        public GetAway()
        {
        }

        // Initialize Object(s)
        public void Initialize()
        {
            Items.GetAwayInitialize();
        }

        public void LoadContent(ContentManager Content)
        {
            compFont = Content.Load<SpriteFont>("Other/buttonFont");
            foreach (Obj o in Items.getAwayObjList)
                o.LoadContent(Content);
            // A 1280x75 strip drawn at depth .5 behind the HUD text, which is drawn at depth 1.
            blackRectangle = new Rectangle(0, 0, 1280, 75);
        }

        // Called When Going to GetAway Screen
        public void Start()
        {
            win = false;
            enemiesLeft = 10;
            Sounds.SongChangeStart("carChase");

            foreach (Car c in Items.enemyCar)
            {
                c.alive = true;
                c.hp = c.maxHp;
            }
            foreach (Obj o in Items.GetAwayLine1)
                o.alive = true;
            foreach (Obj o in Items.GetAwayLine2)
                o.alive = true;
            Items.GetAwayCar.alive = true;
            Items.GetAwayCar.hp = Items.GetAwayCar.maxHp;

            Items.player.clickHold = true;
            Items.GetAwayBG.alive = true;
            Items.HpBG.alive = true;
            Items.HpFG.alive = true;
        }

        public void Update(GameTime gameTime)
        {
            EnemyUpdate();
            HealthUpdate();
            LinesUpdate();
            Items.GetAwayUpdate(gameTime);
            // The stage also finishes when the player's car reaches X 2000; only an enemy count
            // down to zero counts as a win.
            if (enemiesLeft <= 0 || Items.GetAwayCar.location.X >= 2000)
            {
                finish = true;
                if (enemiesLeft <= 0)
                    win = true;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.DrawString(compFont, " HP:", new Vector2(50, 15), Color.White, 0f, Vector2.Zero, 1.5f, SpriteEffects.None, 1f);
            spriteBatch.DrawString(compFont, " Enemies Left:  " + enemiesLeft, new Vector2(600, 15), Color.White, 0f, Vector2.Zero, 1.5f, SpriteEffects.None, 1f);
            spriteBatch.Draw(Items.black, blackRectangle, blackRectangle, Color.White, 0f, Vector2.Zero, SpriteEffects.None, .5f);
            Items.Draw(spriteBatch);
        }

        // Updates Obj Lines
        public void LinesUpdate()
        {
            // Both lines move 25 per update. The timer counts 20 down to 0 and then recycles one
            // object, so one object returns to the left edge every 21 updates, starting on the
            // first update.
            int speed = 25;
            // Shooting Sequence
            if (lineTimer == 0)
            {
                lineTimer = 20;
                LineShoot();
            }
            else
                lineTimer--;
            // Updates Obj Loacations
            for (int i = 0; i < Items.GetAwayLine1.Length; i++)
            {
                Items.GetAwayLine1[i].location.X += speed;
                // Uses Line1's length for both arrays, so Line2 must have at least as many
                // objects.
                Items.GetAwayLine2[i].location.X += speed;
            }
        }

        // Sets An Enemy's X Off Screen
        public void LineShoot()
        {
            // Line 1 Enemy Reset
            Items.GetAwayLine1[nextLine].location.X = -200;
            // Line 2 Enemy Reset
            Items.GetAwayLine2[nextLine].location.X = -200;
            nextLine++;
            if (nextLine >= Items.GetAwayLine1.Length)
                nextLine = 0;
        }

        // Changes Frame Width of HpBar
        public void HealthUpdate()
        {
            // Bar width scales with hp using integer math, e.g. texture width 200, hp 30 and maxHp
            // 40 give 150, and the bar is moved left by half of the missing 50, which is 25.
            Items.HpFG.frameWidth = (Items.GetAwayCar.hp * Items.HpFG.texture.Width / Items.GetAwayCar.maxHp);
            Items.HpFG.location.X = Items.HpBG.location.X - ((Items.HpFG.texture.Width - (Items.GetAwayCar.hp * Items.HpFG.texture.Width / Items.GetAwayCar.maxHp)) / 2);
        }

        // Respawns Dead Enemies
        public void EnemyUpdate()
        {
            foreach (Car c in Items.enemyCar)
            {
                if (c.enemyMinus == true)
                {
                    // enemyMinus is consumed once, so each kill lowers the count one time.
                    enemiesLeft--;
                    c.enemyMinus = false;
                }
                // A dead car is recycled only after it reaches X 2000, while more than 3 enemies
                // remain and once its spawn timer is 0. At 3 or fewer no new enemies appear.
                if (c.dead == true && c.location.X >= 2000 && enemiesLeft > 3 && c.spawnTimer == 0)
                {
                    int i = Items.Roll(0, 2);
                    int r = Items.Roll(0, 10);
                    Car.Weapon weap;
                    // Rolls above 6 arm the respawned vehicle with a laser; the other roll picks a
                    // car on 0 and a truck otherwise.
                    if (r > 6)
                        weap = Car.Weapon.laser;
                    else
                        weap = Car.Weapon.gun;
                    if (i == 0)
                        c.TypeUpdate("car", Items.Roll(0, 3), weap);
                    else
                        c.TypeUpdate("truck", Items.Roll(0, 3), weap);
                    c.Spawn(100);
                }
            }
        }
    }
}
