/*
 * Holds one party member's state and draws it with two child objects: a weapon Item and a "dead"
 * overlay Obj, both placed just above the character's depth. The constructor uses the sprite name
 * to choose the slot number, the sex and the weapon offset. While the character is living, Update
 * clamps mood and recolors its background, then checks the dysentery and influenza timers; once
 * the character is dead, only the overlay is updated. The illness timers are never advanced here,
 * only read and reset. The class shares static state through Items (charBG, partyMembers,
 * character, equipButton).
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace TrailOfFearsPC
{
    class Character:Obj
    {
        // Variables
        public string name;
            // Mood
        public int mood;
        /// <summary>
        /// Last mood value written into the background color; MoodUpdate compares against it so the
        /// color is only rebuilt when mood changes.
        /// </summary>
        private int oldMood;
        /// <summary>
        /// Index into Items.charBG. Slot 4 is the one whose background MoodUpdate skips, and the
        /// tutorial character keeps the default 0.
        /// </summary>
        public int charNumber;
            // Dysentery
        public bool dysentery;
        /// <summary>
        /// Only read and reset in this class; once it passes 200 while dysentery is set, the
        /// illness resolves into death or a cure.
        /// </summary>
        public int dysenteryTimer;
        public bool dysenteryCured;
            // Influenza
        public bool influenza;
        public int influenzaTimer;
        /// <summary>
        /// Counts toward a spread event: above 100 it sets influenzaSpread and restarts from 0.
        /// </summary>
        public int influenzaInterval;
        public bool influenzaCured;
        public bool influenzaSpread;
            // Various Conditions
        public bool obituary;
        public bool male;
            // Pronouns
        public string himHer;
        public string heShe;
        public string hisHer;
            // Derivatives
        private Obj dead;
        public Item weapon;

        public bool unconcious;
            // Stats
        public bool living = true;
        public int stat = 25;
        public int hp = 25;
        public int damage = 5;
        
        public Character(Vector2 pos, string sprName, float newDepth)
            : base(pos, sprName, newDepth)
        {
            // Weapon sits 0.0001 above the character so it draws just over it.
            weapon = new Item(pos, "Trail/items", depth + 0.0001f, false);
            dead = new Obj(pos, "Trail/dead", newDepth + 0.001f);
            // Each sprite name maps to a fixed slot and weapon offset; ResetWeaponPosition repeats
            // the same offsets, so the two tables must be changed together.
            if (sprName == "Trail/wGirl")
            {
                charNumber = 0;
                weapon.location = new Vector2(pos.X + 85f, pos.Y - 55f);
            }
            else if (sprName == "Trail/cig")
            {
                charNumber = 1;
                male = true;
                weapon.location = new Vector2(pos.X - 76f, pos.Y + 55f);
            }
            else if (sprName == "Trail/bihawk")
            {
                charNumber = 2;
                male = true;
                weapon.location = new Vector2(pos.X + 85f, pos.Y + 55f);
            }
            else if (sprName == "Trail/bGirl")
            {
                charNumber = 3;
                weapon.location = new Vector2(pos.X - 76f, pos.Y - 55f);
            }
            else if (sprName == "Trail/you")
            {
                charNumber = 4;
                male = true;
                weapon.location = new Vector2(pos.X, pos.Y + 90f);
            }
            // Tutotial Character Data
            else if (sprName == "Trail/tutorialChar")
            {
                // The tutorial character keeps charNumber 0 and male false, so it shares slot 0's
                // background and uses female pronouns.
                weapon.location = new Vector2(pos.X + 85f, pos.Y - 55f);
                name = "Tutoria";
            }
            // Assigning Pronouns
            if (male == true)
            {
                himHer = "him";
                heShe = "he";
                hisHer = "his";
            }
            else if (male == false)
            {
                himHer = "her";
                heShe = "she";
                hisHer = "her";
            }
        }

        public override void LoadContent(ContentManager Content)
        {
            weapon.LoadContent(Content);
            // Scale 0.75 matches the value that ResetWeaponPosition restores after the equip
            // screen sets it to 1.
            weapon.scale = 0.75f;
            weapon.charWeapon = true;
            weapon.UpdateSprite(100, 75, 0, 0, weapon.color, 0, 0, weapon.effect);

            dead.LoadContent(Content);

            // Children load before the base sprite.
            base.LoadContent(Content);
        }

        public override void Update(GameTime gameTime)
        {
            if (living == true)
            {
                // A pending obituary ends life here, but the rest of this frame's living updates
                // still run.
                if (obituary == true)
                    living = false;
                dead.alive = false;
                MoodUpdate();
                DysenteryUpdate();
                InfluenzaUpdate();
                weapon.Update(gameTime);
            }
            else
            {
                dead.alive = true;
                dead.Update(gameTime);
            }
            // Keeps the weapon's visibility in step with the character's so screens can hide or
            // show both by toggling the character alone.
            if (alive == true && weapon.alive == false)
                weapon.alive = true;
            else if (alive == false && weapon.alive == true)
                weapon.alive = false;
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (alive == true)
            {
                // A weapon of type none is skipped. The overlay and the body are drawn whenever
                // the character is alive.
                if (weapon.type != Item.Type.none)
                {
                    weapon.Draw(spriteBatch);
                }
                dead.Draw(spriteBatch);
                base.Draw(spriteBatch);
            }
        }

        // Changes Background Color of Character as Mood Changes
        public void MoodUpdate()
        {
            // Clamps mood to 0..255 so it can be used directly as a color channel.
            if (mood < 0)
                mood = 0;
            else if (mood > 255)
                mood = 255;
            if (charNumber != 4 && mood != oldMood)
            {
                // Red is 255-mood and green works out to mood, e.g. mood 200 gives (55,200,0),
                // mostly green, while mood 0 gives pure red.
                Items.charBG[charNumber].color = new Color(255-mood, (255-(255-mood)), 0);
                oldMood = mood;
            }    
            else if (spriteName == "Trail/tutorialChar" && Items.tutorial == true)
            {
                Items.charBG[0].color = new Color(255 - mood, (255 - (255 - mood)),0);
                oldMood = mood;
            }
        }

        public void ChangeMood(bool plus, int small, int high, int add)
        {
            // Both directions use the same roll plus add, e.g. a roll of 7 with add 3 changes mood
            // by 10. Clamping is left to the next MoodUpdate.
            int r = 0;
            if (plus == true)
            {
                r = Items.Roll(small, high) + add;
                mood += r;
            }
            else
            {
                r = Items.Roll(small, high) + add;
                mood -= r;
            }
        }

        public void DysenteryUpdate()
        {
            if (dysentery == true)
            {
                if (dysenteryTimer > 200)
                {
                    dysenteryTimer = 0;
                    dysentery = false;
                    // A character whose mood is below 100 dies when the timer passes 200. With
                    // mood 99 the character dies; with 100 it is cured.
                    if (mood < 100)
                        Death();
                    else
                        dysenteryCured = true;
                }
            }
        }

        public void InfluenzaUpdate()
        {
            if (influenza == true)
            {
                if (influenzaTimer > 200)
                {
                    influenzaTimer = 0;
                    influenzaCured = true;
                    influenza = false;
                }
                else if (influenzaInterval > 100)
                {
                    influenzaInterval = 0;
                    influenzaSpread = true;
                }
            }
        }

        public void Death()
        {
            // Each call lowers the party count with no guard. When the count reaches 1, slot 4's
            // mood is forced to the 255 maximum.
            Items.partyMembers--;
            if(Items.partyMembers == 1)
                Items.character[4].mood = 255;
            stat = 0;
            obituary = true;
            living = false;
        }
        // Overload without Obituary
        public void Death(bool obit)
        {
            Items.partyMembers--;
            if (Items.partyMembers == 1)
                Items.character[4].mood = 255;
            stat = 0;
            // Same as Death, except the obituary is only raised on request; living still becomes
            // false either way.
            if(obit)
                obituary = true;
            living = false;
        }

        public void ResetWeaponPosition()
        {
            // Restores the in-party layout after EquipWeaponPosition: depth just above the
            // character, scale 0.75 and the constructor's offsets measured from the current
            // location.
            weapon.depth = depth + 0.0001f;
            weapon.scale = 0.75f;
            if (spriteName == "Trail/wGirl")
                weapon.location = new Vector2(location.X + 85f, location.Y - 55f);
            else if (spriteName == "Trail/cig")
                weapon.location = new Vector2(location.X - 76f, location.Y + 55f);
            else if (spriteName == "Trail/bihawk")
                weapon.location = new Vector2(location.X + 85f, location.Y + 55f);
            else if (spriteName == "Trail/bGirl")
                weapon.location = new Vector2(location.X - 76f, location.Y - 55f);
            else if (spriteName == "Trail/you")
                weapon.location = new Vector2(location.X, location.Y + 90f);
            else if (spriteName == "Trail/tutorialChar")
                weapon.location = new Vector2(location.X + 85f, location.Y - 55f);
        }

        public void EquipWeaponPosition()
        {
            // Equip-screen layout: fixed depth 0.76, full scale, and 75 below this character's
            // equip button; the tutorial character borrows button 2 along with "Trail/you".
            weapon.depth = 0.76f;
            weapon.scale = 1f;
            if (spriteName == "Trail/wGirl")
                weapon.location = new Vector2(Items.equipButton[4].location.X, Items.equipButton[4].location.Y + 75f);
            else if (spriteName == "Trail/cig")
                weapon.location = new Vector2(Items.equipButton[3].location.X, Items.equipButton[3].location.Y + 75f);
            else if (spriteName == "Trail/bihawk")
                weapon.location = new Vector2(Items.equipButton[1].location.X, Items.equipButton[1].location.Y + 75f);
            else if (spriteName == "Trail/bGirl")
                weapon.location = new Vector2(Items.equipButton[0].location.X, Items.equipButton[0].location.Y + 75f);
            else if (spriteName == "Trail/you")
                weapon.location = new Vector2(Items.equipButton[2].location.X, Items.equipButton[2].location.Y + 75f);
            else if (spriteName == "Trail/tutorialChar")
                weapon.location = new Vector2(Items.equipButton[2].location.X, Items.equipButton[2].location.Y + 75f);
        }

        public void Equip(Item.Type item)
        {
            weapon.TypeUpdate(item);
            if (weapon.column > 0)
            {
                // A column above 0 starts the animation at that column's first frame, four frames
                // per column, e.g. column 2 gives frame 8. Column 0 leaves currentFrame as it was.
                weapon.currentFrame = weapon.column * 4;
            }
        }
    }
}
