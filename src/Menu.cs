/*
 * Runs the title menu each frame: Update first advances the intro slides, then moves the shared
 * Items.Camera, then lets Items.MenuUpdate handle the buttons before it reads their clicked
 * states. The camera drifts down until Items.standingCool reaches the stop height, then bounces
 * inside a box around that point while the background shifts at half the speed. Menu clicks only
 * set public flags, which this class never acts on itself. Start must run before each showing,
 * because it clears those flags and the slide and bounce state and makes the menu objects alive
 * again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using EasyStorage;
using Microsoft.Xna.Framework.Storage;

namespace TrailOfFearsPC
{
    class Menu
    {
        
        /// <summary>
        /// Counts frames while a slide is held at the centre; 0 means the slides are moving.
        /// </summary>
        public int slideTimer = 0;
        public bool slides = false;

        
        public bool newGame = false;
        public bool loadGame = false;
        public bool exit = false;
        public bool purchase = false;
        public bool settings = false;
        public bool bounce = false;
        /// <summary>
        /// Y is the height where the descent ends; X is filled in with standingCool's X once the
        /// bounce begins.
        /// </summary>
        private Vector2 stop = new Vector2(0, 675);
        private Vector2 cameraMovement;
        private Vector2 bounceSpdBG;
        /// <summary>
        /// Base bounce step before it is halved, so the camera moves 0.1 per frame on each axis.
        /// </summary>
        private float bounceSpd = .2f;




        //Keyboard cool stuff
        private Keys[] lastPressedKeys = new Keys[0];
        private bool keyboardPrompt = false;
        private string input;
        private Vector2 inputPosition;
        private int nameChange = 0;
        

        public Menu()
        {

        }
        public void Initialize()
        {
            

        }
        public void LoadContnent(ContentManager Content)
        {
           
        }

        /// <summary>
        /// Puts stop back to its start value, because Update overwrites its X in every bounce.
        /// </summary>
        public void Start()
        {
            slideTimer = 0;
            slides = false;
            newGame = false;
            loadGame = false;
            exit = false;
            purchase = false;
            settings = false;
            bounce = false;
            stop = new Vector2(0, 675);
            Items.Camera = Vector2.Zero;

            foreach (Button B in Items.menuButton)
            {
                B.alive = true;
            }
            Items.standingCool.alive = true;
            Items.standingCoolBG.alive = true;
            Items.title.alive = true;

        }

        public void Update(GameTime gameTime)
        {
            SlidesUpdate();

            // Runs once, on the first frame standingCool reaches stop.Y, and picks a random
            // diagonal direction for the bounce.
            if (Items.standingCool.position.Y >= stop.Y && !bounce)
            {
                bounce = true;
                stop.X = Items.standingCool.position.X;
                cameraMovement = new Vector2(Items.Roll(-1, 1), Items.Roll(-1, 1));


                

                // Roll results of 0 or 1 give +0.2 and any other result gives -0.2; after halving
                // that is +0.1 or -0.1.
                if (cameraMovement.X == 0f || cameraMovement.X == 1f)
                {
                    cameraMovement.X = bounceSpd;
                }
                else
                {
                    cameraMovement.X = -bounceSpd;
                }

                if (cameraMovement.Y == 0f || cameraMovement.Y == 1f)
                {
                    cameraMovement.Y = bounceSpd;
                }
                else
                {
                    cameraMovement.Y = -bounceSpd;
                }


                cameraMovement.X *= .5f;
                cameraMovement.Y *= .5f;

            }
            else if(!bounce)
            {
                Items.Camera.Y++;
            }
            else
            {
                // Flips an axis once standingCool is 30 or more from stop vertically or 40 or more
                // horizontally, which keeps the motion inside that box.
                if (Items.standingCool.position.Y >= stop.Y + 30 || Items.standingCool.position.Y <= stop.Y - 30)
                {
                    cameraMovement.Y = -cameraMovement.Y;
                }

                if (Items.standingCool.position.X >= stop.X + 40 || Items.standingCool.position.X <= stop.X - 40)
                {
                    cameraMovement.X = -cameraMovement.X;
                }

                // The background moves at half the camera speed, for example 0.05 when the camera
                // moves 0.1.
                bounceSpdBG.X = cameraMovement.X / 2;
                bounceSpdBG.Y = cameraMovement.Y / 2;

                Items.standingCoolBG.location.X += bounceSpdBG.X;
                Items.standingCoolBG.location.Y += bounceSpdBG.Y;

                Items.Camera.X += cameraMovement.X;
                Items.Camera.Y += cameraMovement.Y;
            }

            Items.MenuUpdate(gameTime);


            // Unlike the other buttons, this one still works while the slides are running, and it
            // sets the two play-type buttons to Y -20 and 770.
            if (Items.menuButton[0].clicked)
            {
                foreach (Button B in Items.playTypeButton)
                {
                    B.alive = true;
                }
                Items.playTypeButton[0].location.Y = -20f;
                Items.playTypeButton[1].location.Y = 770f;
            }
            else if (Items.menuButton[1].clicked && !slides)
            {
                settings = true;
            }
            else if (Items.menuButton[2].clicked && !slides)
            {
                purchase = true;

            }
            else if (Items.menuButton[3].clicked && !slides)
            {
                exit = true;

            }


            if (Items.playTypeButton[0].clicked && !slides)
            {
                slides = true;

                for (int i = 0; i < Items.slide.Length; i++)
                {
                    Items.slide[i].alive = true;
                    // Places the slides 1280 apart, starting at 1940. At 5 per frame, slide 0
                    // reaches X 645 after 259 frames, and that starts its pause.
                    Items.slide[i].location = new Vector2(1280 + 660 + (i *1280), 360);
                }
            }
            if (Items.playTypeButton[1].clicked && !slides)
            {
                loadGame = true;
            }
            

        }

        public void Draw(SpriteBatch spriteBatch)
        {
            Items.Draw(spriteBatch);

            if (keyboardPrompt && input != null)
            {
                spriteBatch.DrawString(Items.menuButton[0].font, input, inputPosition, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, .75f);
            }

            if (slides)
            {
                // Covers the 1280x720 screen with black at layer .89 behind the slides.
                spriteBatch.Draw(Items.black, new Rectangle(0, 0, 1280, 720), new Rectangle(0, 0, 1280, 720), Color.White, 0, Vector2.Zero, SpriteEffects.None, .89f);
            }
        }
        public void SlidesUpdate()
        {
            if (slides)
            {
                // Keeps the camera still so the slides stay fixed on the screen.
                Items.Camera.X = 0;
                Items.Camera.Y = 0;
                if (slideTimer > 0)
                {
                    slideTimer++;
                }
                // After 300 frames the hold ends. This shift of 5, plus the one just below it in
                // the same frame, moves the held slide 10 to the left, out of the 640 to 645
                // window, so the pause does not start again.
                if (slideTimer == 50 * 6)
                {
                    slideTimer = 0;
                    foreach (Obj S in Items.slide)
                    {
                        S.location.X -= 5;
                    }
                }
                if (slideTimer == 0)
                {
                    foreach (Obj S in Items.slide)
                    {
                        S.location.X -= 5;
                        if (S.location.X >= 640f && S.location.X <= 645f)
                        {
                            slideTimer = 1;

                        }
                    }

                    // The intro ends once slide 3 has passed X -640, or at a player click.
                    // Items.slide needs at least four entries.
                    if (Items.slide[3].location.X <= -640 || Items.player.click)
                    {
                        newGame = true;
                    }
                }
            }
        }
    }
}
