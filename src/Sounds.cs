/*
 * Static wrapper over the XNA XACT audio engine with separate Music and SoundEffects categories.
 * Load must run before any other member. Update, called each frame, advances a pending song
 * change, updates the engine, raises music toward musicMaxVolume and pushes both category volumes.
 * SongChangeStart begins a fade-out; SongChange lowers the volume by 0.01 per update and, once it
 * reaches 0, starts the new cue at 0, which Update then raises by 0.005 per update. From the
 * default 0.6 that is about 60 updates out and 120 back in.
 */
using Microsoft.Xna.Framework.Audio;

namespace TrailOfFearsPC
{
    class Sounds
    {
        public static AudioEngine audioEngine;
        public static WaveBank waveBank;
        public static SoundBank soundBank;

        public static AudioCategory musicCategory;
        public static AudioCategory soundeffectCategory;

        public static Cue musicCue;
        public static float musicVolume;
        /// <summary>
        /// Written by Options but not read here; the effects category follows effectsMaxVolume
        /// instead.
        /// </summary>
        public static float soundeffectVolume;

        // Controls
        public static bool musicOn = true;
        // Volume Controls
        public static float musicMaxVolume = .6f;
        public static float effectsMaxVolume = .6f;
        // Miscellaneous
        public static bool songChange;
        public static string songChangeSong;

        public static void Load()
        {
            // Main Sound Engine
            audioEngine = new AudioEngine(@"Content/Audio/TrailMusic.xgs");
            waveBank = new WaveBank(audioEngine, @"Content/Audio/Wave Bank.xwb");
            soundBank = new SoundBank(audioEngine, @"Content/Audio/Sound Bank.xsb");
            // Category Adition
            musicCategory = audioEngine.GetCategory("Music");
            soundeffectCategory = audioEngine.GetCategory("SoundEffects");
        }

        public static void Update()
        {
            SongChange();
            audioEngine.Update();
            // The fade-in is paused during a song change so it does not work against the fade-out.
            if (musicVolume < musicMaxVolume && songChange == false)
                musicVolume += .005f;
            musicCategory.SetVolume(musicVolume);
            soundeffectCategory.SetVolume(effectsMaxVolume);
        }

        public static void PlaySong(string song, float volume)
        {
            if (musicOn == true)
            {
                // The old cue is stopped at once before being replaced so two songs never overlap.
                if (musicCue != null && musicCue.IsStopped == false)
                    musicCue.Stop(AudioStopOptions.Immediate);
                musicCue = soundBank.GetCue(song);
                musicVolume = volume;
                musicCue.Play();
            }
        }

        public static void SongChangeStart(string song)
        {
            // When music is off the request is dropped and the current song keeps playing.
            if (musicOn == true)
            {
                songChange = true;
                songChangeSong = song;
            }
        }

        public static void SongChange()
        {
            if (musicOn == true)
            {
                if (songChange == true)
                {
                    musicVolume -= .01f;
                    if (musicVolume <= 0f)
                    {
                        // The volume may be slightly below 0 here; PlaySong resets it to exactly 0
                        // before the fade-in.
                        PlaySong(songChangeSong, 0f);
                        songChange = false;
                    }
                }
            }
        }
    }
}
