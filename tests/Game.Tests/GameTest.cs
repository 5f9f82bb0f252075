using System;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // The game as the start builds and boots it, with a save folder of its own. A test that logs an
    // engine error fails.
    public abstract class GameTest : IDisposable
    {
        private readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        protected StringWriter Output;
        protected World World;
        protected Commands Commands;

        protected GameTest()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
            Debug.Errors.Clear();
            Start();
        }

        // A new process on the same save folder.
        protected void Start()
        {
            Output = new StringWriter();
            World = new World(Output);
            World.Run();
            Commands = new Commands(World);
        }

        protected void Do(params string[] lines)
        {
            foreach (string line in lines)
                Commands.Execute(line);
        }

        // What the commands print.
        protected string Shows(params string[] lines)
        {
            int start = Seen.Length;
            Do(lines);
            return Seen.Substring(start);
        }

        protected string Seen
        {
            get { return Output.ToString(); }
        }

        protected MYGameManager Manager
        {
            get { return MYGameManager.instance; }
        }

        public void Dispose()
        {
            Engine.Reset();
            Directory.Delete(dataPath, true);
            Assert.Empty(Debug.Errors);
        }
    }
}
