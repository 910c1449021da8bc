/*
 * Base class for every test class. It redirects engine output into a StringWriter, builds the
 * scene with seed 7, and offers helpers that run typed commands, step frames until a condition
 * holds, press through dialogues and find objects. Engine.Output, GameManager.Instance and
 * ConversationManager.Instance are all static and shared, so test parallelization is turned off
 * for the assembly and each test rebuilds the scene in its constructor.
 */
using System;
using System.IO;
using DeathLoop.Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DeathLoop.Tests
{
    /// <summary>Builds the scene through the host, seeded, and plays it with typed commands.</summary>
    public abstract class Play
    {
        readonly StringWriter log = new StringWriter();

        protected Play()
        {
            Engine.Output = log;
            Game.Build(7);
        }

        protected static GameManager Gm => GameManager.Instance;
        protected static Player Player => Gm.player;
        protected static ConversationManager Talk => ConversationManager.Instance;
        /// <summary>
        /// Holds everything logged since this test's constructor. Tests check the order of lines
        /// with IndexOf and LastIndexOf.
        /// </summary>
        protected string Log => log.ToString();

        protected static void Run(params string[] lines) => Array.ForEach(lines, l => Game.Run(l));

        protected static void Until(Func<bool> done, float seconds = 15)
        {
            // Allows up to seconds × 50 frames, so the default of 15 seconds gives up to 750 calls
            // to Engine.Frame. The condition is checked before each frame, and the assert reports
            // "timed out" if it is still false at the end.
            for (int i = 0; i < seconds * 50 && !done(); i++) Engine.Frame();
            Assert.True(done(), "timed out");
        }

        /// <summary>Waits for the next dialogue and presses Space through it.</summary>
        protected static void Converse()
        {
            Until(() => Talk.isSequenceRunning);
            // Gives up after 40 presses. The assert then fails if the sequence is still running.
            for (int i = 0; i < 40 && Talk.isSequenceRunning; i++) Run("press Space");
            Assert.False(Talk.isSequenceRunning);
        }

        /// <summary>Clicks Play, lands on the given map and plays its opening dialogues.</summary>
        protected static void Enter(int mapIndex, int dialogues)
        {
            Run("click Play");
            // The index is set after Play is clicked but before the fade ends, so the map that
            // loads is this one and not the RealityRoom.
            Gm.mapIndex = mapIndex;
            Run("wait 1.1");
            for (int i = 0; i < dialogues; i++) Converse();
        }

        protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindFirstObjectByType<T>();
        protected static GameObject Child(Component parent, string name) => Find(parent.transform, name);

        /// <summary>
        /// Searches depth first from t itself and returns the first match in child order, or null
        /// if nothing matches.
        /// </summary>
        static GameObject Find(Transform t, string name)
        {
            if (t.name == name) return t.gameObject;
            foreach (Transform c in t)
            {
                var found = Find(c, name);
                if (found) return found;
            }
            return null;
        }
    }
}
