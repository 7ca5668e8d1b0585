// Stand-in for Microsoft.Xna.Framework.GamerServices: the Xbox system guide and its marketplace,
// a host service that MonoGame does not have. Only the members the game calls. The game runs as
// an unpaid trial, the marketplace buys nothing, and the keyboard prompt asks on the console.
using System;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public static class GamerServicesDispatcher
    {
        public static void Update()
        {
        }
    }

    public static class Guide
    {
        static Task<string> keyboardInput;

        /// <summary>
        /// Unpaid: nothing here can buy the game. Only a test's own call to SetTrialMode changes it.
        /// </summary>
        public static bool IsTrialMode { get; private set; } = true;

        internal static void SetTrialMode(bool trialMode)
        {
            IsTrialMode = trialMode;
        }

        /// <summary>
        /// True while the keyboard prompt waits for its line.
        /// </summary>
        public static bool IsVisible
        {
            get { return keyboardInput != null && !keyboardInput.IsCompleted; }
        }

        /// <summary>
        /// Shows the description and default text on the console and reads the line typed there.
        /// An empty line keeps the default; the end of input cancels (null).
        /// </summary>
        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description, string defaultText, AsyncCallback callback, object state)
        {
            Console.WriteLine(title + ": " + description);
            Console.Write("[" + defaultText + "] ");
            keyboardInput = Task.Run(() =>
            {
                string line = Console.In.ReadLine();
                if (line == null)
                    return null;
                return line.Length == 0 ? defaultText : line;
            });
            return keyboardInput;
        }

        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return ((Task<string>)result).Result;
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Marketplace: there is no store here; nothing was bought.");
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }
    }
}
