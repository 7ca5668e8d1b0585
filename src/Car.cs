/*
 * Simulates one vehicle in the chase scene: either the gamepad-driven player car or an enemy that
 * keeps pace with Items.GetAwayCar and shoots at it. Each car owns a turret, an explosion sprite
 * and a pool of 25 bullet objects, used as gun rounds or as a chain of laser beam segments. Update
 * runs, in order, respawn timing, screen clamping, input or AI, bump decay, bullets, collisions
 * against every other Car in Items.getAwayObjList and the death spin, then syncs the turret and
 * explosion. A car takes damage by scanning the other cars' bullets, and hp reaching 0 triggers
 * Death once, until Spawn and Respawn revive it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TrailOfFearsPC
{
    class Car : Obj
    {
        public Obj explosion;
        public int maxHp = 300;
        /// <summary>
        /// 0 means no respawn is pending. Spawn sets it to 1 and Respawn counts it up each update
        /// until it reaches maxSpawnTimer.
        /// </summary>
        public int spawnTimer = 0;
        int maxSpawnTimer = 1;

        /// <summary>
        /// Raised when an enemy car dies; nothing in this class clears it.
        /// </summary>
        public bool enemyMinus;
        public int enemySpeed = 2;
        Cue collisionCue;
        public Cue cue;

        #region Weapons
        public enum Weapon
        {
            gun,
            laser
        }
        public Weapon weapon;
        #endregion

        /// <summary>
        /// Knock-back offset set by CarCollision and shrunk by 2 per axis each update in
        /// BumpUpdate.
        /// </summary>
        Vector2 bump;
        public bool dead;
        /// <summary>
        /// Enemies drift back to within 50 pixels of this Y. Respawn does not change it.
        /// </summary>
        public int startY;

        public int hp;
        public int enemyShootInterval;
        public Obj turret;
        public bool player;
        /// <summary>
        /// Index of the next pooled bullet to fire; wraps at the pool length.
        /// </summary>
        int nextBullet;
        int shootTimer;
        public Obj[] bullets = new Obj[25];
        Color laserColor = Color.Red;
        int roll;
        bool spinOutRight;
        bool laserOn;
        /// <summary>
        /// Counts beam updates; the laser shuts off once this reaches 100.
        /// </summary>
        int laserTimer = 0;
        bool endLaser;

        /// <summary>
        /// Set only by TypeUpdate. It picks the turret offset in Update, and while it is null the
        /// turret is not repositioned.
        /// </summary>
        string type;

        public Car(Vector2 pos, string sprName, float newDepth)
            : base(pos, sprName, newDepth)
        {
            weapon = Weapon.gun;

            startY = (int)pos.Y;

            // Turret and bullets sit just above the car in depth, with the explosion above both;
            // both constructors build these parts the same way.
            turret = new Obj(pos, "GetAway/turret", newDepth + 0.001f, 70, 70, 0, 0, 0);
            explosion = new Obj(pos, "GetAway/flames", newDepth + 0.005f, 100, 50, 0, 40, 2);

            for (int i = 0; i < bullets.Length; i++)
            {
                bullets[i] = new Obj(new Vector2(), "GetAway/bullet", newDepth + 0.0001f, 7, 3, 0, 0, 0);
            }
        }

        public Car(Vector2 pos, string sprName, float newDepth, int newFrameWidth, int newFrameHeight, int newFrameRow = 0, int newInterval = 0, int newFrames = 0)
            : base(pos, sprName, newDepth, newFrameWidth, newFrameHeight, newFrameRow, newInterval, newFrames)
        {
            weapon = Weapon.gun;

            startY = (int)pos.Y;

            turret = new Obj(pos, "GetAway/turret", newDepth + 0.001f, 70, 70, 0, 0, 0);
            explosion = new Obj(pos, "GetAway/flames", newDepth + 0.005f, 100, 50, 0, 40, 2);

            for (int i = 0; i < bullets.Length; i++)
            {
                bullets[i] = new Obj(new Vector2(), "GetAway/bullet", newDepth + 0.0001f, 7, 3, 0, 0, 0);
            }
        }

        public override void LoadContent(ContentManager Content)
        {
            // hp is filled here, so a maxHp changed after construction but before LoadContent
            // becomes the starting hp.
            hp = maxHp;
            foreach (Obj bullet in bullets)
                bullet.LoadContent(Content);
            turret.LoadContent(Content);
            explosion.LoadContent(Content);
            base.LoadContent(Content);
        }

        public override void Update(GameTime gameTime)
        {
            Respawn();

            #region DontGoOffScreen
            // Only the living player car is clamped, to x 1..1279 and y 101..719; dead cars can
            // slide off to the right.
            if (player == true && dead == false)
            {
                if (location.X < 0)
                    location.X = 1;

                if (location.X > 1280)
                    location.X = 1279;

                if (location.Y < 100)
                    location.Y = 101;

                if (location.Y > 720)
                    location.Y = 719;
            }
            #endregion

            // A dead car gets no aiming, steering or shooting, but it still decays bumps, moves
            // its bullets and takes collisions.
            if (dead == false)
            {
                WeaponUpdate();
                PlayerUpdate();
                EnemyUpdate();
            }

            BumpUpdate();
            BulletUpdate(gameTime);
            Collisions();
            Dead();
            // dead is set inside Death, so this fires once per life even though hp stays at or
            // below 0.
            if (hp <= 0 && dead == false)
                Death();

            #region Sprite Updates

            // The turret's alive flag mirrors the car's, and the explosion shows only while the
            // car is dead.
            if (alive == true)
            {
                if (turret.alive == false)
                    turret.alive = true;
            }
            else if (alive == false)
                if (turret.alive == true)
                    turret.alive = false;

            if (dead == true)
            {
                if (explosion.alive == false)
                    explosion.alive = true;
            }
            else if (dead == false)
                if (explosion.alive == true)
                    explosion.alive = false;

            // The turret's X offset depends on the body type: +15 for car, -15 for truck, +3 for
            // humvee.
            if (type == "car")
            {
                turret.location.X = location.X + 15;
                turret.location.Y = location.Y;
            }

            else if (type == "truck")
            {
                turret.location.X = location.X - 15;
                turret.location.Y = location.Y;
            }

            else if (type == "humvee")
            {
                turret.location.X = location.X + 3;
                turret.location.Y = location.Y;
            }

            explosion.location = location;
            explosion.rotation = rotation;
            // pushTo gets half the car width back, plus half the explosion's 100-pixel width,
            // along the car's rotation. For a 150-wide car that is -75 + 50 = -25.
            explosion.pushTo(-(frameWidth / 2) + explosion.frameWidth / 2, rotation);
            explosion.Update(gameTime);

            turret.Update(gameTime);
            #endregion

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (alive == true)
            {
                turret.Draw(spriteBatch);
                explosion.Draw(spriteBatch);

                foreach (Obj bullet in bullets)
                    bullet.Draw(spriteBatch);

                base.Draw(spriteBatch);

            }
        }

        public void PlayerUpdate()
        {
            //movement and aiming updater
            if (player == true)
            {
                GamePadState state = GamePad.GetState(Items.controller);

                #region Aiming
                // Right stick beyond 0.02 aims and fires by setting the shared click, which
                // overwrites the A-button click for this frame. Atan2 is negated because screen Y
                // grows downward, and the angle is stored in degrees.
                if (state.ThumbSticks.Right.Length() > 0.02)
                {
                    Items.player.click = true;
                    float stickAngle = -(float)Math.Atan2(state.ThumbSticks.Right.Y, state.ThumbSticks.Right.X);
                    turret.rotation = MathHelper.ToDegrees(stickAngle);
                }

                else
                    Items.player.click = false;
                #endregion

                #region Movement

                int playerSpeed;

                // Left stick moves the car up to 4 pixels per update per axis, with Y inverted for
                // screen space.
                if (state.ThumbSticks.Left.Length() > 0.02)
                {
                    playerSpeed = 4;                    
                    location.X += state.ThumbSticks.Left.X * playerSpeed;
                    location.Y -= state.ThumbSticks.Left.Y * playerSpeed;
                }

                #endregion

                #region Shooting
                if (shootTimer > 0)
                    shootTimer--;

                // The player fires the gun at most once every 7 updates while click holds; the
                // laser is never fired from here.
                if (Items.player.click == true && shootTimer <= 0)
                    if (weapon == Weapon.gun)
                    {
                        Shoot();
                        shootTimer = 7;
                    }
                #endregion

                // Xmovement and Ymovement are added only if the result stays strictly inside the
                // play area.
                if (location.X + Items.player.Xmovement > 0 && location.X + Items.player.Xmovement < 1280)
                    location.X += Items.player.Xmovement;

                if (location.Y + Items.player.Ymovement > 100 && location.Y + Items.player.Ymovement < 720)
                    location.Y += Items.player.Ymovement;
            }
        }

        public void EnemyUpdate()
        {
            if (player == false)
            {
                // Enemies settle with their X 50 to 100 pixels right of the getaway car. With the
                // target at 400, an enemy at 420 moves right until it reaches 450, and one at 520
                // moves left until it reaches 500.
                if (Items.GetAwayCar.location.X > location.X - 50)
                    location.X += enemySpeed;

                else if (Items.GetAwayCar.location.X < location.X - 100)
                    location.X -= enemySpeed;

                if (location.Y - 50 > startY)
                    location.Y -= enemySpeed;

                else if (location.Y + 50 < startY)
                    location.Y += enemySpeed;

                // Gun enemies fire when shootTimer reaches 15, so once every 16 updates, since the
                // reset to 0 takes one update.
                if (weapon == Weapon.gun)
                {
                    enemyShootInterval = 15;
                    turret.rotation = PointDirection(
                        turret.position.X,
                        turret.position.Y,
                        Items.GetAwayCar.position.X,
                        Items.GetAwayCar.position.Y);

                    if (shootTimer >= enemyShootInterval)
                    {
                        Shoot();
                        shootTimer = 0;
                    }

                    else
                        shootTimer++;
                }

                // Laser enemies count to 150, but BulletUpdate holds shootTimer at 0 during the
                // 100-update beam, so the count starts after the beam ends.
                if (weapon == Weapon.laser)
                {
                    enemyShootInterval = 150;
                    turret.rotation = PointDirection(
                        turret.position.X,
                        turret.position.Y,
                        Items.GetAwayCar.position.X,
                        Items.GetAwayCar.position.Y);

                    if (shootTimer >= enemyShootInterval)
                    {
                        Shoot();
                        shootTimer = 0;
                    }

                    else
                        shootTimer++;
                }
            }
        }

        public void WeaponUpdate()
        {
            // The turret sheet uses row 0 for the gun and row 70 for the laser.
            if (weapon == Weapon.gun && turret.frameRow != 0)
                turret.frameRow = 0;

            else if (weapon == Weapon.laser && turret.frameRow != 70)
                turret.frameRow = 70;

        }

        #region Bullets
        public void Shoot()
        {
            if (weapon == Weapon.gun)
            {
                // Enemy gunfire sound is skipped while the getaway car's own gun cue plays. Each
                // car stops its previous cue before starting a new one. The sound plays only when
                // the car is at most half a body width past the right edge.
                if ((player == false  && (Items.GetAwayCar.cue == null || Items.GetAwayCar.cue.IsPlaying == false)) || player == true)
                {
                    if (cue != null)
                        cue.Stop(AudioStopOptions.Immediate);

                    cue = Sounds.soundBank.GetCue("gun");

                    if(location.X <= 1280 + (frameWidth/2))
                        cue.Play();
                }

                // Gun rounds come from the pool in round robin, so the 26th shot reuses the first
                // bullet wherever it is.
                Obj shooter = bullets[nextBullet];
                shooter.depth = depth + 0.0001f;
                shooter.location = turret.location;
                shooter.rotation = turret.rotation;
                // The round starts at the turret, pushed 30 along the turret angle, and
                // BulletUpdate then moves it 10 per update.
                shooter.pushTo(30, shooter.rotation);
                shooter.speed = 10;
                shooter.alive = true;
                shooter.UpdateSprite(25, 3, 0, 0, shooter.color, 0, 0, SpriteEffects.None);

                nextBullet++;
                if (nextBullet >= bullets.Length) nextBullet = 0;
            }

            else if(weapon == Weapon.laser)
            {
                // The laser only switches every pool bullet to the beam sprite and sets laserOn;
                // BulletUpdate does the layout and timing.
                foreach (Obj bullet in bullets)
                    bullet.UpdateSprite(25, 5, 30, 0, laserColor, 0, 0, SpriteEffects.None);

                laserOn = true; 
            }
        }

        public void BulletUpdate(GameTime gameTime)
        {
            if (weapon == Weapon.gun)
            {
                foreach (Obj bullet in bullets)
                {
                    bullet.Update(gameTime);
                    // Every pool bullet is moved each update, live or not. Leaving the area
                    // -50..1300 by -50..800 kills it.
                    bullet.pushTo(bullet.speed, bullet.rotation);

                    if (bullet.location.X > 1300 || bullet.location.X < -50 || bullet.location.Y < -50 || bullet.location.Y > 800)
                        bullet.alive = false;

                    // Frame 4 ends the hit animation given in Collisions. The bullet is then
                    // parked at zero and reset to a round sprite for reuse.
                    if (bullet.currentFrame == 4)
                    {
                        bullet.alive = false;
                        bullet.location = Vector2.Zero;
                        bullet.UpdateSprite(7, 5, 0, 0, bullet.color, 0, 0, SpriteEffects.None);
                    }
                }
            }

            else if (weapon == Weapon.laser)
            {
                if (laserOn == true)
                {
                    // endLaser is reset once per update and latches true at the first segment
                    // touching another car, so every later segment stays short of the hit.
                    endLaser = false;

                    for (int i = 0; i < bullets.Length; i++)
                    {
                        Obj bullet = bullets[i];
                        bullet.UpdateSprite(25, 5, 36, 0, laserColor, 0, 0, SpriteEffects.None);
                        bullet.location = turret.location;
                        bullet.rotation = turret.rotation;
                        // Segment i is placed frameWidth * i + 25 along the turret angle, laying
                        // the 25 segments end to end.
                        bullet.pushTo((bullet.frameWidth * i) + 25, bullet.rotation);
                        bullet.alive = true;

                        for (int j = 0; j < Items.getAwayObjList.Count; j++)
                            if (Items.getAwayObjList[j].GetType() == typeof(Car) && Items.getAwayObjList[j] != this)
                                if (bullet.collisionBox.Intersects(Items.getAwayObjList[j].collisionBox))
                                    endLaser = true;
                                        
                        // Segments before any hit get row 30; those from the hit onward keep row
                        // 36.
                        if (endLaser == false)
                            bullet.frameRow = 30;

                        // The first row-36 segment after a row-30 one becomes a randomly flipped
                        // hit sprite, placed half a segment beyond the previous one. A hit on
                        // segment 0 therefore shows no hit sprite.
                        if (i != 0 && bullet.frameRow == 36 && bullets[i-1].frameRow == 30)
                        {
                            roll = Items.Roll(0, 2);
                            if (roll == 0)
                                bullet.UpdateSprite(30, 25, 5, 10, Color.White, 0, 6, SpriteEffects.None);

                            else
                                bullet.UpdateSprite(30, 25, 5, 10, Color.White, 0, 6, SpriteEffects.FlipVertically);

                            bullet.location = bullets[i - 1].location;
                            bullet.rotation = bullets[i-1].rotation;
                            bullet.pushTo(bullets[i-1].frameWidth/2, bullets[i-1].rotation);
                        }

                        bullet.Update(gameTime);
                    }

                    // After 100 beam updates all segments die and laserOn clears; until then
                    // shootTimer is held at 0.
                    if (laserTimer >= 100)
                    {
                        foreach (Obj bullet in bullets)
                        {
                            bullet.alive = false;
                        }

                        laserTimer = 0;
                        laserOn = false;
                    }

                    else
                    {
                        laserTimer++;
                        shootTimer = 0;
                    }
                }
            }
        }
        #endregion

        public void Collisions()
        {
            #region Car vs Bullets/Car
            // Each car checks every other live object whose exact type is Car. Both cars of a
            // touching pair run this, so CarCollision runs twice on each per frame; bump ends up
            // the same because CarCollision assigns it rather than adding to it.
            for (int i = 0; i < Items.getAwayObjList.Count; i++)
            {
                if (Items.getAwayObjList[i].alive == true && Items.getAwayObjList[i].GetType() == typeof(Car) && Items.getAwayObjList[i] != this)
                {
                    Car car = (Car)Items.getAwayObjList[i];

                    if (car.collisionBox.Intersects(collisionBox))
                    {
                        // The car with the greater Y, lower on screen, is bumped down and the
                        // other up.
                        if (location.Y > car.location.Y)
                        {
                            CarCollision(false);
                            car.CarCollision(true);
                        }

                        else
                        {
                            CarCollision(true);
                            car.CarCollision(false);
                        }
                    }

                    for (int j = 0; j < car.bullets.Length; j++)
                    {
                        Obj bul = car.bullets[j];

                        if (bul.collisionBox.Intersects(collisionBox) && bul.alive == true)
                        {
                            // A live gun round with frameRow 0 that touches this car stops, steps
                            // 20 back along its heading, switches to a randomly flipped hit sprite
                            // and deals 9 damage. A 300-hp car therefore falls on the 34th hit.
                            if (car.weapon == Weapon.gun && bul.frameRow == 0)
                            {
                                bul.depth = turret.depth + 0.01f;
                                bul.speed = 0;
                                bul.pushTo(-20, bul.rotation);

                                roll = Items.Roll(0, 2);

                                if (roll == 0)
                                    bul.UpdateSprite(30, 25, 5, 10, Color.White, 0, 6, SpriteEffects.None);

                                else
                                    bul.UpdateSprite(30, 25, 5, 10, Color.White, 0, 6, SpriteEffects.FlipVertically);

                                hp -= 9;
                            }

                            else if (car.weapon == Weapon.laser && bul.frameRow == 5)
                            {
                                // Laser damage is 1 per update from each touching segment with
                                // frameRow 5, the row passed for the hit sprite.
                                hp -= 1;
                            }
                        }
                    }
                }
            }
            #endregion
        }

        public void CarCollision(bool up)
        {
            // The collision sound plays only while the car is within the screen's width; the bump
            // is set either way.
            if (position.X <= 1280)
            {
                if (collisionCue != null)
                    collisionCue.Stop(AudioStopOptions.Immediate);

                collisionCue = Sounds.soundBank.GetCue("collision");
                collisionCue.Play();
            }
            // Bump always pushes right by 20, and up or down by 15.
            if (up == true)
                bump = new Vector2(20, -15);

            else
                bump = new Vector2(20, 15);
        }

        public void BumpUpdate()
        {
            // Each axis shrinks by 2 toward zero before it is applied. A bump of (20,15) moves the
            // car 18+16+...+2 = 90 pixels right and 13+11+...+1 = 49 pixels down over about ten
            // updates.
            int bumpN = 2;

            if (bump.X - bumpN > 0)
                bump.X -= bumpN;

            else if (bump.X + bumpN < 0)
                bump.X += bumpN;

            else
                bump.X = 0;

            if (bump.Y - bumpN > 0)
                bump.Y -= bumpN;

            else if (bump.Y + bumpN < 0)
                bump.Y += bumpN;

            else
                bump.Y = 0;

            // A step that would leave 0..720 or 0..1280 is skipped rather than clamped.
            if (location.Y + bump.Y > 0 && location.Y + bump.Y < 720)
                location.Y += bump.Y;

            if (location.X + bump.X > 0 && location.X + bump.X < 1280)
                location.X += bump.X;
        }

        public void Death()
        {
            if (cue != null)
                cue.Stop(AudioStopOptions.Immediate);

            cue = Sounds.soundBank.GetCue("explosion");
            cue.Play();

            if(player == false)
                enemyMinus = true;

            // A roll of 0 sets spinOutRight, and Dead then turns the car by -10 per update instead
            // of +10.
            roll = Items.Roll(0, 2);

            if (roll == 0)
                spinOutRight = true;

            else
                spinOutRight = false;

            dead = true;
        }

        public void Dead()
        {
            if(dead == true)
            {
                if(spinOutRight == true)
                    rotation -= 10;

                else
                    rotation += 10;

                // A dead car slides 20 right per update plus 5 along its spinning heading. Once
                // past 2000 it is parked at 2500.
                location.X += 20;
                pushTo(5, rotation);

                if (location.X >= 2000)
                    location.X = 2500;
            }
        }

        public void TypeUpdate(string newType, int colorScheme, Weapon newWeapon)
        {
            if (newType == "car")
                UpdateSprite(150, 75, 0, 0, color, 0, 0, SpriteEffects.None);

            else if (newType == "truck")
                UpdateSprite(190, 75, 225, 0, color, 0, 0, SpriteEffects.None);

            else if (newType == "humvee")
                UpdateSprite(190, 100, 450, 0, color, 0, 0, SpriteEffects.None);

            // Colour schemes 1 and 2 add 0 and 75 to the frame row chosen by body type; any other
            // value adds 150.
            if (colorScheme == 1)
                frameRow += 0;

            else if (colorScheme == 2)
                frameRow += 75;

            else
                frameRow += 150;

            weapon = newWeapon;
            type = newType;
        }

        public void Spawn(int newSpawnTimer)
        {
            // Starts a respawn countdown that Respawn advances by one per update. Spawn(60)
            // revives the car 59 updates later, and Spawn(1) revives it on the next update.
            spawnTimer = 1;
            maxSpawnTimer = newSpawnTimer;
        }

        public void Respawn()
        {
            // With spawnTimer at 0, nothing happens only while maxSpawnTimer is above 0.
            if (spawnTimer != 0)
                spawnTimer++;

            if (spawnTimer >= maxSpawnTimer)
            {
                dead = false;
                spawnTimer = 0;
                hp = maxHp;
                rotation = 0;
                // Revival restores hp and rotation and picks a Y of 100 plus Items.Roll(0, 500). X
                // is left unchanged.
                location.Y = Items.Roll(0, 500) + 100;
            }
        }
    }
}
