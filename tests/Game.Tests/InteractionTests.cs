/*
 * Drives scene objects through text commands to check how they answer an item dropped on them or a
 * tap. Each test starts an episode, silently puts items in the bar, places a component whose
 * fields are set from JSON, then runs use and tap commands. It checks the printed dialogue, the
 * mixer keys that reach trigeredEvent, game-manager states and the vibration count. RecordKeys is
 * hooked only after the scene the test uses is loaded. All output goes to one writer, so Seen and
 * Lines look at everything the test has printed so far.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class InteractionTests : GameTest
    {
        /// <summary>
        /// The two wrong-item lines alternate, starting with MixError1, so which one a refusal
        /// prints depends on how many refusals came before it in the test.
        /// </summary>
        private const string MixError1 = "I don't think those go together.";
        private const string MixError2 = "That doesn't work.";

        /// <summary>
        /// Filled by RecordKeys in the order the keys arrive; tests compare it as a sequence.
        /// </summary>
        private readonly List<string> keys = new List<string>();

        // The keys that reach the scene's eventInvoked.
        private void RecordKeys()
        {
            World.Text.trigeredEvent.AddListener(keys.Add);
        }

        // An ep1 game in its first scene, which has no controller, with the given items in the bar.
        private void StartEp1(params string[] items)
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName ep1");
            foreach (string item in items)
                Do("call InventarManager.pickInventoryItemSilence " + item + " true");
            RecordKeys();
        }

        // An object of the scene as its scene file would hold it, its Start run.
        private T Place<T>(string name, string json, params string[] more) where T : Component
        {
            // Extra components such as Dialogues or SpriteRenderer go on the object too. The set
            // writes the JSON onto T, and the short wait lets the engine run Start before T is
            // returned.
            foreach (string type in more)
                Do("add " + name + " " + type);
            Do("add " + name + " " + typeof(T).Name, "set " + name + " " + json, "wait 0.1");
            return World.Find(name).GetComponent<T>();
        }

        private int Lines(string line)
        {
            // Counts how often line was printed: n occurrences split the text into n + 1 pieces,
            // so "a X b X" split on "X" gives 3 pieces, and the result is 2.
            return Seen.Split(line).Length - 1;
        }

        [Fact]
        public void ShipDoorTellsEachWrongKeyAndOpensToTheLockpick()
        {
            // The door takes mask 2 and key safeMix; chekKey1, chekKey2 and chekKey_all are the
            // lines for the first, second and last wrong key.
            Do("call MYGameManager.startNewGameForEpisodeWithName ep2", "call MYGameManager.loadLevelName ep2sc14",
                "set door {\"InteractMask\":2,\"mixerKey\":\"safeMix\",\"nameDoor\":\"d\"}",
                "set chekKey1 {\"trees\":[{\"lines\":[{\"text\":\"Not this one.\",\"user\":\"0\"}]}]}",
                "set chekKey2 {\"trees\":[{\"lines\":[{\"text\":\"Wrong again.\",\"user\":\"0\"}]}]}",
                "set chekKey_all {\"trees\":[{\"lines\":[{\"text\":\"None of them fit.\",\"user\":\"0\"}]}]}",
                "set openDialog {\"trees\":[{\"lines\":[{\"text\":\"Open!\",\"user\":\"0\"}]}]}",
                "call MYGameManager.setStateForKey flintGetOnBoard true");
            foreach (string item in new[] { "lazarethKey", "keykatarina", "keystarpom", "fish", "lockpick" })
                Do("call InventarManager.pickInventoryItemSilence " + item + " true");
            RecordKeys();
            Do("use lazarethKey door", "tap next", "use keykatarina door", "tap next", "use keystarpom door", "tap next");
            // The three wrong keys each tell their own line in turn; carriage returns are dropped
            // so the match holds on either newline style.
            Assert.Contains("Hero: Not this one.\nHero: Wrong again.\nHero: None of them fit.", Seen.Replace("\r", ""));
            // After the last wrong key the door sets allKeysCheked, and no wrong key sends a mixer
            // key.
            Assert.True(Manager.chekStateForKey("allKeysCheked"));
            Assert.Empty(keys);

            // The fish does not fit the door's mask, so it gets the common refusal rather than a
            // key line.
            Do("use fish door", "tap next");
            Assert.Contains(MixError1, Seen);
            Do("use lockpick door", "tap next");
            Assert.Contains("Hero: Open!", Seen);
            Assert.Equal(new[] { "safeMix" }, keys);
            // The saved door state is the scene name followed by nameDoor, so "ep2sc14" plus "d"
            // gives "ep2sc14d".
            Assert.True(Manager.chekStateForKey("ep2sc14d"));

            // Reloading the scene and setting nameDoor again lets the new door's Start find the
            // saved state and come up open.
            Do("call MYGameManager.loadLevelName ep2sc14", "set door.nameDoor \"d\"", "wait 0.1");
            Assert.True(World.Find("door").GetComponent<InteractHardMixDoor>().Opened);
        }

        [Fact]
        public void MixableItemSendsItsKeysOrEventOnlyForItsMask()
        {
            StartEp1("chalk", "coat");
            // itemType 2 makes the item mixable; mask 4 is the mask chalk fits.
            InteractionItem box = Place<InteractionItem>("box", "{\"itemType\":2,\"InteractMask\":4,\"mixerKey\":\"boxMix\"}");
            int events = 0;
            box.InteractEvent.AddListener(() => events++);
            Do("use chalk box");
            // The dropped item's own key comes first, then the box's key, with one vibration for
            // the successful mix.
            Assert.Equal(new[] { "proektorMix", "boxMix" }, keys);
            Assert.Equal(1, Handheld.vibrations);

            // With no key of its own, its event runs instead.
            Do("set box {\"mixerKey\":\"\",\"EventSeted\":true}", "use chalk box");
            Assert.Equal(new[] { "proektorMix", "boxMix", "proektorMix" }, keys);
            Assert.Equal(1, events);

            Do("use coat box", "tap next");
            Assert.Contains(MixError1, Seen);
            // With itemType 1 even the fitting chalk is refused. MixError2 shows because the
            // coat's refusal just before used MixError1.
            Do("set box {\"itemType\":1}", "use chalk box");
            Assert.Contains(MixError2, Seen);
            Assert.Equal(3, keys.Count);
            Assert.Equal(1, events);
        }

        [Fact]
        public void MixItemSendsTheKeysForItsMaskWhateverItsType()
        {
            StartEp1("lockpick", "coat");
            // Unlike InteractionItem, this mixes although itemType is 1; mask 5 is the one the
            // lockpick fits.
            Place<InteractMixItem>("chest", "{\"InteractMask\":5,\"mixerKey\":\"chestMix\",\"itemType\":1}");
            Do("use lockpick chest");
            Assert.Equal(new[] { "doorPickMix", "chestMix" }, keys);
            Do("use coat chest");
            Assert.Contains(MixError1, Seen);
            Assert.Equal(2, keys.Count);
        }

        [Fact]
        public void MultiMixSendsTheKeyOfTheFirstMaskThatFits()
        {
            StartEp1("chalk", "lockpick", "coat");
            // Masks are tried in order, so chalk gets "a" and never reaches the later mask-4 entry
            // "c"; the lockpick gets "b"; the coat fits none.
            Place<InteractMultiMix>("board", "{\"InteractMasks\":[{\"InteractMask\":4,\"mixerKey\":\"a\"},{\"InteractMask\":5,\"mixerKey\":\"b\"},{\"InteractMask\":4,\"mixerKey\":\"c\"}]}");
            Do("use chalk board", "use lockpick board");
            Assert.Equal(new[] { "a", "b" }, keys);
            Do("use coat board");
            Assert.Contains(MixError1, Seen);
            Assert.Equal(2, keys.Count);
        }

        [Fact]
        public void HardDoorTellsAWrongKeyOfItsMaskAndRefusesOtherMasks()
        {
            StartEp1("chalk", "book", "coat");
            // Mask 6 with key proektorMix: the book fits the mask but not the key, and the chalk
            // fits neither.
            InteractHardMixDoor door = Place<InteractHardMixDoor>("door", "{\"InteractMask\":6,\"mixerKey\":\"proektorMix\",\"nameDoor\":\"d\"}");
            List<string> wrong = new List<string>();
            door.FalseInteract.AddListener(wrong.Add);
            Do("use book door");
            // A fitting but wrong item hands its own key to FalseInteract, vibrates once and
            // leaves the door shut.
            Assert.Equal(new[] { "proektorBook" }, wrong);
            Assert.False(door.Opened);
            Assert.Equal(1, Handheld.vibrations);
            // An item outside the mask gets the common refusal, with no key, no saved "ep1sc1d"
            // state and no further vibration.
            Do("use chalk door");
            Assert.Contains(MixError1, Seen);
            Assert.Empty(keys);
            Assert.False(Manager.chekStateForKey("ep1sc1d"));
            Assert.Equal(1, Handheld.vibrations);
        }

        [Fact]
        public void DialStatesAndSceneDoorsRefuseEveryItem()
        {
            StartEp1("chalk");
            // Neither of these objects mixes with anything: the sign prints MixError1, and after
            // tap next the exit prints MixError2 and loads no scene.
            Place<InteractDialStates>("sign", "{}", "Dialogues");
            Place<SimpleLoadScene>("exit", "{\"sceneName\":\"ep1sc3\"}");
            Do("use chalk sign", "tap next", "use chalk exit");
            Assert.Contains(MixError1, Seen);
            Assert.Contains(MixError2, Seen);
            Assert.Empty(keys);
            Assert.Equal("ep1sc1", Manager.loadedSceneName());
        }

        [Fact]
        public void DialStatesHardMixesOnlyUnderItsLastSetStateKey()
        {
            StartEp1("chalk", "lockpick");
            // Each entry applies only while its state is the last one set; s2 fits chalk's mask
            // but has an empty key.
            Place<InteractDialStatesHard>("tomb", "{\"statesHard\":[{\"stateKey\":\"s0\",\"InteractMask\":4,\"mixerKey\":\"m0\"},"
                + "{\"stateKey\":\"s1\",\"InteractMask\":5,\"mixerKey\":\"m1\"},{\"stateKey\":\"s2\",\"InteractMask\":4,\"mixerKey\":\"\"}]}", "Dialogues");
            // The trace: no state set refuses chalk; s0 sends m0; under s1 chalk is refused and
            // the lockpick sends m1; under s2 chalk is refused. That is two keys and three
            // refusals.
            Do("use chalk tomb", "tap next");
            Manager.setStateForKey("s0", true);
            Do("use chalk tomb");
            Manager.setStateForKey("s1", true);
            Do("use chalk tomb", "tap next", "use lockpick tomb");
            Manager.setStateForKey("s2", true);
            Do("use chalk tomb");
            Assert.Equal(new[] { "m0", "m1" }, keys);
            Assert.Equal(3, Lines(MixError1) + Lines(MixError2));
        }

        [Fact]
        public void WrongItemMessagesAlternateAndWaitForABusyScreen()
        {
            StartEp1("coat");
            Place<InteractMultiMix>("board", "{}");
            // The second refusal comes while the first message is still up, so it waits and shows
            // only after tap next.
            Do("use coat board", "use coat board");
            Assert.Contains(MixError1, Seen);
            Assert.DoesNotContain(MixError2, Seen);
            Do("tap next");
            Assert.Contains(MixError2, Seen);
            // After the screen clears, the next refusal starts over at MixError1, making two of
            // those in all.
            Do("tap next", "use coat board");
            Assert.Equal(2, Lines(MixError1));
        }

        [Fact]
        public void TappedPickableGoesInTheBarAndStaysGone()
        {
            // itemType 0 makes the fuse pickable; the wait and tap next get past what the scene
            // shows on loading.
            Do("call MYGameManager.startNewGameForEpisodeWithName ep2", "call MYGameManager.loadLevelName ep2sc3",
                "set fuse {\"itemType\":0,\"namePickItem\":\"fuse\"}", "wait 2", "tap next");
            // A full bar refuses it, and it stays.
            for (int i = 0; i < World.Inventory.cells.Count; i++)
                Do("call InventarManager.pickInventoryItemSilence lazarethKey true");
            Do("tap fuse", "tap next");
            Assert.Contains("I can't carry any more.", Seen);
            Assert.True(World.Find("fuse").activeSelf);

            // Freeing one cell lets the same tap pick the fuse with the new-item box and hide it.
            Do("call InventarManager.removeItemForName lazarethKey", "tap fuse");
            Assert.Contains("New item: Fuse", Seen);
            Assert.False(World.Find("fuse").activeSelf);

            // The pick is remembered, so the reloaded scene keeps the fuse hidden.
            Do("tap next", "call MYGameManager.loadLevelName ep2sc3");
            Assert.False(World.Find("fuse").activeSelf);
        }

        [Fact]
        public void PotTakesWaterAndFireBeforeTheRecipeAndItsBubblesStayOutOnceTheFireIsQuenched()
        {
            // The ep3 controller's dialogue list is replaced by eight empty entries before the pot
            // scene is loaded. Water then fire must mix without a refusal and light the bubbles.
            Do("call MYGameManager.startNewGameForEpisodeWithName ep3", "set ep3sc1_Controller.dialList [{},{},{},{},{},{},{},{}]",
                "wait 2", "tap next", "call MYGameManager.loadLevelName ep3sc5_2", "wait 1",
                "call MYGameManager.mixobjectWithKey water", "tap next", "call MYGameManager.mixobjectWithKey fire", "tap next");
            Assert.DoesNotContain(MixError1, Seen);
            Assert.True(World.Find("bubles").activeSelf);

            // Once poitonReady is set, water puts the bubbles out, and observing the pot
            // afterwards does not bring them back.
            Do("call MYGameManager.setStateForKey poitonReady true", "call MYGameManager.mixobjectWithKey water", "tap next");
            Assert.False(World.Find("bubles").activeSelf);
            Do("call ep3sc5_2_Controller.observePot", "tap next");
            Assert.False(World.Find("bubles").activeSelf);
        }

        [Fact]
        public void TouchableRunsItsEventElseShowsItsDialogue()
        {
            StartEp1();
            // With EventSeted the tap runs only the event; with DialogSetted instead it shows the
            // tree.
            InteractionItem lamp = Place<InteractionItem>("lamp", "{\"EventSeted\":true,\"trees\":[{\"lines\":[{\"text\":\"A lamp.\",\"user\":\"0\"}]}]}", "Dialogues");
            int events = 0;
            lamp.InteractEvent.AddListener(() => events++);
            Do("tap lamp");
            Assert.Equal(1, events);
            Assert.DoesNotContain("A lamp.", Seen);
            Do("set lamp {\"EventSeted\":false,\"DialogSetted\":true}", "tap lamp");
            Assert.Contains("Hero: A lamp.", Seen);
            Assert.Equal(1, events);
        }

        [Fact]
        public void DialStatesTapShowsTheTreeOfTheLastSetKey()
        {
            StartEp1();
            // Tree 0 shows before any key is set, and tree i + 1 once statesKeys[i] is the last
            // key set, giving zero, one, two.
            Place<InteractDialStates>("sign", "{\"statesKeys\":[\"a\",\"b\"],\"trees\":[{\"lines\":[{\"text\":\"zero\",\"user\":\"0\"}]},"
                + "{\"lines\":[{\"text\":\"one\",\"user\":\"0\"}]},{\"lines\":[{\"text\":\"two\",\"user\":\"0\"}]}]}", "Dialogues");
            Do("tap sign", "tap next");
            Manager.setStateForKey("a", true);
            Do("tap sign", "tap next");
            Manager.setStateForKey("b", true);
            Do("tap sign", "tap next");
            Assert.Contains("Hero: zero\nHero: one\nHero: two", Seen.Replace("\r", ""));
        }

        [Fact]
        public void StateObjectStepsThroughItsStatesAndKeepsItsStep()
        {
            StartEp1();
            string[] types = { "simple", "looped", "revers" };
            for (int t = 0; t < 3; t++)
            {
                // Type 0, 1 and 2 step differently through three states over four taps. Simple
                // stops at the last (a b c c), looped wraps to the first (a b c a), and revers
                // turns back (a b c b).
                Place<InteractStateObject>(types[t], "{\"Type\":" + t + ",\"DialogSetted\":true,\"states\":[{\"dialogName\":\"0\"},{\"dialogName\":\"1\"},{\"dialogName\":\"2\"}],"
                    + "\"trees\":[{\"lines\":[{\"text\":\"" + t + "a\",\"user\":\"0\"}]},{\"lines\":[{\"text\":\"" + t + "b\",\"user\":\"0\"}]},"
                    + "{\"lines\":[{\"text\":\"" + t + "c\",\"user\":\"0\"}]}]}", "SpriteRenderer", "Dialogues");
                for (int i = 0; i < 4; i++)
                    Do("tap " + types[t], "tap next");
            }
            string seen = Seen.Replace("\r", "").Replace("Hero: ", "");
            Assert.Contains("0a\n0b\n0c\n0c\n1a\n1b\n1c\n1a\n2a\n2b\n2c\n2b\n", seen);
            // Each object's step is stored under scene name dot object name.
            Assert.Equal(2, Manager.intStateObjects["ep1sc1.simple"]);
            Assert.Equal(1, Manager.intStateObjects["ep1sc1.looped"]);
            Assert.Equal(2, Manager.intStateObjects["ep1sc1.revers"]);

            Do("call MYGameManager.loadLevelName ep1sc1");
            // A new looped object with the same name picks up the stored step 1, so its first tap
            // shows the second tree.
            Place<InteractStateObject>("looped", "{\"DialogSetted\":true,\"states\":[{\"dialogName\":\"0\"},{\"dialogName\":\"1\"}],"
                + "\"trees\":[{\"lines\":[{\"text\":\"again a\",\"user\":\"0\"}]},{\"lines\":[{\"text\":\"again b\",\"user\":\"0\"}]}]}", "SpriteRenderer", "Dialogues");
            Do("tap looped");
            Assert.Contains("Hero: again b", Seen);
        }

        [Fact]
        public void TapsWaitForAFreeScreenAndASceneDoorLoadsItsScene()
        {
            StartEp1();
            Place<SimpleLoadScene>("exit", "{\"sceneName\":\"ep1sc3\"}");
            // An error message on screen makes the tap on the exit wait; the scene loads only
            // after tap next clears it.
            World.Text.ShowErrorMixMessage();
            Do("tap exit");
            Assert.Equal("ep1sc1", Manager.loadedSceneName());
            Do("tap next", "tap exit");
            Assert.Contains("Scene: ep1sc3 (ep1sc3_Controller)", Seen);
        }
    }
}
