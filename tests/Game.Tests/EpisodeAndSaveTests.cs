/*
 * Checks how episodes start, save and come back. A new game of an episode clears its inventory and
 * state and loads its first scene and music. Each episode keeps its own save under save_ plus its
 * name, and Start() as a restart restores the last played episode, whose scene appears once
 * AudioManager.prepareForEpispde is called. Also checks object states kept across scene loads,
 * events keyed to the loaded scene, and how unset keys and missions read.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EpisodeAndSaveTests : GameTest
    {
        [Fact]
        public void NewEpisodeClearsItsStateAndLoadsItsFirstSceneWithItsMusic()
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName ep1",
                "call MYGameManager.loadLevelName ep1sc3",
                "call ep1sc3_Controller.pickChalk",
                "tap next",
                "call MYGameManager.setIntStateForKey clues 2");
            // Only text printed after this point is searched, so the scene line must come from the
            // second start, not the first.
            int before = Seen.Length;
            Do("call MYGameManager.startNewGameForEpisodeWithName ep1");

            Assert.Contains("Scene: ep1sc1 (no controller)", Seen.Substring(before));
            // World.Bar gives "(empty)" for an empty inventory bar.
            Assert.Equal("(empty)", World.Bar());
            Assert.False(Manager.chekStateForKey("chalkPicked"));
            Assert.Equal(0, Manager.intStateForKey("clues"));
            Assert.Same(Resources.Load<AudioClip>("Audio/ep1"), World.Audio.episodeSource.clip);
            Assert.True(World.Audio.episodeSource.isPlaying);
        }

        [Fact]
        public void RestartRestoresTheSaveAndGoesOnInTheSavedScene()
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName ep1",
                "call MYGameManager.loadLevelName ep1sc3 A while later",
                "call ep1sc3_Controller.pickChalk",
                "tap next",
                "call MYGameManager.setIntStateForKey clues 2",
                "call MYGameManager.loadLevelName ep1sc2");
            // Words after the scene name are printed as a caption.
            Assert.Contains("[caption] A while later", Seen);

            // After the restart, inventory, flags and counters are back, and the saved scene
            // appears once prepareForEpispde is called.
            Start();
            Assert.Equal("chalk", World.Bar());
            Assert.True(Manager.chekStateForKey("chalkPicked"));
            Assert.Equal(2, Manager.intStateForKey("clues"));

            Do("call AudioManager.prepareForEpispde ep1");
            Assert.Contains("Scene: ep1sc2 (no controller)", Seen);
        }

        [Fact]
        public void EachEpisodeHasItsOwnSaveAndTheLastOneIsRestored()
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName ep1",
                "call MYGameManager.loadLevelName ep1sc3",
                "call ep1sc3_Controller.pickChalk",
                "tap next",
                "call MYGameManager.backToMain",
                "call MYGameManager.startNewGameForEpisodeWithName ep2",
                "call MYGameManager.loadLevelName ep2sc2",
                "call MYGameManager.setStateForKey pumpSeen true",
                "call MYGameManager.backToMain");

            // backToMain leaves the menu scene ep1sc3_final loaded.
            Assert.Equal("ep1sc3_final", Manager.loadedSceneName());
            // Each save is JSON under save_ plus the episode name; ep1's save keeps the scene it
            // was left in, not the menu.
            episodeData ep1 = JsonUtility.FromJson<episodeData>(PlayerPrefs.GetString("save_ep1"));
            Assert.Equal("ep1sc3", ep1.loadedScene);
            Assert.True(ep1.stateKeys["chalkPicked"]);
            Assert.Equal(new[] { "chalk" }, ep1.inventoryNames);
            episodeData ep2 = JsonUtility.FromJson<episodeData>(PlayerPrefs.GetString("save_ep2"));
            Assert.Equal("ep2sc2", ep2.loadedScene);
            // ep2's save starts clean: no flag from ep1 leaks into it.
            Assert.False(ep2.stateKeys.ContainsKey("chalkPicked"));

            // The restart restores ep2, the episode played last, not ep1.
            Start();
            Assert.True(Manager.chekStateForKey("pumpSeen"));
            Assert.False(Manager.chekStateForKey("chalkPicked"));
            Assert.Equal("(empty)", World.Bar());
            Do("call AudioManager.prepareForEpispde ep2");
            Assert.Contains("Scene: ep2sc2 (ep2sc2_Controller)", Seen);
        }

        [Fact]
        public void ObjectStatesComeBackOnTheScenesObjectsAfterALoadAndARestart()
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName ep2",
                "call MYGameManager.loadLevelName ep2sc3",
                "call ep2sc3_Controller.ActivateShit",
                "tap next",
                "tap next");
            // ActivateShit and its two taps leave the fuse hidden.
            Assert.False(World.Find("fuse").activeSelf);
            // Hiding through setStateObjectForKey records the state as well as applying it, so it
            // holds through the reload below.
            Manager.setStateObjectForKey(World.Find("bigShitl"), false);
            Assert.False(World.Find("bigShitl").activeSelf);

            Do("call ep2sc3_Controller.ActivateDoor 1",
                "call MYGameManager.loadLevelName ep2sc3");
            Assert.False(World.Find("fuse").activeSelf);
            Assert.False(World.Find("bigShitl").activeSelf);
            Assert.True(World.Find("sparks").activeSelf);

            Start();
            Do("call AudioManager.prepareForEpispde ep2");
            Assert.Contains("Scene: ep2sc3 (ep2sc3_Controller)", Seen);
            // After a restart the fuse is still hidden and sits in the inventory bar.
            Assert.False(World.Find("fuse").activeSelf);
            Assert.Equal("fuse", World.Bar());
        }

        [Fact]
        public void AKeyReachesTheLoadedScenesEventsUntilItIsUnloaded()
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName ep1",
                "call MYGameManager.loadLevelName ep1sc3",
                "set dial {\"trees\":[{\"lines\":[{\"text\":\"Who is there?\",\"user\":\"1\"}]}]}",
                "call MYGameManager.mixobjectWithKey ep1sc2_call");
            // The key reaches a Dialogues object named dial in the loaded ep1sc3.
            Assert.Contains("Stranger: Who is there?", Seen);

            Do("tap next", "call MYGameManager.loadLevelName ep1sc1");
            int before = Seen.Length;
            Do("call TextManager.eventWithStringKey ep1sc2_call");
            // Once ep1sc3 is unloaded the same key reaches nothing; only output after the load is
            // searched.
            Assert.DoesNotContain("Who is there?", Seen.Substring(before));
        }

        [Fact]
        public void UnsetKeysReadFalseAndMissionsAreMarkedOnce()
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName ep1");
            Assert.False(Manager.chekStateForKey("neverSet"));
            // An unset key reads false as a flag and 0 as a number.
            Assert.Equal(0, Manager.intStateForKey("neverSet"));
            Manager.setStateForKey("door", true);
            Manager.setStateForKey("door", false);
            // A later false overrides an earlier true.
            Assert.False(Manager.chekStateForKey("door"));

            Assert.False(Manager.chekMissionState(1));
            // The first check of mission 1 returns false and marks it, so the second returns true.
            // With the extra true argument it returns false, and mission 2 is still unmarked.
            Assert.True(Manager.chekMissionState(1));
            Assert.False(Manager.chekMissionState(1, true));
            Assert.False(Manager.chekMissionState(2));
            // The mark is kept as the state key ep1_mission_1, made from the episode name and the
            // mission number.
            Assert.True(Manager.chekStateForKey("ep1_mission_1"));
        }
    }
}
