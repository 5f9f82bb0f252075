/*
 * Drives a running game through its text box, centred captions and scene controllers, and asserts
 * on the text they show. Most tests send string commands such as "call", "tap", "set", "add" and
 * "wait" through the inherited Do, then compare the output returned by Shows. Some tests call
 * World.Text and World.TextBox directly and advance time with World.Run. Many checks read
 * Manager.screenIsFree, which is false while a message waits for the player's tap.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TextBoxTests : GameTest
    {
        [Fact]
        public void HeroMessageTypesOutAndNextFinishesItThenClosesIt()
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName ep1");
            Assert.EndsWith(": Hello\n", Shows("call TextManager.ShowTextMessageFromHero Hello"));
            Do("tap next");
            Assert.True(Manager.screenIsFree);

            // Counts TextScrollCompleted events so the test can check that the finishing tap
            // raises it exactly once.
            int scrolled = 0;
            World.TextBox.TextScrollCompleted.AddListener(() => scrolled++);
            World.Text.ShowTextMessageFromHero("Hello");
            World.Run(0.04f, false);
            // After 0.04 s only one to three of the five characters of "Hello" are visible, so the
            // message is still typing out.
            Assert.InRange(World.TextBox.m_TextComponent.maxVisibleCharacters, 1, 3);
            // A tap during typing reveals the whole text at once and fires TextScrollCompleted,
            // but the box stays open and the screen stays busy.
            World.TextBox.nextButtonTaped();
            World.Run(0.04f, false);
            Assert.Equal(5, World.TextBox.m_TextComponent.maxVisibleCharacters);
            Assert.Equal(1, scrolled);
            Assert.True(World.TextBox.textbox.activeSelf);
            Assert.False(Manager.screenIsFree);
            // Only this second tap closes the box and frees the screen.
            World.TextBox.nextButtonTaped();
            Assert.False(World.TextBox.textbox.activeSelf);
            Assert.True(Manager.screenIsFree);
        }

        [Fact]
        public void MessagesAskedForWhileBusyAreShownWhenTheScreenIsFree()
        {
            // The dialogue "dial" is open when the two hero messages are requested, so both must
            // wait instead of showing.
            Do("call MYGameManager.startNewGameForEpisodeWithName ep1", "call MYGameManager.loadLevelName ep1sc5",
                "add dial Dialogues", "set dial {\"trees\":[{\"lines\":[{\"text\":\"Who is there?\",\"user\":\"1\"}]}]}",
                "call InventarManager.pickInventoryItemSilence chalk true", "call TextManager.showDialogueWithDialogues dial");

            World.Text.ShowTextMessageFromHero("One.");
            World.Text.ShowTextMessageFromHero("Two.");
            // Tapping the chalk shows nothing yet, because the dialogue still holds the screen;
            // the chalk's description appears on the dialogue's next tap.
            Assert.Equal("", Shows("tap chalk"));
            Assert.Equal("Chalk: A piece of white chalk.\n", Shows("tap next"));
            // Of the two waiting hero messages, only the later one appears, and "One." is never
            // logged.
            Assert.EndsWith(": Two.\n", Shows("tap next"));
            Assert.Equal("", Shows("tap next"));
            Assert.DoesNotContain("One.", Seen);
            Assert.True(Manager.screenIsFree);
        }

        [Fact]
        public void ErrorMessagesAlternateTheirTwoTextsAcrossBothKinds()
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName ep1");
            // Each error call is closed with tap next before the next call, so each logged line
            // belongs to one call.
            string seen = Shows("call TextManager.ShowErrorInventoryMessage", "tap next", "call TextManager.ShowErrorMixMessage", "tap next",
                "call TextManager.ShowErrorMixMessage", "tap next", "call TextManager.ShowErrorInventoryMessage", "tap next");
            // Each line is cut after its first ": " so only the message text is compared. The four
            // calls flip one switch shared by both kinds, so the two mix calls show different
            // texts, and so do the two inventory calls.
            Assert.Equal(new[] { "I can't carry any more.", "That doesn't work.", "I don't think those go together.", "My pockets are full." },
                seen.Split('\n', System.StringSplitOptions.RemoveEmptyEntries).Select(l => l.Substring(l.IndexOf(": ") + 2)));
        }

        [Fact]
        public void CentredCaptionShowsItsLinesAndFadesOut()
        {
            GameObject caption = World.TextBox.centeredTextparent;
            // The ^ in the command text comes out as a line break in the logged caption.
            Assert.Contains("[caption] Line one\nLine two\n", Shows("call TextManager.ShowCenteredText Line one^Line two"));
            // The C# literal holds a backslash followed by n, which the caption turns into a real
            // newline, as the next assertion checks.
            World.Text.ShowCenteredText("A\\nB");
            Assert.Equal("A\nB", World.TextBox.centeredText.text);
            Assert.True(caption.activeSelf);
            // Unlike the text box, a visible caption does not hold the screen.
            Assert.True(Manager.screenIsFree);

            // After 2.5 s the caption is mid-fade, with alpha between 0.3 and 0.7. One more second
            // hides it and leaves alpha back at 1 while its text stays in place.
            Manager.StartCoroutine(Manager.showTextAndFade("An hour later"));
            World.Run(2.5f, false);
            Assert.True(caption.activeSelf);
            Assert.InRange(caption.GetComponent<CanvasGroup>().alpha, 0.3f, 0.7f);
            World.Run(1f, false);
            Assert.False(caption.activeSelf);
            Assert.Equal(1f, caption.GetComponent<CanvasGroup>().alpha);
            Assert.Equal("An hour later", World.TextBox.centeredText.text);
        }

        [Fact]
        public void PumpConsoleWritesItsDialoguesIntoItsLabel()
        {
            // Each set gives a named dialogue fixed lines. The console later writes these lines
            // into label_1 as plain words such as "Generator" instead of the key strings.
            Do("call MYGameManager.startNewGameForEpisodeWithName ep2", "call MYGameManager.loadLevelName ep2sc5_1",
                "set GeneratorFalse {\"trees\":[{\"lines\":[{\"text\":\"e2sc5_1_c_2\",\"user\":\"0\"},{\"text\":\"e2sc5_1_c_error\",\"user\":\"0\"}]}]}",
                "set EngineTrue {\"trees\":[{\"lines\":[{\"text\":\"e2sc5_1_c_3\",\"user\":\"0\"}]}]}",
                "set tryEnablePomp {\"trees\":[{\"lines\":[{\"text\":\"e2sc5_1_c_0\",\"user\":\"0\"}]}]}",
                "set tablo1 {\"trees\":[{\"lines\":[{\"text\":\"Nothing works.\",\"user\":\"0\"}]}]}",
                "wait 2", "tap next");
            Text label = World.Find("label_1").GetComponent<Text>();

            // Each console step writes to label_1 instead of opening the text box, and every tap
            // of myButton moves on one step.
            Assert.Equal("[label_1] Generator\n", Shows("call ep2sc5_1_controller.startPomp"));
            Assert.Equal("[label_1] ERROR\n", Shows("tap myButton"));
            Assert.Equal("[label_1] Engine\n", Shows("tap myButton"));
            Assert.Equal("[label_1] Pump fuse 1\n", Shows("tap myButton"));
            // The four steps never opened the text box, and label_1 keeps the last text written to
            // it.
            Assert.False(World.TextBox.textbox.activeSelf);
            Assert.Equal("Pump fuse 1", label.text);

            // Closed: the next dialogue goes to the text box again.
            Assert.Equal("Hero: Nothing works.\n", Shows("tap myButton"));
            Assert.True(World.TextBox.textbox.activeSelf);
            Assert.Equal("Pump fuse 1", label.text);
        }

        [Fact]
        public void MirrorRoomAfterNineVisitsShowsTheFirstRemarkOnce()
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName ep3", "set ep3sc1_Controller.dialList [{},{},{},{},{},{},{},{}]",
                "wait 1", "tap next", "call MYGameManager.setIntStateForKey visit 8", "call MYGameManager.loadLevelName ep3sc5_1");
            // With the visit counter set to 8 before the load, entering ep3sc5_1 gives this remark
            // after two seconds and sets find_0.
            Assert.Equal("Hero: I have been everywhere here. Maybe I should ask someone.\n", Shows("wait 2"));
            Assert.True(Manager.chekStateForKey("find_0"));

            // Because find_0 is now set, entering the room again brings no remark.
            Do("tap next", "call MYGameManager.loadLevelName ep3sc5_1");
            Assert.Equal("", Shows("wait 2"));
        }

        [Fact]
        public void PanicRemarksComeInTurnUntilThePumpWorks()
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName ep2");
            string seen = "";
            // Four entries into ep2sc4 cycle through three panic remarks, so the fourth entry
            // repeats the first remark.
            for (int i = 0; i < 4; i++)
            {
                Do("call MYGameManager.loadLevelName ep2sc4");
                seen += Shows("wait 2", "tap next");
            }
            Assert.Equal("Hero: The water is rising. I have to get the pump working!\nHero: No time to waste. This ship is sinking!\n"
                + "Hero: Stay calm. Find a way to start the pump.\nHero: The water is rising. I have to get the pump working!\n", seen);

            // Once pompaActivated is set, entering the scene brings no panic remark.
            Do("call MYGameManager.setStateForKey pompaActivated true", "call MYGameManager.loadLevelName ep2sc4");
            Assert.Equal("", Shows("wait 2"));
        }
    }
}
