/*
 * Hosts one shared Game1 for the whole test run on a background thread, so test code on the xUnit
 * thread can run between the game's frames. Start redirects the save folder through an environment
 * variable, starts the game, waits for the first frame and then for Game1's initLoad flag. Run
 * queues a delegate that the Stepper component runs at the end of one Update, and it blocks for
 * the result, so Frames, Until, Press and Click are all built from one Run per frame. Reflection
 * helpers read and write private fields, and an SDL virtual joystick stands in for a controller.
 * Parallel tests are disabled because every test shares this game and its static state.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using TrailOfFearsPC;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TrailOfFearsPC.Tests
{
    /// <summary>
    /// Starts one Game1 as Program.Main does (new Game1(), Run()) on its own thread, with the save
    /// folder in a temporary directory, and runs test code between its frames. Needs a display.
    /// </summary>
    static class GameHost
    {
        /// <summary>
        /// Includes the process id, so two test processes never write into the same save folder.
        /// </summary>
        public static readonly string SaveDir = Path.Combine(Path.GetTempPath(), "trail-tests-" + Environment.ProcessId);
        /// <summary>
        /// Written on the game thread inside Start and read from the test thread; Start waits on
        /// the ready event before any test reads it.
        /// </summary>
        static Game1 game;
        /// <summary>
        /// Created together with the game; Run enqueues work on its queue.
        /// </summary>
        static Stepper stepper;
        /// <summary>
        /// Handle of the opened virtual joystick; it stays zero until AttachPad first runs.
        /// </summary>
        static IntPtr pad;

        public static Game1 Instance
        {
            get { Start(); return game; }
        }

        static void Start()
        {
            // Only the first call starts the game; later calls return at once.
            if (game != null)
                return;
            // Set before the game thread starts, so any code that reads TRAIL_SAVE_DIR during
            // construction or loading sees the temporary folder.
            Environment.SetEnvironmentVariable("TRAIL_SAVE_DIR", SaveDir);
            // Signalled by Stepper's first Update, or by the catch block if construction or Run
            // throws.
            var ready = new ManualResetEventSlim();
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try
                {
                    game = new Game1();
                    // With an unfixed time step, each loop iteration runs one Update without
                    // waiting for a fixed tick, so frame-counting helpers don't sleep between
                    // frames.
                    game.IsFixedTimeStep = false;
                    stepper = new Stepper(game, ready);
                    game.Components.Add(stepper);
                    // Blocks this thread for the rest of the process.
                    game.Run();
                }
                catch (Exception e)
                {
                    // Hands the exception to Start and releases its wait, so Start rethrows it on
                    // the test thread instead of waiting out the full minute.
                    failure = e;
                    ready.Set();
                }
            });
            // A background thread keeps the running game loop from holding the process open after
            // the tests finish.
            thread.IsBackground = true;
            thread.Start();
            // Waits at most one minute for the first frame or for a failure.
            ready.Wait(TimeSpan.FromSeconds(60));
            if (failure != null)
                throw failure;
            // Lets up to 100 frames pass until Game1's private initLoad field reads true.
            Until(() => Field<bool>("initLoad"), 100);
        }

        /// <summary>Runs the action on the game thread after the next frame's update.</summary>
        public static T Run<T>(Func<T> action)
        {
            Start();
            // RunContinuationsAsynchronously keeps anything chained onto this task from running on
            // the game thread when SetResult is called there.
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Stepper dequeues at most one action per Update, so queued actions run in order with
            // one frame each.
            stepper.Queue.Enqueue(() =>
            {
                // Exceptions thrown on the game thread, failed assertions included, are stored in
                // the task; reading Result below rethrows them on the test thread, wrapped in an
                // AggregateException.
                try { done.SetResult(action()); }
                catch (Exception e) { done.SetException(e); }
            });
            if (!done.Task.Wait(TimeSpan.FromSeconds(60)))
                throw new TimeoutException("the game did not run a frame");
            return done.Task.Result;
        }

        public static void Run(Action action)
        {
            Run(() => { action(); return 0; });
        }

        public static void Frames(int count)
        {
            // Each empty Run costs one Update, so Frames(n) spans at least n frames.
            for (int i = 0; i < count; i++)
                Run(() => { });
        }

        /// <summary>Lets frames pass until the condition holds; fails after max frames.</summary>
        public static void Until(Func<bool> condition, int max = 600)
        {
            // The condition is evaluated on the game thread once per frame, up to max times.
            for (int i = 0; i < max; i++)
                if (Run(condition))
                    return;
            // The failure message adds the game state, whether the Guide is showing and whether
            // the save device is busy, gathered in one more Run.
            Assert.Fail("condition not reached in " + max + " frames (" + Run(() => State + ", guide " + Microsoft.Xna.Framework.GamerServices.Guide.IsVisible + ", saving " + Global.SaveDevice.IsBusy) + ")");
        }

        public static T Field<T>(string name)
        {
            // Reads a field declared on Game1 from whichever thread calls it; callers inside Run
            // read it on the game thread.
            return (T)typeof(Game1).GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(game);
        }

        /// <summary>A field of the object (or of the class, for a static one), private or not.</summary>
        public static T Private<T>(object target, string name)
        {
            return (T)FieldOf(target, name).GetValue(target);
        }

        public static void SetPrivate(object target, string name, object value)
        {
            FieldOf(target, name).SetValue(target, value);
        }

        static FieldInfo FieldOf(object target, string name)
        {
            // Walks up the base types, because GetField on a derived type does not return private
            // fields declared on its base classes; the Static flag also finds class fields, whose
            // target argument is ignored.
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
                if (f != null)
                    return f;
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        public static string GameState
        {
            // Can be called from the test thread; State must only be read on the game thread, for
            // example inside an Until condition.
            get { return Run(() => State); }
        }

        /// <summary>The game state, read on the game thread.</summary>
        public static string State
        {
            get { return Field<object>("gameState").ToString(); }
        }

        public static Trail TrailScreen
        {
            get { return Field<Trail>("Trail"); }
        }

        /// <summary>How many of the item the inventory holds, over all its slots.</summary>
        public static int Count(Item.Type type)
        {
            // Adds the quantities of every slot holding this type; the sum is 0 when none does.
            return Run(() => System.Linq.Enumerable.Sum(Items.itemSlot, s => s.type == type ? s.quantity : 0));
        }

        /// <summary>Brings back the whole party, living and awake.</summary>
        public static void WholeParty()
        {
            // Touches game objects directly, so callers must invoke it on the game thread, inside
            // Run.
            foreach (Character c in Items.character)
            {
                c.living = true;
                c.unconcious = false;
            }
            // Sets the count to the full length of the character array, so a comparison against
            // character.Length sees a complete party.
            Items.partyMembers = Items.character.Length;
        }

        public static string SaveFile
        {
            // The save folder, then the game's container name, then its options file name.
            get { return Path.Combine(SaveDir, Global.containerName, Global.fileName_options); }
        }

        /// <summary>Waits until a save in progress has been written.</summary>
        public static void SaveDone()
        {
            // Polls IsBusy once per frame for up to 600 frames.
            Until(() => !Global.SaveDevice.IsBusy);
        }

        #region Pad
        // SDL's virtual joystick, which MonoGame's GamePad reads as a connected game controller.
        delegate int AttachVirtual(int type, int axes, int buttons, int hats);
        /// <summary>
        /// Signatures match SDL's C functions, so exports can be called through function pointers.
        /// </summary>
        delegate IntPtr JoystickOpen(int index);
        delegate int SetButton(IntPtr joystick, int button, byte value);
        delegate int SetAxis(IntPtr joystick, int axis, short value);
        /// <summary>
        /// Both are set once, by AttachPad.
        /// </summary>
        static SetButton setButton;
        static SetAxis setAxis;

        /// <summary>
        /// Button indices for SDL's virtual joystick, in SDL's game controller button order; the
        /// unused indices are skipped.
        /// </summary>
        public enum Pad { A = 0, B = 1, X = 2, Y = 3, Back = 4, Start = 6, LB = 9, RB = 10 }

        static T Export<T>(IntPtr lib, string name)
        {
            // Looks up the named export in the loaded library and wraps it as a delegate of type
            // T; GetExport throws if the name is missing.
            return Marshal.GetDelegateForFunctionPointer<T>(NativeLibrary.GetExport(lib, name));
        }

        static void AttachPad()
        {
            // The joystick is attached once per process; later calls return at once.
            if (pad != IntPtr.Zero)
                return;
            string bundled = Path.Combine(AppContext.BaseDirectory, "runtimes/linux-x64/native/libSDL2-2.0.so.0");
            // Prefers the SDL library copied into the test output on x64, and otherwise loads it
            // by name from the system library path.
            IntPtr lib = File.Exists(bundled) && RuntimeInformation.ProcessArchitecture == Architecture.X64
                ? NativeLibrary.Load(bundled) : NativeLibrary.Load("libSDL2-2.0.so.0");
            setButton = Export<SetButton>(lib, "SDL_JoystickSetVirtualButton");
            setAxis = Export<SetAxis>(lib, "SDL_JoystickSetVirtualAxis");
            var attach = Export<AttachVirtual>(lib, "SDL_JoystickAttachVirtual");
            var open = Export<JoystickOpen>(lib, "SDL_JoystickOpen");
            // Attaches a joystick of type 1 with six axes, fifteen buttons and no hats, then opens
            // it by the device index that attach returns, both on the game thread.
            pad = Run(() => open(attach(1, 6, 15, 0)));
            // Lets a few frames pass after attaching, before the first button or axis is set.
            Frames(3);
        }

        public static void Hold(Pad button, bool down)
        {
            AttachPad();
            // Runs on the game thread, writing 1 for down and 0 for up.
            Run(() => setButton(pad, (int)button, (byte)(down ? 1 : 0)));
        }

        /// <summary>Holds a button for some frames, then releases it and lets two frames pass.</summary>
        public static void Press(Pad button, int frames = 4)
        {
            Hold(button, true);
            Frames(frames);
            Hold(button, false);
            // The two frames after release let the game see the button come up before the next
            // input.
            Frames(2);
        }

        /// <summary>Left (0) or right (2) stick at x, y in -1..1, y up.</summary>
        public static void Stick(int axis, float x, float y)
        {
            AttachPad();
            Run(() =>
            {
                // Maps -1..1 onto the short axis range; for example, x = .5 gives 16383.
                setAxis(pad, axis, (short)(x * 32767));
                // The helper takes y as up, so it is negated for the axis value: y = 1 is written
                // as -32767.
                setAxis(pad, axis + 1, (short)(-y * 32767));
            });
        }

        /// <summary>Steers the left stick until the game's cursor is at the point.</summary>
        public static void MoveCursor(float x, float y)
        {
            // Each round reads the cursor in one frame and sets the stick in another, for at most
            // 600 rounds.
            for (int i = 0; i < 600; i++)
            {
                Vector2 d = new Vector2(x, y) - Run(() => Items.player.cursor);
                // Stops once the cursor is within 6 pixels of the target.
                if (d.Length() <= 6)
                    break;
                // Deflection grows with the remaining distance and reaches full at 11 pixels or
                // more; for example, d = (22, -5.5) gives a stick of (1, .5), since negative
                // screen y means up.
                Stick(0, Math.Clamp(d.X / 11f, -1, 1), -Math.Clamp(d.Y / 11f, -1, 1));
            }
            // Centres the stick so the cursor stops moving before the click.
            Stick(0, 0, 0);
            Frames(1);
        }

        public static void Click(float x, float y)
        {
            MoveCursor(x, y);
            Press(Pad.A);
        }

        /// <summary>Clicks the button where it is drawn, once it has come to rest.</summary>
        public static void Click(Obj target)
        {
            Vector2 at = Run(() => target.position);
            // Re-reads the position every five frames, up to 100 times, and clicks once two
            // readings match, so a button still sliding into place isn't missed.
            for (int i = 0; i < 100; i++)
            {
                Frames(5);
                Vector2 now = Run(() => target.position);
                if (now == at)
                    break;
                at = now;
            }
            Click(at.X, at.Y);
        }
        #endregion

        /// <summary>
        /// A game component that signals readiness on every Update and then runs at most one queued
        /// test action.
        /// </summary>
        class Stepper : GameComponent
        {
            public readonly ConcurrentQueue<Action> Queue = new ConcurrentQueue<Action>();
            readonly ManualResetEventSlim ready;

            public Stepper(Microsoft.Xna.Framework.Game game, ManualResetEventSlim ready)
                : base(game)
            {
                this.ready = ready;
                // The high UpdateOrder places this after components with a lower order in the same
                // frame.
                UpdateOrder = 1000;
            }

            public override void Update(GameTime gameTime)
            {
                // Set on every frame; only the first Set matters, to Start.
                ready.Set();
                if (Queue.TryDequeue(out Action action))
                    action();
            }
        }
    }
}
