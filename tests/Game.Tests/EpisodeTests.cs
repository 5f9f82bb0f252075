/*
 * Plays whole stretches of the tutorial and of episodes 1, 2, 3 and X through the shared test
 * base's commands. Scene objects are filled with JSON where the scenes need dialogues or
 * interaction settings. The tests then check the inventory, state keys, object visibility and the
 * order of scenes loaded, which Scenes reads from the "Scene: name (" lines printed so far.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EpisodeTests : GameTest
    {
        // The scenes loaded so far, in order, after the boot and the menu.
        protected string[] Scenes()
        {
            // A scene name is the non-space text after "Scene: " at the start of a line: "Scene:
            // ep1sc1 (no controller)" gives ep1sc1.
            return Regex.Matches(Seen, @"^Scene: (\S+) \(", RegexOptions.Multiline).Select(m => m.Groups[1].Value).Skip(2).ToArray();
        }

        [Fact]
        public void TutorialGivesTheCoatHangsItAndFeedingTheParrotStartsEpisodeOne()
        {
            // A new player: nothing saved, no episode started.
            Do("call MYGameManager.loadLevelName tutsc1",
                "set dial {\"trees\":[{\"lines\":[{\"text\":\"Welcome.\",\"user\":\"1\",\"trigger\":\"dialogScip\",\"end\":true}]}]}",
                "wait 1");
            // The dialogue's dialogScip trigger, on a line marked end, moves the tutorial from
            // tutsc1 to tutsc2 within the wait.
            Assert.Equal(new[] { "tutsc1", "tutsc2" }, Scenes());

            // Tree 0 of dial1 gives the coat; tree 1 raises capUnlock and then coockiesUnlock.
            // hangerEmpty and parrotBird become usable items with interaction masks, and the
            // parrot's use is tied to the mixer key coockiesParrot.
            Do("set dial1 {\"trees\":[{\"lines\":[{\"text\":\"Take your coat.\",\"user\":\"1\",\"trigger\":\"dialogScip\",\"end\":true}]},"
                    + "{\"lines\":[{\"text\":\"Coat hung.\",\"user\":\"1\",\"trigger\":\"capUnlock\"},{\"text\":\"Cookies too.\",\"user\":\"1\",\"trigger\":\"coockiesUnlock\",\"end\":true}]}]}",
                "set parrot {\"trees\":[{\"lines\":[{\"text\":\"Thanks!\",\"user\":\"1\",\"end\":true}]}]}",
                "set hangerEmpty {\"itemType\":2,\"InteractMask\":1}",
                "add parrotBird InteractionItem",
                "set parrotBird {\"itemType\":2,\"InteractMask\":3,\"mixerKey\":\"coockiesParrot\"}",
                "wait 1", "tap next");
            Assert.Equal(new[] { "coat" }, World.Inventory.itemNames);

            GameObject hangerEmpty = World.Find("hangerEmpty");
            GameObject hangerFull = World.Find("hangerFull");
            // Using the coat on the empty hanger spends the coat, swaps the empty hanger for the
            // full one, and sets chair and cap.
            Do("use coat hangerEmpty", "tap next", "tap next");
            Assert.Empty(World.Inventory.itemNames);
            Assert.False(hangerEmpty.activeSelf);
            Assert.True(hangerFull.activeSelf);
            Assert.True(Manager.chekStateForKey("chair"));
            Assert.True(Manager.chekStateForKey("cap"));

            Do("call tut2SceneControl.capTouched", "tap next", "tap next",
                "call tut2SceneControl.coockiesTouched", "tap next");
            // Touching the cap and then the cookies adds cap_tee and cookies in that order, while
            // the coockies key stays unset.
            Assert.Equal(new[] { "cap_tee", "cookies" }, World.Inventory.itemNames);
            Assert.False(Manager.chekStateForKey("coockies"));

            Do("use cookies parrotBird", "tap next");
            Assert.Contains("Stranger: Thanks!", Seen);
            // The parrot's thanks is still on screen, so the scene has not changed yet.
            Assert.Equal("tutsc2", Manager.loadedSceneName());
            Do("tap next");
            // Dismissing it starts episode one: ep1sc1 loads with an empty inventory and no state
            // keys.
            Assert.Equal(new[] { "tutsc1", "tutsc2", "ep1sc1" }, Scenes());
            Assert.Empty(World.Inventory.itemNames);
            Assert.Empty(Manager.stateKeys);
        }

        [Fact]
        public void EpisodeOneWalksFromTheCasketToTheTaxiAndTheMenu()
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName ep1",
                "call MYGameManager.loadLevelName ep1sc3",
                "call ep1sc3_Controller.pickChalk", "tap next",
                "call ep1sc3_Controller.pickLockPick");
            // Picking the lockpick sets the casket animator's open bool and announces the new
            // item.
            Assert.True(World.Find("casketAnimator").GetComponent<Animator>().GetBool("open"));
            Assert.Contains("New item: Lockpick", Seen);
            Do("tap next");
            Assert.True(Manager.screenIsFree);
            Assert.Equal(new[] { "chalk", "lockpick" }, World.Inventory.itemNames);
            // With both chalk and lockpick picked, ep1sc2_thingsPicked is set.
            Assert.True(Manager.chekStateForKey("ep1sc2_thingsPicked"));

            // The hole gets both components, and the dialogue set on it carries the trigger that
            // sets ep1sc5_hole, checked below. bookFull, with itemType 0, is picked up as book
            // when tapped.
            Do("call ep1sc3_Controller.doorClicked",
                "call MYGameManager.loadLevelName ep1sc5",
                "add hole InteractionItem",
                "add hole Dialogues",
                "set hole {\"DialogSetted\":true,\"trees\":[{\"lines\":[{\"text\":\"A hole.\",\"user\":\"0\",\"trigger\":\"ep1sc5_hole\",\"end\":true}]}]}",
                "tap hole", "tap next",
                "call ep1sc5_Controller.doorClicked",
                "wait 2", "tap next",
                "call ep1sc6_Controller.doorClick_2",
                "add bookFull InteractionItem",
                "set bookFull {\"itemType\":0,\"namePickItem\":\"book\"}",
                "tap bookFull", "tap next");
            Assert.True(Manager.chekStateForKey("ep1sc5_hole"));
            Assert.Equal(new[] { "chalk", "lockpick", "book" }, World.Inventory.itemNames);

            // The first three trees of dial are empty objects, so the only real tree sits at index
            // 3. The projector has two mask entries, each with its own mixer key; using the book
            // and then the chalk on it sets e1s7_proector and prints the seance caption.
            Do("call MYGameManager.loadLevelName ep1sc7_2",
                "set dial {\"trees\":[{},{},{},{\"lines\":[{\"text\":\"It glows.\",\"user\":\"0\",\"trigger\":\"proector\",\"end\":true}]}]}",
                "add proector InteractMultiMix",
                "set proector {\"InteractMasks\":[{\"InteractMask\":6,\"mixerKey\":\"proektorBook\"},{\"InteractMask\":4,\"mixerKey\":\"proektorMix\"}]}",
                "wait 2", "tap next",
                "use book proector", "tap next",
                "use chalk proector");
            Assert.True(Manager.chekStateForKey("e1s7_proector"));
            Assert.Contains("[caption] Later that night, the seance begins.", Seen);

            Do("wait 2", "tap next", "tap next",
                "set dial {\"trees\":[{\"lines\":[{\"text\":\"Taxi!\",\"user\":\"0\",\"trigger\":\"dialoged\",\"end\":true}]}]}",
                "wait 2", "tap next",
                "call ep1sc8_Controller.taxiClicked");
            // The taxi call finishes the episode, setting e1s5f_med and completed.
            Assert.True(Manager.chekStateForKey("e1s5f_med"));
            Assert.True(Manager.chekStateForKey("completed"));
            // The list follows the calls: ep1sc3's door leads to ep1sc2 and ep1sc6's second door
            // to ep1sc7_1, the steps after the projector pass through ep1sc5_final and ep1sc8, and
            // the taxi ends in the menu scene ep1sc3_final.
            Assert.Equal(new[] { "ep1sc1", "ep1sc3", "ep1sc2", "ep1sc5", "ep1sc6", "ep1sc7_1", "ep1sc7_2", "ep1sc5_final", "ep1sc8", "ep1sc3_final" }, Scenes());
        }

        [Fact]
        public void StoryDoorsStayShutUntilTheirKeysAreSet()
        {
            // Without the keys, ep1sc6's second door prints the locked line instead of loading a
            // scene, and the taxi does not complete the episode.
            Do("call MYGameManager.startNewGameForEpisodeWithName ep1",
                "call MYGameManager.loadLevelName ep1sc6",
                "set dial {\"trees\":[{\"lines\":[{\"text\":\"Locked.\",\"user\":\"0\",\"end\":true}]}]}",
                "wait 2", "tap next",
                "call ep1sc6_Controller.doorClick_2", "tap next",
                "call MYGameManager.loadLevelName ep1sc7_2", "wait 1", "tap next",
                "call ep1sc7_2_Controller.doorClicked",
                "call MYGameManager.loadLevelName ep1sc8",
                "call ep1sc8_Controller.taxiClicked", "tap next");
            Assert.Contains("Hero: Locked.", Seen);
            Assert.False(Manager.chekStateForKey("completed"));
            // No ep1sc7_1 right after ep1sc6, as the locked door loaded nothing; ep1sc7_1 comes
            // only from ep1sc7_2's door.
            Assert.Equal(new[] { "ep1sc1", "ep1sc6", "ep1sc7_2", "ep1sc7_1", "ep1sc8" }, Scenes());

            // In episode two, the door of ep2sc16 and the boat of ep2sc17 also refuse without a
            // key or money and print their lines instead.
            Do("call MYGameManager.startNewGameForEpisodeWithName ep2",
                "call MYGameManager.loadLevelName ep2sc16",
                "set chekKey {\"trees\":[{\"lines\":[{\"text\":\"No key.\",\"user\":\"0\",\"end\":true}]}]}",
                "call ep2sc16_controller.ActivateDoor 1", "tap next",
                "call MYGameManager.loadLevelName ep2sc17",
                "set cassa {\"trees\":[{\"lines\":[{\"text\":\"No money.\",\"user\":\"0\",\"end\":true}]}]}",
                "call ep2sc17_controller.lodkaClick", "tap next", "tap next", "wait 1");
            Assert.Contains("Hero: No key.", Seen);
            Assert.Contains("Hero: No money.", Seen);
            // The boat's act bool stays false and the hero stays in ep2sc17.
            Assert.False(World.Find("lodkaAnimator").GetComponent<Animator>().GetBool("act"));
            Assert.Equal("ep2sc17", Manager.loadedSceneName());
        }

        [Fact]
        public void EpisodeTwoSailsAwayAndItsEpilogueEndsInTheMenu()
        {
            // The coffin and the sculpture each get one state with an empty dialogName, and the
            // coffin also gets a SpriteRenderer; startDial carries the sc1_dialScip trigger.
            // preActivateDoor door1 comes before ActivateDoor 1, which sets scene_out and goes to
            // ep2sc2.
            Do("call MYGameManager.startNewGameForEpisodeWithName ep2",
                "set coffin.states [{\"dialogName\":\"\"}]",
                "set sculpt.states [{\"dialogName\":\"\"}]",
                "add coffin SpriteRenderer",
                "set startDial {\"trees\":[{\"lines\":[{\"text\":\"Where am I?\",\"user\":\"0\",\"trigger\":\"sc1_dialScip\",\"end\":true}]}]}",
                "add door1 simpleAnim",
                "wait 7", "tap next",
                "call ep2sc1_Controller.preActivateDoor door1",
                "call ep2sc1_Controller.ActivateDoor 1");
            Assert.True(Manager.chekStateForKey("scene_out"));

            // The curse sends the hero to the laptop, whose last page sends him back.
            Do("call MYGameManager.loadLevelName ep2sc15",
                "wait 2", "tap next",
                "call ep2sc15_controller.smolletchek", "tap next",
                "add dialogList Dialogues 2",
                "wait 2", "tap next",
                "call ep2sc10_controller.ActivateNoteBook", "tap next", "tap next",
                "wait 2", "tap next");
            // Both keys are set after ep2sc15's curse and ep2sc10's notebook.
            Assert.True(Manager.chekStateForKey("afterCurse"));
            Assert.True(Manager.chekStateForKey("googleComplete"));

            Do("call MYGameManager.loadLevelName ep2sc13",
                "call ep2sc13_controller.activateStatue", "tap next", "tap next",
                "set safe {\"itemType\":2,\"InteractMask\":2}",
                "use lockpick safe", "tap next", "tap next", "tap next");
            // The statue, and then the lockpick used on the safe made usable here, give cassaGeted
            // and the e2money item.
            Assert.True(Manager.chekStateForKey("cassaGeted"));
            Assert.Contains("e2money", World.Inventory.itemNames);

            // ep2sc16's door now opens to ep2sc17, and the boat, with the money, goes to
            // ep2sc_final, whose epilog shows within the wait of 4.
            Do("call MYGameManager.loadLevelName ep2sc16",
                "call ep2sc16_controller.ActivateDoor 1",
                "set onBoard2 {\"trees\":[{\"lines\":[{\"text\":\"Sail away.\",\"user\":\"0\",\"end\":true}]}]}",
                "call ep2sc17_controller.lodkaClick", "tap next", "tap next",
                "set epilog {\"trees\":[{\"lines\":[{\"text\":\"The end.\",\"user\":\"1\",\"end\":true}]}]}",
                "wait 4");
            Assert.Contains("[caption] The boat slips away from the ship into the dark.", Seen);
            Assert.Contains("Stranger: The end.", Seen);
            // The inventory is already empty while the epilogue shows.
            Assert.Empty(World.Inventory.itemNames);
            Do("tap next");
            Assert.True(Manager.chekStateForKey("completed"));
            // After the last tap the episode is completed and the menu scene ep1sc3_final is
            // loaded.
            Assert.Equal(new[] { "ep2sc1", "ep2sc2", "ep2sc15", "ep2sc10", "ep2sc15", "ep2sc13", "ep2sc16", "ep2sc17", "ep2sc_final", "ep1sc3_final" }, Scenes());
        }

        [Fact]
        public void EpisodeThreeWakesTheVampireWithTheMirrorAndEndsInSceneEleven()
        {
            // Eight empty entries; the same command is used again later, once ep3sc1 has been
            // loaded anew.
            const string dialList = "set ep3sc1_Controller.dialList [{},{},{},{},{},{},{},{}]";
            Do("call MYGameManager.startNewGameForEpisodeWithName ep3", dialList, "wait 2", "tap next");
            // The start of episode three gives three items and an e3invBook_max of 6.
            Assert.Equal(new[] { "e3MBook", "e3lockpick", "e3photo" }, World.Inventory.itemNames);
            Assert.Equal(6, Manager.intStateForKey("e3invBook_max"));

            Do("call ep3sc1_Controller.ActivateDoor",
                "call ep3sc2_Controller.ActivateDoor 2",
                "call ep3sc5_1_Controller.ActivateDoor 1");
            // Reaching ep3sc5_1 leaves e3invBook_cnt at 1. The five getListOfBook calls below are
            // expected to bring it to the maximum of 6 (1 + 5), which sets e3invBook_completed.
            Assert.Equal(1, Manager.intStateForKey("e3invBook_cnt"));
            for (int i = 0; i < 5; i++)
                Do("call ep3sc5_1_Controller.getListOfBook");
            Do("tap next",
                "call MYGameManager.loadLevelName ep3sc4_3",
                "call ep3sc4_3_Controller.completeGame", "tap next", "tap next",
                "call MYGameManager.loadLevelName ep3sc9",
                "call ep3sc9_Controller.touchObj 1", "tap next");
            Assert.True(Manager.chekStateForKey("e3invBook_completed"));
            // After the game in ep3sc4_3, touching object 1 in ep3sc9 sets needMeirror.
            Assert.True(Manager.chekStateForKey("needMeirror"));

            // In vampDialWake, tree 0 raises hard, tree 1 is empty, tree 2 prints "Ouch." and tree
            // 3 prints "He ran."; using e3mirror on the vampire sets wakeUped.
            Do("call MYGameManager.loadLevelName ep3sc5_1",
                "call ep3sc5_1_Controller.ActivateDoor 2", "tap next", "tap next",
                "call MYGameManager.loadLevelName ep3sc9",
                "add vampire InteractionItem",
                "set vampire {\"itemType\":2,\"InteractMask\":19}",
                "set vampDialWake {\"trees\":[{\"lines\":[{\"text\":\"Fight me!\",\"user\":\"1\",\"trigger\":\"hard\",\"end\":true}]},{},"
                    + "{\"lines\":[{\"text\":\"Ouch.\",\"user\":\"1\",\"end\":true}]},{\"lines\":[{\"text\":\"He ran.\",\"user\":\"0\",\"end\":true}]}]}",
                "use e3mirror vampire", "tap next", "tap next", "tap next", "tap next");
            Assert.True(Manager.chekStateForKey("wakeUped"));
            Assert.True(Manager.chekStateForKey("hard"));
            Assert.Contains("Stranger: Ouch.", Seen);

            // Tree 1 of autoDialLast is the one shown in ep3sc1 after the wait, and its line ends
            // the printed text.
            Do(dialList, "set autoDialLast {\"trees\":[{},{\"lines\":[{\"text\":\"Dawn at last.\",\"user\":\"0\"}]},{}]}", "wait 2");
            Assert.EndsWith("Hero: Dawn at last.\n", Seen);
            Do("tap next");
            // After the vampire the hero returns to ep3sc1, and the last tap moves on to ep3sc11.
            Assert.Equal(new[] { "ep3sc1", "ep3sc2", "ep3sc5_1", "ep3sc4_3", "ep3sc9", "ep3sc5_1", "ep3sc9", "ep3sc1", "ep3sc11" }, Scenes());
        }

        [Fact]
        public void ChristmasEpisodeGoesFromTheFirstSceneToTheClothesInSceneSeven()
        {
            // The door becomes a SimpleLoadScene to epXsc2; after the opening animation and
            // dialogue, tapping it leaves epXpixiedust in the inventory.
            Do("call MYGameManager.startNewGameForEpisodeWithName epX",
                "add door SimpleLoadScene",
                "set door {\"sceneName\":\"epXsc2\"}",
                "call epXsc1_controller.animComplete", "tap next",
                "tap door");
            Assert.Equal(new[] { "epXpixiedust" }, World.Inventory.itemNames);

            Do("call epXsc2_controller.touchObj 0", "tap next");
            // The first touch of object 0 keeps the hero in epXsc2.
            Assert.Equal("epXsc2", Manager.loadedSceneName());
            // antares's trigger "true" is a plain string; trees 1 and 3 carry the lines checked
            // below, and tree 2 is empty.
            Do("call epXsc2_controller.touchObj 2", "tap next",
                "call epXsc2_controller.touchObj 0",
                "set antares {\"trees\":[{\"lines\":[{\"text\":\"Which way?\",\"user\":\"1\",\"trigger\":\"true\",\"end\":true}]},"
                    + "{\"lines\":[{\"text\":\"Right way.\",\"user\":\"1\",\"end\":true}]},{},{\"lines\":[{\"text\":\"Off we go.\",\"user\":\"1\",\"end\":true}]}]}",
                "wait 1", "tap next", "tap next", "tap next", "tap next");
            Assert.Contains("Stranger: Right way.", Seen);
            Assert.Contains("Stranger: Off we go.", Seen);

            // Each later scene is left by one controller call. In epXsc7, clothesClick and then
            // dooor set reCloth and afterAll, show santa and hide naked, and dooor goes back to
            // epXsc6.
            Do("call epXsc3_controller.touchObj 0",
                "call epXsc4_controller.touchObj 0", "tap next",
                "call epXsc5_controller.touchObj 1",
                "call epXsc6_controller.touchObj 0",
                "call epXsc7_controller.clothesClick", "tap next",
                "call epXsc7_controller.dooor", "tap next");
            Assert.True(Manager.chekStateForKey("reCloth"));
            Assert.True(Manager.chekStateForKey("afterAll"));
            Assert.True(World.Find("santa").activeSelf);
            Assert.False(World.Find("naked").activeSelf);
            Assert.Equal(new[] { "epXsc1", "epXsc2", "epXsc3", "epXsc4", "epXsc5", "epXsc6", "epXsc7", "epXsc6" }, Scenes());
        }
    }
}
