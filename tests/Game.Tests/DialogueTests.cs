/*
 * Runs dialogues through the shared test base's command strings and compares the text they print.
 * Covered are speaker-tagged lines, choice lists, triggers raised to the scene, binary branches
 * picked by a state key, the queue for dialogues asked for while one is open, scene controllers'
 * option menus and the question-and-answer form. Most tests build a scene with Scene, which adds
 * Dialogues components filled from JSON, then step through with tap commands. Manager.screenIsFree
 * and the text box are checked at the end to see that each dialogue has let go of the screen.
 */
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    public class DialogueTests : GameTest
    {
        private const string Tree = "{\"trees\":[{\"lines\":[{\"text\":\"Who is there?\",\"user\":\"1\"},{\"text\":\"Answer me.\",\"user\":\"1\",\"choices\":[2,4]},{\"text\":\"Nobody.\",\"user\":\"0\"},{\"text\":\"Then go away.\",\"user\":\"1\",\"end\":true},{\"text\":\"A friend.\",\"user\":\"0\",\"trigger\":\"ep1sc5_hole\"},{\"text\":\"Come in.\",\"user\":\"1\"}]}]}";

        // A scene of ep1 with Dialogues NAME set from JSON (the scene's Start has run).
        private void Scene(string scene, params string[] dialogues)
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName ep1", "call MYGameManager.loadLevelName " + scene);
            // Dialogues come as name and JSON pairs; an odd count makes the last pair read past
            // the array and throw.
            for (int i = 0; i < dialogues.Length; i += 2)
                Do("add " + dialogues[i] + " Dialogues", "set " + dialogues[i] + " " + dialogues[i + 1]);
            Do("wait 0.1");
        }

        private int Times(string text)
        {
            // Counts non-overlapping occurrences by splitting: "ab x ab" split on "ab" gives three
            // parts, so the result is 2.
            return Seen.Split(text).Length - 1;
        }

        [Fact]
        public void DialogueShowsSpeakersOffersChoicesAndSendsTriggersToTheScene()
        {
            Scene("ep1sc5", "dial", Tree);
            Assert.Equal("Stranger: Who is there?\nStranger: Answer me.\nChoices: [choice0] - Nobody.  [choice1] - A friend.\n",
                Shows("call TextManager.showDialogueWithDialogues dial", "tap next"));
            Assert.Equal("Hero: A friend.\nStranger: Come in.\n", Shows("tap choice1", "tap next", "tap next"));
            // The trigger on the chosen line sets a state key of the same name.
            Assert.True(Manager.chekStateForKey("ep1sc5_hole"));
            Assert.True(Manager.screenIsFree);
            Assert.False(World.TextBox.textbox.activeSelf);
        }

        [Fact]
        public void TriggerIsRaisedOnceEachTimeItsLineIsReached()
        {
            Scene("ep1sc3", "dial", "{\"trees\":[{\"lines\":[{\"text\":\"Knock.\",\"user\":\"1\",\"trigger\":\"a\",\"choices\":[1]},{\"text\":\"Open.\",\"user\":\"0\",\"trigger\":\"b\"},{\"text\":\"Hello.\",\"user\":\"1\",\"trigger\":\"c\"}]}]}");
            List<string> raised = new List<string>();
            // Listens to the trigger event itself, to record every raise in order.
            World.Text.trigeredEvent.AddListener(raised.Add);

            for (int i = 0; i < 2; i++)
                Do("call TextManager.showDialogueWithDialogues dial", "tap choice0", "tap next", "tap next");

            // Each of the two runs raises a, b and c once, as each line is reached.
            Assert.Equal(new[] { "a", "b", "c", "a", "b", "c" }, raised);
            Assert.True(Manager.screenIsFree);
        }

        [Fact]
        public void BinaryLineTakesBranchZeroOnTheFirstVisitAndOneLater()
        {
            Scene("ep1sc3", "dial", "{\"trees\":[{\"lines\":[{\"text\":\"doorKnock\",\"user\":\"1\",\"binary\":true,\"choices\":[1,2]},{\"text\":\"First time here.\",\"user\":\"1\",\"tag\":\"0\",\"end\":true},{\"text\":\"You again.\",\"user\":\"1\",\"tag\":\"1\"}]}]}");

            Do("call TextManager.showDialogueWithDialogues dial", "tap next");
            Assert.Contains("Stranger: First time here.", Seen);
            Assert.DoesNotContain("You again.", Seen);
            Assert.True(Manager.chekStateForKey("doorKnock"));

            Do("call TextManager.showDialogueWithDialogues dial", "tap next");
            Do("call TextManager.showDialogueWithDialogues dial", "tap next");
            Assert.Equal(1, Times("First time here."));
            Assert.Equal(2, Times("Stranger: You again."));
            // The key name never appears in the printed text across all three runs.
            Assert.DoesNotContain("doorKnock", Seen);
            Assert.True(Manager.screenIsFree);
        }

        [Fact]
        public void DialogueAskedForWhileBusyWaitsForTheCurrentOneAndItsCompleteListeners()
        {
            Scene("ep1sc3", "a", "{\"trees\":[{\"lines\":[{\"text\":\"First.\",\"user\":\"1\"}]}]}",
                "b", "{\"trees\":[{\"lines\":[{\"text\":\"Second.\",\"user\":\"1\"}]}]}",
                "c", "{\"trees\":[{\"lines\":[{\"text\":\"Third.\",\"user\":\"1\"}]}]}",
                "d", "{\"trees\":[{\"lines\":[{\"text\":\"From the listener.\",\"user\":\"0\"}]}]}");
            Dialogues d = World.Find("d").GetComponent<Dialogues>();
            // Declared before it is assigned so that the lambda can refer to itself when it
            // removes itself.
            UnityEngine.Events.UnityAction listener = null;
            listener = () =>
            {
                // Removed first so that, when d itself completes, the listener does not fire again
                // and show d a second time.
                World.Text.DialogShowComplete.RemoveListener(listener);
                World.Text.showDialogueWithDialogues(d);
            };

            Do("call TextManager.showDialogueWithDialogues a");
            World.Text.DialogShowComplete.AddListener(listener);
            // b and c are asked for while a is open, so nothing prints; they wait in order.
            Assert.Equal("", Shows("call TextManager.showDialogueWithDialogues b", "call TextManager.showDialogueWithDialogues c"));
            // When a ends, its complete listener shows d, and d goes ahead of the b and c already
            // waiting.
            Assert.Equal("Hero: From the listener.\n", Shows("tap next"));
            Assert.Equal("Stranger: Second.\n", Shows("tap next"));
            Assert.Equal("Stranger: Third.\n", Shows("tap next"));
            // After c nothing is left to show.
            Assert.Equal("", Shows("tap next"));
            Assert.True(Manager.screenIsFree);
        }

        [Fact]
        public void OptionMenuSendsTheChosenIndexToTheSceneAndItsLastOptionLeaves()
        {
            // Only trees 4 and 6 of zavhozDial have lines. With zavDrink set, touching object 1
            // shows tree 4 and then tree 6, whose menu text comes from the scene controller rather
            // than from the JSON. dialList maps e3directorDDial to the director object, whose
            // dialogue the first menu entry shows.
            Do("call MYGameManager.startNewGameForEpisodeWithName ep1", "call MYGameManager.loadLevelName ep3sc4_1",
                "set safeState.states [{\"dialogName\":\"\"}]",
                "set zavhozDial {\"trees\":[{\"lines\":[]},{\"lines\":[]},{\"lines\":[]},{\"lines\":[]},{\"lines\":[{\"text\":\"Back again?\",\"user\":\"1\"}]},{\"lines\":[]},{\"lines\":[{\"text\":\"Ask away.\",\"user\":\"1\"}]}]}",
                "add director Dialogues", "set director {\"trees\":[{\"lines\":[{\"text\":\"The director is away.\",\"user\":\"1\"}]}]}",
                "add dial Dialogues", "set dial " + Tree,
                "set ep3sc4_1_Controller.dialList [{\"key\":\"e3directorDDial\",\"value\":\"director\"}]",
                "call MYGameManager.setStateForKey zavDrink true");
            int completed = 0;
            World.Text.DialogShowComplete.AddListener(() => completed++);

            Assert.Equal("Stranger: Back again?\n", Shows("call ep3sc4_1_Controller.touchObj 1"));
            Assert.Equal("Stranger: Ask away.\nChoices: [choice0] - About the director  [choice1] - That's all for now.\n", Shows("tap next"));
            Assert.Equal("Stranger: The director is away.\n", Shows("tap choice0"));
            Do("tap next", "call ep3sc4_1_Controller.touchObj 1", "tap next");
            // The second visit ends with the last option, which prints nothing and leaves the
            // menu.
            Assert.Equal("", Shows("tap choice1"));
            Assert.True(Manager.screenIsFree);
            // Five completions are counted over both visits and the director topic.
            Assert.Equal(5, completed);

            // The menu is over: a dialogue of the scene offers its own choices again.
            Assert.EndsWith("Choices: [choice0] - Nobody.  [choice1] - A friend.\n", Shows("call TextManager.showDialogueWithDialogues dial", "tap next"));
            // The choice is handled by the dialogue's own tree again, not by the finished menu.
            Assert.Equal("Hero: Nobody.\n", Shows("tap choice0"));
        }

        // ep3sc1: the desk joined to the director's menu, the cellar topic's dialogue named in dialList.
        [Fact]
        public void DirectorMenuTopicShowsTheDialogueItNamesAndMarksTheCellarFound()
        {
            // DirectorStartOpt has lines only in tree 2. dialList names cellar for e3podvalDDial,
            // and the desk is joined to touchObj 1, so tapping the desk opens the director's menu
            // once find_0 is set.
            Do("call MYGameManager.startNewGameForEpisodeWithName ep3",
                "add cellar Dialogues", "set cellar {\"trees\":[{\"lines\":[{\"text\":\"The cellar is locked.\",\"user\":\"1\"}]}]}",
                "set DirectorStartOpt {\"trees\":[{\"lines\":[]},{\"lines\":[]},{\"lines\":[{\"text\":\"Yes?\",\"user\":\"1\"}]},{\"lines\":[]}]}",
                "set ep3sc1_Controller.dialList [{\"key\":\"e3podvalDDial\",\"value\":\"cellar\"},{},{},{},{},{},{},{}]",
                "add desk InteractionItem", "set desk {\"EventSeted\":true}",
                "join desk.InteractEvent ep3sc1_Controller.touchObj 1",
                "call MYGameManager.setStateForKey find_0 true", "wait 2", "tap next", "tap desk", "tap next");
            Assert.Equal("Stranger: The cellar is locked.\n", Shows("tap choice0"));
            // Picking the cellar topic also sets find_1.
            Assert.True(Manager.chekStateForKey("find_1"));
            // The menu is gone: its buttons can't be pressed.
            Assert.Equal("choice0 is not shown\n", Shows("tap next", "tap choice0"));
        }

        [Fact]
        public void EmptyOrMissingTreeShowsOneEmptyLineAndEnds()
        {
            // The only tree has no lines, and tree 3 does not exist at all; both cases are run
            // below.
            Scene("ep1sc3", "dial", "{\"trees\":[{\"lines\":[]}]}");
            int completed = 0;
            World.Text.DialogShowComplete.AddListener(() => completed++);

            foreach (string tree in new[] { "0", "3" })
            {
                Do("call TextManager.showDialogueWithDialoguesTreee dial " + tree);
                // In both cases one empty line is shown and the screen stays held until it is
                // tapped away; each run fires completion once.
                Assert.Equal(new[] { string.Empty }, World.TextBox.textlines);
                Assert.False(Manager.screenIsFree);
                Do("tap next");
                Assert.True(Manager.screenIsFree);
            }
            Assert.Equal(2, completed);
        }

        [Fact]
        public void QuestionAndAnswerDialogueOffersRootsThenFollowUpsUntilAnEntryHasNone()
        {
            Scene("ep1sc3", "dial", Tree);
            // Each entry's q is offered as a choice and then printed as a line, r is printed as
            // the reply, and n lists the entries offered next; tree lists the entries offered
            // first, here 0 and 1.
            Assert.Equal("Choices: [choice0] Who are you?  [choice1] Bye.\n", Shows("call TextManager.showDialogueWithItem {\"array\":[{\"q\":\"Who are you?\",\"r\":\"The keeper.\",\"n\":[2,1]},{\"q\":\"Bye.\",\"r\":\"\",\"n\":[]},{\"q\":\"Keeper of what?\",\"r\":\"The lighthouse.\",\"n\":[]}],\"tree\":[0,1]}"));
            Assert.Equal("Who are you?\n", Shows("tap choice0"));
            Assert.Equal("The keeper.\n", Shows("tap next"));
            // Entry 0's n of [2,1] offers entry 2 first, then entry 1.
            Assert.Equal("Choices: [choice0] Keeper of what?  [choice1] Bye.\n", Shows("tap next"));

            Do("tap choice1");
            // "Bye." has an empty reply and no follow-ups, so its question is shown and the next
            // tap closes the panel.
            Assert.Equal(new[] { "Bye." }, World.TextBox.textlines);
            Do("tap next");
            Assert.False(World.Choices.dialoguiePanel.activeSelf);
            Assert.False(World.Choices.Isactive);

            Assert.Equal("Choices: [choice0] Hello.\n", Shows("call TextManager.showDialogueWithItem {\"array\":[{\"q\":\"Hello.\",\"r\":\"\",\"n\":[]}],\"tree\":[0]}"));
            Do("tap choice0", "tap next");
            // A single root with no follow-ups also ends after one tap.
            Assert.False(World.Choices.Isactive);

            // A plain dialogue's choice goes to its tree again.
            Do("call TextManager.showDialogueWithDialogues dial", "tap next");
            Assert.Equal("Hero: A friend.\n", Shows("tap choice1"));
        }
    }
}
