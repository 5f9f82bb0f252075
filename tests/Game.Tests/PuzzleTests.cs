/*
 * Drives the game's puzzles through the command strings that GameTest's Do runs, then checks what
 * they leave behind: the text gathered in Seen, which objects are active, component fields, and
 * Manager's state keys. Each puzzle has a setup helper that starts an episode, loads its level,
 * adds the puzzle's components and child objects, and replaces the scene's dialogues with short
 * trees from Trees. It also hides the objects the test later expects to see appear. Small helpers
 * read board or button state back as arrays, so one assertion can check a whole pattern. Each test
 * uses only the state its own setup builds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PuzzleTests : GameTest
    {
        /// <summary>
        /// Indexes of the four middle cells of the 6x6 board, counted row by row: 14 and 15 sit in
        /// row 2, 20 and 21 in row 3. The computer's opening piece must land on one of them.
        /// </summary>
        private static readonly int[] Centre = { 14, 15, 20, 21 };

        // Dialogue trees "0", "1", ... of one hero line each; "text|trigger" gives the line a trigger.
        private static string Trees(params string[] lines)
        {
            // Trees("A.|x", "B.") gives
            // {"trees":[{"lines":[{"text":"A.","user":"0","trigger":"x"}]},{"lines":[{"text":"B.","user":"0"}]}]}.
            // The text goes into the JSON as it stands, so lines passed here contain no quote or
            // backslash.
            return "{\"trees\":[" + string.Join(",", lines.Select(l =>
            {
                // p[0] is the text and p[1], when present, is the trigger; anything after a second
                // '|' is dropped.
                string[] p = l.Split('|');
                return "{\"lines\":[{\"text\":\"" + p[0] + "\",\"user\":\"0\"" + (p.Length > 1 ? ",\"trigger\":\"" + p[1] + "\"" : "") + "}]}";
            })) + "]}";
        }

        private T Find<T>(string name)
        {
            // Resolves the object by name and then its component; the names include the numbered
            // children made by "add name Type count".
            return World.Find(name).GetComponent<T>();
        }

        private bool Active(string name)
        {
            // activeSelf is the object's own flag, so an object counts as active even when a
            // parent is hidden.
            return World.Find(name).activeSelf;
        }

        private void Hide(params string[] names)
        {
            // The setups use this so the objects the tests wait for start out inactive, and a
            // later Active check shows that the game turned them on.
            foreach (string name in names)
                World.Find(name).SetActive(false);
        }

        // ep1sc7_1: the lock's three buttons, and the scene's lines 0 (raises the lock), 1 to 3.
        private void SetUpCodeLock()
        {
            // The count 3 creates buttonsParent0 to buttonsParent2, each with a Button so it can
            // be tapped. Tree 0 fires codeLock, which raises the lock, and tree 2 fires opened.
            Do("call MYGameManager.startNewGameForEpisodeWithName ep1", "call MYGameManager.loadLevelName ep1sc7_1",
                "add buttonsParent codeButtons 3", "add buttonsParent Animator",
                "add buttonsParent0 Button", "add buttonsParent1 Button", "add buttonsParent2 Button",
                "set dial " + Trees("A lock.|codeLock", "Locked.", "Opened.|opened", "Broken."));
        }

        private bool[] LockButtons()
        {
            // The states come back in button order, so { true, false, false } means only button 0
            // is on.
            return Enumerable.Range(0, 3).Select(i => Find<codeButtons>("buttonsParent" + i).state).ToArray();
        }

        [Fact]
        public void CodeLockOpensTheDoorWhenEveryButtonIsOn()
        {
            SetUpCodeLock();
            // Clicking the door before the code is solved plays tree 1.
            Do("call ep1sc7_1_Controller.doorClicked_2", "tap next");
            Assert.Contains("Hero: Locked.", Seen);
            int opened = 0;
            // The listener is attached after the first dialogue, so only triggers fired by the
            // steps below are counted.
            World.Text.trigeredEvent.AddListener(key => opened += key == "opened" ? 1 : 0);
            // Closed unsolved and opened again, it still answers once.
            Do("call ep1sc7_1_Controller.pickBook", "tap next", "call ep1sc7_2_code.closeTaped",
                "call ep1sc7_1_Controller.pickBook", "tap next",
                "tap buttonsParent0", "tap buttonsParent1", "tap buttonsParent2");
            Assert.Contains("Hero: Opened.", Seen);
            Assert.Equal(1, opened);
            // Solving sets lockUnlocked, hides the lock and swaps the closed door and red sign for
            // the open door and green sign.
            Assert.True(Manager.chekStateForKey("lockUnlocked"));
            Assert.False(Active("codeLock"));
            Assert.True(Active("openedDoor") && Active("greensign"));
            Assert.False(Active("closedDoor") || Active("redsign"));
            // A second click on the open door now loads the next scene, which appears in Seen as a
            // "Scene:" line.
            Do("tap next", "call ep1sc7_1_Controller.doorClicked_2");
            Assert.Contains("Scene: ep1sc7_2 (ep1sc7_2_Controller)", Seen);
        }

        [Fact]
        public void CodeButtonsFlipTheirLinkedButtonsOnlyWhileTheLockIsOpen()
        {
            SetUpCodeLock();
            // Links button 0 to button 1, so a tap on button 0 also flips button 1.
            Find<codeButtons>("buttonsParent0").buttons.Add(Find<codeButtons>("buttonsParent1"));
            // The lock is not open yet, so this tap changes nothing and all three buttons stay
            // off.
            Do("wait 0.1", "tap buttonsParent0");
            Assert.Equal(new[] { false, false, false }, LockButtons());
            // With the lock open, the tap on button 0 flips button 0 and its linked button 1,
            // which gives { true, true, false }.
            Do("call ep1sc7_1_Controller.pickBook", "tap next", "tap buttonsParent0");
            // flagToExecute is set while the lock is up; the end of the test checks that solving
            // clears it.
            Assert.True(Manager.flagToExecute);
            Assert.Equal(new[] { true, true, false }, LockButtons());
            Do("tap buttonsParent1", "call ep1sc7_2_code.refreshTaped");
            // Button 1 has no links, so its tap turns off only itself; after the refresh the
            // pattern reads { true, false, false }.
            Assert.Equal(new[] { true, false, false }, LockButtons());
            Do("tap buttonsParent2");
            // Tapping button 2 gives { true, false, true }, which is still not the code.
            Assert.DoesNotContain("Opened.", Seen);
            Do("tap buttonsParent1");
            // The tap on button 1 completes { true, true, true } and plays tree 2.
            Assert.Contains("Hero: Opened.", Seen);
            Assert.False(Manager.flagToExecute);
        }

        [Fact]
        public void CodeLockBreaksOpenOnThe121stCountedAction()
        {
            SetUpCodeLock();
            Do("call ep1sc7_1_Controller.pickBook", "tap next", "call ep1sc7_2_code.refreshTaped");
            // Button 2 stays off, so the code is never complete.
            for (int i = 0; i < 119; i++)
                Do("tap buttonsParent1");
            // After 119 taps the lock is still up and the unlock key is still false.
            Assert.True(Active("codeLock"));
            Assert.False(Manager.chekStateForKey("lockUnlocked"));
            // This 120th tap on button 1 breaks the lock.
            Do("tap buttonsParent1");
            // Breaking plays tree 3 instead of tree 2, but it still sets lockUnlocked, hides the
            // lock and opens the door.
            Assert.Contains("Hero: Broken.", Seen);
            Assert.DoesNotContain("Opened.", Seen);
            Assert.False(Active("codeLock"));
            Assert.True(Manager.chekStateForKey("lockUnlocked"));
            Assert.True(Active("openedDoor"));
        }

        // ep3sc1 on the first visit: the rune game on the controller's object, the ritual's lines.
        private elemetsPuzle SetUpRunes()
        {
            // dialList gets eight entries keyed k0 to k7. The rune game is added to the ep3sc1
            // object itself, and four audio sources are added as sourcesButtons children.
            Do("call MYGameManager.startNewGameForEpisodeWithName ep3",
                "set ep3sc1_Controller.dialList [" + string.Join(",", Enumerable.Range(0, 8).Select(i => "{\"key\":\"k" + i + "\"}")) + "]",
                "add ep3sc1 elemetsPuzle", "add sourcesButtons AudioSource 4", "add Cowle GameObject 3", "add Dow GameObject 2",
                "set errorDial " + Trees("Wrong runes."),
                "set callMagic " + Trees("The ritual.", "Sit down.", "Call the runes.", "The runes answer."));
            // Starts the mini-game hidden, so the tests can check that the ritual shows it.
            Hide("miniGame");
            // The wait and tap pass the scene's opening dialogue before any test step runs.
            Do("wait 2", "tap next");
            return Find<elemetsPuzle>("ep3sc1");
        }

        private void Runes(params int[] runes)
        {
            // Each value is a rune index from 0 to 3, given to butTap in order.
            foreach (int rune in runes)
                Do("call elemetsPuzle.butTap " + rune);
        }

        private int TaskShown(string runes)
        {
            // The digit picks the rune: 0 Fire, 1 Earth, 2 Air, 3 Water.
            string[] names = { "<#ff8080>Fire</color>", "<#80ff80>Earth</color>", "<#ffff80>Air</color>", "<#8080ff>Water</color>" };
            string task = string.Join(" ", runes.Select(c => names[c - '0']));
            // Counts the shown lines that end with ": " and the task, so TaskShown("012") counts
            // how many times Fire Earth Air was shown as a task. TrimEnd keeps Windows line ends
            // from hiding a match.
            return Seen.Split('\n').Count(l => l.TrimEnd('\r').EndsWith(": " + task));
        }

        [Fact]
        public void RunePuzzleSolvedInFourRoundsCompletesTheRitual()
        {
            elemetsPuzle puzzle = SetUpRunes();
            // Joins the puzzle's completion event to the controller, so solving reaches
            // finishGame.
            Do("join ep3sc1.GameComplete ep3sc1_Controller.finishGame");
            Manager.setStateForKey("tumbMag", true);
            // Uses the magic item with tumbMag set; the two taps pass the ritual lines that come
            // before the mini-game.
            Do("call MYGameManager.mixobjectWithKey magicUse", "tap next", "tap next");
            Assert.True(Active("miniGame"));
            Assert.Equal(1, TaskShown("012"));
            Do("tap next");
            Runes(0, 1, 2);
            // Each solved round adds a quarter to the clock, so one round gives 0.25.
            Assert.Equal(0.25f, puzzle.clock.fillAmount, 3);
            Do("tap next");
            // The rounds ask for 3, 6, 9 and then 12 runes, in the sequences the tests expect.
            Runes(0, 1, 0, 3, 0, 2);
            Do("tap next");
            Runes(0, 1, 0, 3, 0, 2, 1, 2, 3);
            Assert.Equal(1, TaskShown("021230201103"));
            Do("tap next");
            Runes(0, 2, 1, 2, 3, 0, 2, 0, 1, 1, 0, 3);
            // Four solved rounds fill the clock to 1, which hides the mini-game and plays tree 3
            // of callMagic.
            Assert.Equal(1f, puzzle.clock.fillAmount, 3);
            Assert.False(Active("miniGame"));
            Assert.Contains("The runes answer.", Seen);
            Do("tap next");
            Assert.Contains("The ritual.", Seen);
            // Finishing sets find_2 and clears tumbMag.
            Assert.True(Manager.chekStateForKey("find_2"));
            Assert.False(Manager.chekStateForKey("tumbMag"));
        }

        [Fact]
        public void WrongRuneIsToldAfterTheWholeSequenceAndRestartsTheFirstRound()
        {
            elemetsPuzle puzzle = SetUpRunes();
            // startGame opens the puzzle directly, without the item and the ritual.
            Do("call elemetsPuzle.startGame", "tap next");
            Runes(0, 1, 2);
            Do("tap next");
            // The first rune is already wrong, but no error is shown while the round still waits
            // for runes.
            Runes(3, 1, 0, 3, 0);
            Assert.DoesNotContain("Wrong runes.", Seen);
            Runes(2);
            // The sixth rune completes the round's length, and only then is the error told; the
            // clock drops from 0.25 back to 0.
            Assert.Contains("Wrong runes.", Seen);
            Assert.Equal(0f, puzzle.clock.fillAmount, 3);
            Do("tap next");
            // After the error, round 1's task is shown a second time.
            Assert.Equal(2, TaskShown("012"));
            Do("tap next");
            Runes(0, 1, 2);
            // Round 2 asks for the same 010302 sequence again, so the failed round did not change
            // the tasks.
            Assert.Equal(2, TaskShown("010302"));
        }

        // ep3sc3: the capsule lock on the mini-game object, its results joined to the controller.
        private void SetUpCapsules()
        {
            // Adds five capsules, objects0 to objects4, and four audio sources. Tree 1 of
            // doorLocked is the failure line and tree 2 the success line; both puzzle events go to
            // the controller.
            Do("call MYGameManager.startNewGameForEpisodeWithName ep3", "call MYGameManager.loadLevelName ep3sc3",
                "add miniGameObject e3locker", "add objects e3LockCapsule 5", "add audios AudioSource 4",
                "set doorLocked " + Trees("Locked door.", "Need a receipt.", "It opened.", "Already open."),
                "join miniGameObject.CompleteEvent ep3sc3_Controller.completeEvent",
                "join miniGameObject.CounterEvent ep3sc3_Controller.counterEvent");
            Hide("miniGameObject");
        }

        private void Capsules(params int[] indexes)
        {
            // Each index names the capsule that tapObjIndex raises.
            foreach (int index in indexes)
                Do("call e3locker.tapObjIndex " + index);
        }

        private bool[] Raised()
        {
            // Reads uperState for the five capsules in index order.
            return Enumerable.Range(0, 5).Select(i => Find<e3LockCapsule>("objects" + i).uperState).ToArray();
        }

        [Fact]
        public void CapsuleLockOpensDoorTwoWhenRaisedInRankOrderWithThePotion()
        {
            SetUpCapsules();
            // With poitonUse set, all five raises may succeed.
            Manager.setStateForKey("poitonUse", true);
            Do("call MYGameManager.mixobjectWithKey lock");
            Assert.True(Active("miniGameObject"));
            // 3, 4, 2, 0, 1 is the rank order the test name refers to.
            Capsules(3, 4, 2, 0, 1);
            Assert.True(Manager.chekStateForKey("door2open"));
            // Success loads ep3sc4_2, and the success line appears after the one-second wait.
            Assert.Contains("Scene: ep3sc4_2", Seen);
            Do("wait 1");
            Assert.Contains("It opened.", Seen);
        }

        [Fact]
        public void CapsulesDropOnALowerRankAndTheThirdRaiseFailsWithoutThePotion()
        {
            SetUpCapsules();
            Do("call MYGameManager.mixobjectWithKey lock");
            Capsules(3, 0);
            // Capsules 3 and 0 are raised in rank order, so both stay up.
            Assert.Equal(new[] { true, false, false, true, false }, Raised());
            Capsules(4);
            // Capsule 4 ranks before 0, so tapping it after 0 drops every capsule.
            Assert.Equal(new bool[5], Raised());
            Capsules(3, 4);
            // Two raises in order still leave the game running.
            Assert.True(Active("miniGameObject"));
            Capsules(2);
            // Without the potion the third correct raise fails: all capsules drop and the game
            // closes.
            Assert.Equal(new bool[5], Raised());
            Assert.False(Active("miniGameObject"));
            Assert.Contains("Need a receipt.", Seen);
            // The failure plays tree 1 and sets needReceipt, and the door stays shut.
            Assert.True(Manager.chekStateForKey("needReceipt"));
            Assert.False(Manager.chekStateForKey("door2open"));
        }

        // ep3sc4_3: the 15 tiles under the puzzle's parent, its result joined to the controller.
        private vamp_puzle SetUpTiles()
        {
            // The fifteen tiles are puzleParent0 to puzleParent14; GameComplete goes to the
            // controller's completeGame.
            Do("call MYGameManager.startNewGameForEpisodeWithName ep3", "call MYGameManager.loadLevelName ep3sc4_3",
                "add miniGameObject vamp_puzle", "add puzleParent GameObject 15",
                "set bigSundDial " + Trees("A chest.", "Wax.", "All pages.", "Pages missing."),
                "join miniGameObject.GameComplete ep3sc4_3_Controller.completeGame");
            // The component is fetched before the object is hidden so the test can keep a
            // reference to it.
            vamp_puzle tiles = Find<vamp_puzle>("miniGameObject");
            Hide("miniGameObject");
            return tiles;
        }

        private Vector3 Tile(int n)
        {
            // localPosition is read because the expected coordinates, such as (200, 0, -0.1), are
            // relative to the parent.
            return World.Find("puzleParent" + n).transform.localPosition;
        }

        [Fact]
        public void SlidingTilesSolvedWithTheGapInTheTopRightCorner()
        {
            SetUpTiles();
            Do("call ep3sc4_3_Controller.interactBigSund", "tap next");
            Assert.True(Active("miniGameObject"));
            // Tile 2 is one move from the solved layout, so this single press finishes the game.
            Do("call vamp_puzle.presButton 2");
            Assert.Equal(new Vector3(200f, 0f, -0.1f), Tile(2));
            Assert.False(Active("miniGameObject"));
            // Completion hides the game, sets vamp_wax and plays tree 1; the next tap goes on to
            // tree 3.
            Assert.True(Manager.chekStateForKey("vamp_wax"));
            Assert.Contains("Wax.", Seen);
            Do("tap next");
            Assert.Contains("Pages missing.", Seen);
        }

        [Fact]
        public void TilesMoveOnlyIntoTheGapAndTheSolvedBoardTakesNoMoreMoves()
        {
            vamp_puzle tiles = SetUpTiles();
            int completed = 0;
            // Counts completions, so the test can check that a solved board does not complete
            // again.
            tiles.GameComplete.AddListener(() => completed++);
            // The object is activated by hand, without the controller's dialogue.
            World.Find("miniGameObject").SetActive(true);
            Do("wait 0.1");
            Vector3 five = Tile(5);
            Do("call vamp_puzle.presButton 5", "call vamp_puzle.presButton 15", "call vamp_puzle.presButton 6");
            // The presses on 5 and 15 leave tile 5 where it was, and tile 6 slides into the gap at
            // x 200.
            Assert.Equal(five, Tile(5));
            Assert.Equal(new Vector3(200f, 0f, -0.1f), Tile(6));
            Do("call vamp_puzle.presButton 2");
            // Tile 2 is then at x 300, y 0.
            Assert.Equal(new Vector3(300f, 0f, -1.1f), Tile(2));
            Do("call vamp_puzle.presButton 6", "call vamp_puzle.presButton 2");
            // Pressing 6 and then 2 solves the board, and GameComplete fires once.
            Assert.Equal(1, completed);
            Vector3 seven = Tile(7);
            Do("call vamp_puzle.presButton 7");
            // Once the board is solved, further presses move nothing and completion stays at 1.
            Assert.Equal(seven, Tile(7));
            Assert.Equal(1, completed);
        }

        // epXsc5: the 6x6 board, its results joined to the controller; the computer has opened.
        private xMasGame SetUpBoard()
        {
            // The 36 cells are minGame0 to minGame35 in rows of six. The trees are play, lose, win
            // and draw, and the three results go to the controller. The 1.2 second wait lets the
            // computer make its opening move.
            Do("call MYGameManager.startNewGameForEpisodeWithName epX", "call MYGameManager.loadLevelName epXsc5",
                "add minGame xMasGameCell 36",
                "set miniGameDial " + Trees("Play.", "You lose.", "You win.", "Draw."),
                "set afterKnock " + Trees("Knock knock."),
                "join minGame.WinEvent epXsc5_controller.onWiine", "join minGame.LoseEvent epXsc5_controller.onLoose",
                "join minGame.NichyaEvent epXsc5_controller.onNicya", "wait 1.2");
            xMasGame board = Find<xMasGame>("minGame");
            return board;
        }

        private xMasGameCell Cell(int n)
        {
            return Find<xMasGameCell>("minGame" + n);
        }

        private int[] Pieces(int player)
        {
            // State 1 is the computer's piece and state 2 the player's.
            return Enumerable.Range(0, 36).Where(n => Cell(n).state == player).ToArray();
        }

        [Fact]
        public void FourInARowComputerBeatsCornerMovesAndTheGameStartsAgain()
        {
            SetUpBoard();
            Assert.Subset(Centre.ToHashSet(), Pieces(1).ToHashSet());
            Assert.Single(Pieces(1));
            Do("tap minGame0");
            // The player's tap is answered by a second computer piece, which is also in the
            // centre.
            Assert.Equal(2, Pieces(1).Length);
            Assert.Subset(Centre.ToHashSet(), Pieces(1).ToHashSet());
            // Whatever the computer's random picks, its pair grows to an open three and then four.
            Do("tap minGame35", "tap minGame5", "tap minGame30");
            // The computer makes four in a row on its move after the tap on 5, so the game is over
            // before the tap on 30.
            Assert.Contains("You lose.", Seen);
            // The tap on 30 came after the game had ended, so no piece was placed there.
            Assert.Equal(new[] { 0, 5, 35 }, Pieces(2));
            // The winning line is marked by the backGr object of its four cells.
            int[] line = Enumerable.Range(0, 36).Where(n => Cell(n).backGr.activeSelf).ToArray();
            Assert.Equal(4, line.Length);
            Assert.All(line, n => Assert.Equal(1, Cell(n).state));
            // Closing the lose line starts a new game: the board is cleared and the computer opens
            // in the centre again.
            Do("tap next");
            Assert.Empty(Pieces(2));
            Assert.Single(Pieces(1));
            Assert.Contains(Pieces(1)[0], Centre);

            // A new game while the computer is thinking: its pending move is dropped.
            xMasGame board = Find<xMasGame>("minGame");
            // The tap is made directly, so no time passes before the new game starts.
            board.tapedCell(Cell(0));
            board.startNewGame();
            Do("wait 1.2");
            // After the wait there is only the new opening piece: the old reply was dropped and
            // the player's piece was cleared.
            Assert.Single(Pieces(1));
            Assert.Empty(Pieces(2));
        }

        [Fact]
        public void FourInARowComputerBlocksAThreeAndIgnoresTapsOutOfTurn()
        {
            xMasGame board = SetUpBoard();
            board.tapedCell(Cell(0));
            // The second tap comes while the computer is still thinking, so cell 1 stays empty.
            board.tapedCell(Cell(1));
            Assert.Equal(0, Cell(1).state);
            Do("wait 1.2");
            Cell(30).SetMaster(2);
            Cell(31).SetMaster(2);
            // Cell 0 is already the player's, so that tap adds nothing; the tap on 32 makes a
            // bottom-row three from 30 to 32.
            Do("tap minGame0", "tap minGame32");
            Assert.Equal(new[] { 0, 30, 31, 32 }, Pieces(2));
            // The computer blocks at 33, which gives it 3 pieces: the opening, the reply to the
            // first tap and the block.
            Assert.Equal(1, Cell(33).state);
            Assert.Equal(3, Pieces(1).Length);
        }

        [Fact]
        public void FourInARowPlayerFourWinsBeforeTheComputerMoves()
        {
            SetUpBoard();
            Cell(30).SetMaster(2);
            Cell(31).SetMaster(2);
            Cell(32).SetMaster(2);
            // Tapping 33 completes 30 to 33, so the game is won before the computer answers. The
            // later tap on 35 is ignored.
            Do("tap minGame33", "wait 1.2", "tap minGame35");
            Assert.Contains("You win.", Seen);
            Assert.DoesNotContain("You lose.", Seen);
            Assert.Single(Pieces(1));
            Assert.Equal(0, Cell(35).state);
            Assert.Equal(new[] { 30, 31, 32, 33 }, Enumerable.Range(0, 36).Where(n => Cell(n).backGr.activeSelf));
            // Closing the win line hides the game and plays the afterKnock dialogue.
            Do("tap next");
            Assert.False(Active("miniGameGO"));
            Assert.Contains("Knock knock.", Seen);
        }

        // ep2sc9 after the parrot's first talk: the pad and the open safe hidden, as the scene has them.
        private void SetUpSafe()
        {
            // Trees 0 to 3 of trueNumbers and falseNumbers answer digits 1 to 4. Only the fourth
            // answer carries the lastNumber trigger.
            Do("call MYGameManager.startNewGameForEpisodeWithName ep2", "call MYGameManager.loadLevelName ep2sc9",
                "set chekSafe " + Trees("A safe."), "set chekSafeWithFlint " + Trees("Flint knows the code."),
                "set minigame " + Trees("Type the code."), "set safeOpened " + Trees("Safe open."),
                "set trueNumbers " + Trees("Right 1.", "Right 2.", "Right 3.", "Right 4.|lastNumber"),
                "set falseNumbers " + Trees("Wrong 1.", "Wrong 2.", "Wrong 3.", "Wrong 4.|lastNumber"));
            Hide("nummersPad", "openedSafeBig", "blockInterface", "openedSafe");
            // The wait and two taps pass the parrot's talk when the scene starts.
            Do("wait 2", "tap next", "tap next");
        }

        private void Digits(params int[] digits)
        {
            foreach (int digit in digits)
                Do("call ep2sc9_controller.butonTaped " + digit);
        }

        [Fact]
        public void SafeOpensWithTheCode1489()
        {
            SetUpSafe();
            Do("call ep2sc9_controller.ActivateSafe", "tap next");
            // Without flintGetOnBoard the safe only plays its first line and the pad stays hidden.
            Assert.Contains("A safe.", Seen);
            Assert.False(Active("nummersPad"));
            Manager.setStateForKey("flintGetOnBoard", true);
            Do("call ep2sc9_controller.ActivateSafe", "tap next", "tap next");
            Assert.True(Active("nummersPad") && Active("blockInterface"));
            Digits(1, 4, 10);
            // 10 closes the pad and the interface blocker together.
            Assert.False(Active("nummersPad") || Active("blockInterface"));
            Do("call ep2sc9_controller.ActivateSafe", "tap next", "tap next");
            // The digits entered before the close are kept, so 8 and 9 complete 1489.
            Digits(8, 9);
            Assert.Equal("1489", Find<Text>("numText").text);
            Assert.Contains("Safe open.", Seen);
            Assert.True(Manager.chekStateForKey("safeOpened"));
            Assert.True(Active("openedSafe"));
            Do("tap next");
            Assert.False(Active("nummersPad"));
            Assert.True(Active("openedSafeBig"));
        }

        [Fact]
        public void SafeWrongCodeTellsEachDigitAndClearsTheEntryAfterTheLastAnswer()
        {
            SetUpSafe();
            Manager.setStateForKey("flintGetOnBoard", true);
            Do("call ep2sc9_controller.ActivateSafe", "tap next", "tap next");
            Digits(1, 5, 8, 9);
            Assert.False(Manager.chekStateForKey("safeOpened"));
            // The first three taps pass the answers for digits 1 to 3, and the entry still reads
            // 1589.
            Do("tap next", "tap next", "tap next");
            Assert.Equal("1589", Find<Text>("numText").text);
            Do("tap next");
            // The fourth answer, which carries lastNumber, clears the entry.
            Assert.Equal("", Find<Text>("numText").text);
            string seen = Seen;
            int[] order = { seen.IndexOf("Right 1."), seen.IndexOf("Wrong 2."), seen.IndexOf("Right 3."), seen.IndexOf("Right 4.") };
            // Each digit gets its own line, in order; only digit 2 is wrong here.
            Assert.True(order[0] >= 0 && order[0] < order[1] && order[1] < order[2] && order[2] < order[3]);
            Assert.DoesNotContain("Wrong 1.", seen);
            Digits(1, 4, 8, 9);
            Assert.True(Manager.chekStateForKey("safeOpened"));
        }
        // ep2: an object of the scene that takes an item and raises the given key (a fuse slot).
        private void Slot(string name, string key)
        {
            // The JSON sets the key the slot raises when an item is used on it, and an
            // InteractMask of 1.
            Do("add " + name + " InteractMixItem", "set " + name + " {\"mixerKey\":\"" + key + "\",\"InteractMask\":1}");
        }

        [Fact]
        public void PumpStartsOnceTheGeneratorAndThePumpHaveTheirSecondFuse()
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName ep2", "call MYGameManager.loadLevelName ep2sc5",
                "set fuseLoot " + Trees("A fuse in the box."), "wait 2", "tap next",
                "call ep2sc5_controller.ActivateFuseBox", "tap next", "tap next");
            // The fuse box puts the fuse in the inventory, which Seen reports as an "Inventory:"
            // line.
            Assert.Contains("Inventory: fuse", Seen);
            Do("call MYGameManager.loadLevelName ep2sc3_1");
            Slot("slot2", "fuseMix2");
            // Using the fuse on the generator's second slot sets genRepair.
            Do("set generatorMixFuse " + Trees("Generator runs."), "wait 2", "tap next", "use fuse slot2", "tap next", "tap next");
            Assert.True(Manager.chekStateForKey("genRepair"));
            Do("call MYGameManager.loadLevelName ep2sc3", "wait 2", "tap next", "call ep2sc3_Controller.ActivateShit", "tap next", "tap next");
            Do("call MYGameManager.loadLevelName ep2sc4");
            Slot("pumpSlot2", "fuseMix2");
            // Using the fuse on the pump's second slot sets pompaRepair.
            Do("set dialPompRepair " + Trees("Pump repaired."), "wait 2", "tap next", "use fuse pumpSlot2", "tap next");
            Assert.True(Manager.chekStateForKey("pompaRepair"));
            Do("call MYGameManager.loadLevelName ep2sc5_1", "set allFixed " + Trees("All fixed."), "wait 2", "tap next",
                "call ep2sc5_1_controller.startPomp");
            Assert.Contains("All fixed.", Seen);
            Assert.True(Manager.chekStateForKey("pompaActivated"));
        }
        [Fact]
        public void PumpConsoleWritesWhyThePumpWillNotStartIntoItsLabel()
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName ep2", "call MYGameManager.loadLevelName ep2sc5_1",
                "add statusList Text 4",
                "set GeneratorFalse " + Trees("Generator: no power."), "set GeneratorTrue " + Trees("Generator: on."),
                "set EngineTrue " + Trees("Engine: ok."), "set tryEnablePomp " + Trees("Pump: cannot start."),
                "set PompEnabled_1 " + Trees("Pump: a fuse is missing."), "set tablo1 " + Trees("Fix the generator first."));
            Hide("screen");
            Do("wait 2", "tap next", "call ep2sc5_1_controller.ActivateConsole", "tap next");
            Assert.True(Active("screen"));
            // The four status texts shown when the console opens.
            Assert.Equal(new[] { "99%", "ERROR", "50%", "99%" }, Enumerable.Range(0, 4).Select(i => Find<Text>("statusList" + i).text));
            Do("call ep2sc5_1_controller.startPomp", "call ep2sc5_1_controller.startPomp", "tap myButton");
            string seen = Seen;
            // "[label_1]" marks text written into label_1; the three lines must appear in this
            // order.
            int generator = seen.IndexOf("[label_1] Generator: no power.");
            Assert.True(generator >= 0 && generator < seen.IndexOf("[label_1] Engine: ok.") && seen.IndexOf("[label_1] Engine: ok.") < seen.IndexOf("[label_1] Pump: cannot start."));
            // The label keeps the last line written, the pump's refusal.
            Assert.Equal("Pump: cannot start.", Find<Text>("label_1").text);
            Do("tap myButton");
            Assert.False(Active("screen"));
            // The second button tap hides the screen and plays the hint.
            Assert.Contains("Fix the generator first.", Seen);
            Manager.setStateForKey("genF2_set", true);
            Manager.setStateForKey("genRepair", true);
            Do("tap next", "tap next", "call ep2sc5_1_controller.ActivateConsole", "call ep2sc5_1_controller.startPomp",
                "tap myButton", "tap myButton");
            Assert.Contains("[label_1] Generator: on.", Seen);
            // With the generator fixed, the pump still refuses for a missing fuse, and neither
            // pump key is set.
            Assert.Contains("[label_1] Pump: a fuse is missing.", Seen);
            Assert.False(Manager.chekStateForKey("pompaAct") || Manager.chekStateForKey("pompaActivated"));
        }

        [Fact]
        public void GeneratorTakesAFuseOnlyInAnEmptySlotAndAPulledFuseComesBackWhileSteamIsNeeded()
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName ep2", "call MYGameManager.loadLevelName ep2sc3_1");
            Slot("slot1", "fuseMix1");
            Slot("slot2", "fuseMix2");
            Hide("bigShitl");
            Do("set getFuse " + Trees("Got a fuse."), "set generatorBreake " + Trees("The generator stops."),
                "set returnErrorFuse " + Trees("Alarm! The fuse goes back."), "wait 2", "tap next",
                "call InventarManager.pickInventoryItemSilence fuse true", "use fuse slot1");
            // Slot 1 refuses the fuse with the generic mismatch line, and the fuse stays in the
            // inventory.
            Assert.Contains("I don't think those go together.", Seen);
            Assert.Contains("fuse", Manager.inventory.itemNames);
            // The failed use shows bigShitl, and the later success hides it again.
            Assert.True(Active("bigShitl"));
            Do("tap next", "use fuse slot2", "tap next", "tap next");
            Assert.True(Manager.chekStateForKey("genRepair"));
            Assert.False(Active("bigShitl"));
            Do("call ep2sc3_1_Controller.touchFuseInteract 0");
            Assert.Contains("Got a fuse.", Seen);
            Assert.True(Manager.chekStateForKey("genF1_get"));
            // Pulling fuse 0 gives it back, sets genF1_get and clears genRepair.
            Assert.False(Manager.chekStateForKey("genRepair"));
            Assert.Contains("fuse", Manager.inventory.itemNames);
            Do("tap next", "tap next", "tap next");
            Assert.Contains("The generator stops.", Seen);
            Manager.setStateForKey("needSteam", true);
            Do("call ep2sc3_1_Controller.touchFuseInteract 1", "tap next");
            // With needSteam set, pulling fuse 1 sounds the alarm and puts the fuse back.
            Assert.True(Active("alarm"));
            Do("tap next");
            Assert.Contains("Alarm! The fuse goes back.", Seen);
            Assert.False(Active("alarm"));
            Assert.True(Active("fuse_2") && Active("bigfuse_2"));
            // The fuse is back in its slot, genF2_set is set, and only one item remains in the
            // inventory.
            Assert.True(Manager.chekStateForKey("genF2_set"));
            Assert.Single(Manager.inventory.itemNames);
        }
    }
}
