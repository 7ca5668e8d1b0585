/*
 * Runs a hunting minigame: Start places background scenery and a random mix of Wolf, Bear and
 * Squirrel sprites from the shared Items lists, and counts the player's bullets from the
 * inventory. Each Update then caps meat, updates the shared objects and moves the animals, and
 * turns clicks into shots. A clicked live animal is killed for meat, and every shot takes one
 * bullet from the inventory. Start must run before Update, because it allocates the per-animal
 * arrays that AnimalUpdate and KillAnimal index.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace TrailOfFearsPC
{
    class Hunt
    {

        /// <summary>
        /// Holds the shot sound that is playing, shared by Update and KillAnimal, so a new shot
        /// stops the last one before it plays.
        /// </summary>
        Cue cue;

        /// <summary>
        /// Holds the fall sound of the last kill, so a new kill cuts off the previous one.
        /// </summary>
        Cue animalCue;

        /// <summary>
        /// Records each animal's species by index as chosen in Start, and KillAnimal uses it to
        /// pick the dead sprite and the meat reward.
        /// </summary>
        String[] animal;

        bool[] animalDead;

        /// <summary>
        /// Counts frames since each animal last chose a new speed, and a new speed is chosen at
        /// 250.
        /// </summary>
        int[] animalSpeedReroll;

        float[] animalSpeed;

        /// <summary>
        /// Only Start clears this flag, so once the hunt button is clicked it stays true.
        /// </summary>
        public bool endHunt = false;

        public int meat = 0;
        public int bullets;

        public SpriteFont font;

        public Hunt()
        {

        }

        public void Initialize()
        {

        }

        public void LoadContent(ContentManager Content)
        {
            foreach (Obj i in Items.huntObjList)
            {
                i.LoadContent(Content);
            }

            font = Content.Load<SpriteFont>("Other/battleFont");
        }

        public void Start()
        {
            Items.aShoot.alive = true;
            Items.player.UpdateCursor(1);
            // Bullets are totalled from the inventory here, so a click in the first Update is
            // checked against a fresh count.
            CheckBullets();

            meat = 0;

            endHunt = false;
            Items.hButton.alive = true;
            Items.huntBG.alive = true;

            animalDead = new bool[Items.animal.Length];

            animalSpeedReroll = new int[Items.animal.Length];

            animalSpeed = new float[Items.animal.Length];
            animal = new String[Items.animal.Length];

            int randomPosRoll;
            int randomSpriteRoll;

            foreach (Obj i in Items.huntObjBG)
            {
                randomPosRoll = Items.Roll(0, 10);
                // Each scenery object gets an independent roll, so how many are shown varies from
                // one hunt to the next.
                if(randomPosRoll < 6)
                {
                    i.alive = true;
                    // Subtracting half the frame height puts the object's centre in the 450–600
                    // band, which gives XDimension a scale between 0.5 and 1.
                    i.location = new Vector2(Items.Roll(-200, 200 + 1280), Items.Roll(450, 600) - i.frameHeight/2);
                    XDimension(i);

                    randomPosRoll = Items.Roll(0, 10);
                    if (randomPosRoll < 6)
                    {
                        i.effect = SpriteEffects.FlipHorizontally;
                    }
                    else
                    {
                        i.effect = SpriteEffects.None;
                    }
                }     
            }


            for (int i = 0; i< Items.animal.Length; i++)
            {
                // The counter starts from a random value so the animals do not all change speed on
                // the same frame.
                animalSpeedReroll[i] = Items.Roll(0, 100);
                randomSpriteRoll = Items.Roll(0, 3);
                if (randomSpriteRoll == 0)
                {
                    animal[i] = "Wolf";
                    Items.animal[i].UpdateSprite(160, 80, 140, 40, Color.White, 0, 5, SpriteEffects.None);
                }

                if (randomSpriteRoll == 1)
                {
                    animal[i] = "Bear";
                    Items.animal[i].UpdateSprite(210, 160, 280, 60, Color.White, 0, 3, SpriteEffects.None);
                }


                if (randomSpriteRoll == 2)
                {
                    animal[i] = "Squirrel";
                    Items.animal[i].UpdateSprite(65, 50, 0, 40, Color.White, 0, 2, SpriteEffects.None);
                }
            }


            foreach(Button i in Items.animal)
            {
                i.alive = true;
                i.location = new Vector2(Items.Roll(0, 1280), Items.Roll(300, 600));
                XDimension(i);
            }

        }

        public void Update(GameTime gameTime)
        {

            // The cap runs before this frame's kills, so it clamps meat gained in earlier frames.
            if (meat > 100)
            {
                meat = 100;
            }

            Items.HuntUpdate(gameTime);
            AnimalUpdate();

            if (Items.hButton.clicked)
            {
                endHunt = true;
            }

            if (Items.player.click)
            {
                if (bullets > 0)
                {
                    // A plain shot kicks the cursor up by 100 and stops at the top edge.
                    Items.player.cursor.Y = Math.Max(Items.player.cursor.Y - 100, 0);
                    if (cue != null)
                    {
                        cue.Stop(AudioStopOptions.Immediate);
                    }
                    cue = Sounds.soundBank.GetCue("shot");
                    cue.Play();
                }
                
                // This runs for every click, so a click on an animal calls KillAnimal as well and
                // uses a bullet in each method.
                UseBullet();
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.DrawString(font, "BULLETS: " + bullets, new Vector2(50, 575), Color.Black, 0, Vector2.Zero, 1, SpriteEffects.None, 0.8f);
            spriteBatch.DrawString(font, "   MEAT: " + meat, new Vector2(50, 625), Color.Black, 0, Vector2.Zero, 1, SpriteEffects.None, 0.8f);

            Items.Draw(spriteBatch);
        }

        public void XDimension(Obj item)
        {
            // The scale grows with how low the object's centre sits: a centre at y=300 gives 0 and
            // one at y=600 gives 1. For example, Y=400 with frameHeight 100 gives (400+50-300)/300
            // = 0.5, and then depth = 0.05+0.2 = 0.25.
            item.scale = (item.location.Y + item.frameHeight/2 - 300) / 300;
            item.depth = (item.scale / 10) + 0.2f;
        }

        //animals
        public void AnimalUpdate()
        {
            for (int i = 0; i < Items.animal.Length; i++)
            {

                animalSpeedReroll[i]++;
                if (Items.animal[i].clicked && !animalDead[i] && bullets > 0)
                {
                    KillAnimal(i);
                }
                else if(!animalDead[i] && animalSpeedReroll[i] >= 250)
                {
                    // The direction roll is multiplied by 4 and by the scale, so animals higher on
                    // screen, which are drawn smaller, also move more slowly.
                    animalSpeed[i] = Items.Roll(-1, 2) * 4 * Items.animal[i].scale;
                    animalSpeedReroll[i] = 0;
                }
                else if(animalSpeed[i] == 0)
                {
                    // An animal whose speed is zero rolls again on every frame until it gets a
                    // non-zero speed.
                    animalSpeed[i] = Items.Roll(-1, 2) * 4 * Items.animal[i].scale;
                }

                if (!animalDead[i])
                {
                    Items.animal[i].location.X += animalSpeed[i];
                }

                // A negative speed faces the sprite left, and a zero speed keeps the facing it
                // already has.
                if(animalSpeed[i] < 0 && Items.animal[i].effect != SpriteEffects.FlipHorizontally)
                {
                    Items.animal[i].effect = SpriteEffects.FlipHorizontally;
                }
                else if(animalSpeed[i] > 0 && Items.animal[i].effect != SpriteEffects.None)
                {
                    Items.animal[i].effect = SpriteEffects.None;
                }

            }
        }

        public void KillAnimal(int i)
        {
            if (animal[i] == "Bear")
            {

                // The dead sprite keeps the animal's colour and facing, so the carcass points the
                // way the animal was moving.
                Items.animal[i].UpdateSprite(240, 125, 440, 0, Items.animal[i].color, 0, 0, Items.animal[i].effect);
                // Each kill adds a fixed amount of meat: 30 for a bear, 10 for a wolf and 2 for a
                // squirrel.
                meat += 30;
            }
            if(animal[i] == "Wolf")
            {

                Items.animal[i].UpdateSprite(140, 40, 230, 0, Items.animal[i].color, 0, 0, Items.animal[i].effect);
                meat += 10;
            }
            if(animal[i] == "Squirrel")
            {

                Items.animal[i].UpdateSprite(60, 30, 50, 0, Items.animal[i].color, 0, 0, Items.animal[i].effect);
                meat += 2;
            }


            animalDead[i] = true;

            if (animalCue != null)
            {
                animalCue.Stop(AudioStopOptions.Immediate);
            }

            animalCue = Sounds.soundBank.GetCue("fall");
            animalCue.Play();

            // On a kill the cursor kicks up by 150, more than the 100 for a plain shot; either kick
            // stops at the top edge, where the stick can still move it.
            Items.player.cursor.Y = Math.Max(Items.player.cursor.Y - 150, 0);

            if(cue != null)
            {
                cue.Stop(AudioStopOptions.Immediate);
            }
            cue = Sounds.soundBank.GetCue("shot");
            cue.Play();

            // KillAnimal uses its own bullet and shot sound, so it does not depend on the click
            // branch in Update.
            UseBullet();
        }

        public void CheckBullets()
        {
            // The count is rebuilt from zero by adding the quantity of every bullet slot, so it
            // always matches the inventory after a discard.
            bullets = 0;

            foreach (Item i in Items.itemSlot)
            {
                if (i.type == Item.Type.bullet)
                {
                    bullets += i.quantity;
                }
            }
        }

        public void UseBullet()
        {
            for (int i = 0; i < Items.itemSlot.Length; i++)
            {
                Item item = Items.itemSlot[i];
                if (item.type == Item.Type.bullet)
                {
                    item.Discard(1);
                    // Setting the loop index to the array length ends the loop, so exactly one
                    // bullet is taken from the first bullet slot.
                    i = Items.itemSlot.Length;
                }
            }
            CheckBullets();
        }

    }
}
