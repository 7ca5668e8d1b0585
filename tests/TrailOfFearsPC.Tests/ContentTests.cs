/*
 * Checks the game's content against the names its own source code uses. String literals are
 * scraped by regular expression from every .cs file under the src folder found above the test
 * binaries. Each asset name is then loaded through the running game's content manager, and each
 * sound cue is played on the game thread. A third test starts a song change and lets frames pass
 * until its fade-out has finished.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Xunit;
using static TrailOfFearsPC.Tests.GameHost;

namespace TrailOfFearsPC.Tests
{
    public class ContentTests
    {
        /// <summary>Every string literal of the game's code matching the pattern, unique.</summary>
        static string[] NamesInCode(string pattern)
        {
            // Climbs parent directories from the test output folder until one contains src, so the
            // tests must run from inside the repository tree.
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "src")))
                dir = Path.GetDirectoryName(dir);
            return Directory.GetFiles(Path.Combine(dir, "src"), "*.cs")
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), pattern).Select(m => m.Groups[1].Value))
                .Distinct().ToArray();
        }

        [Fact]
        public void EveryAssetNameTheCodeUsesLoads()
        {
            // Matches quoted text made of one or more capitalised folder segments followed by a
            // final name; the count check fails the test if the pattern stops matching the code.
            string[] names = NamesInCode("\"((?:[A-Z][A-Za-z]*/)+[A-Za-z0-9]+)\"");
            Assert.True(names.Length > 100);
            Run(() =>
            {
                var content = Instance.Content;
                foreach (string name in names)
                {
                    // Names ending in "font", in any case, are loaded as SpriteFont and all others
                    // as Texture2D.
                    if (name.EndsWith("font", StringComparison.OrdinalIgnoreCase))
                        Assert.NotNull(content.Load<SpriteFont>(name));
                    else
                        Assert.NotNull(content.Load<Texture2D>(name));
                }
            });
        }

        [Fact]
        public void EveryCueNameTheCodeUsesIsFoundAndPlays()
        {
            string[] names = NamesInCode("(?:GetCue|PlaySong|SongChangeStart)\\(\"([^\"]+)\"");
            // Exactly 13 distinct cue names are expected, so adding or removing a distinct cue
            // name in the game's code means changing this number.
            Assert.Equal(13, names.Length);
            foreach (string name in names)
            {
                // Checked at once: a stalled frame may outlast the short silent wave.
                Assert.True(Run(() =>
                {
                    Cue cue = Sounds.soundBank.GetCue(name);
                    cue.Play();
                    bool playing = cue.IsPlaying;
                    cue.Stop(AudioStopOptions.Immediate);
                    return playing;
                }), name);
            }
        }

        [Fact]
        public void SongChangeFadesTheMusicOutAndStartsTheNewCue()
        {
            Run(() => Sounds.PlaySong("trailmenu", .6f));
            Run(() => Sounds.SongChangeStart("fightSong"));
            Frames(5);
            // After five frames the fade must already have lowered musicVolume below the starting
            // .6 while songChange is still set.
            Assert.True(Run(() => Sounds.musicVolume < .6f && Sounds.songChange));
            Until(() => !Sounds.songChange);
            Assert.Equal("fightSong", Run(() => Sounds.musicCue.Name));
            Assert.True(Run(() => Sounds.musicCue.IsPlaying));
        }
    }
}
