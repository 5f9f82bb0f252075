/*
 * Checks the inventory bar through the world's InventarManager: picks with and without the
 * new-item box, a full bar, the counter under a counted item, using up items and repacking, and
 * rebuilding the bar from a list of names, also across a restart. Tests mix commands with direct
 * calls on World.Inventory and compare the bar through Cells. After a direct call, World.Run is
 * called before printed messages are checked.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class InventoryTests : GameTest
    {
        private readonly List<string> keys = new List<string>();

        // The keys that reach the scene's eventInvoked.
        private void RecordKeys()
        {
            World.Text.trigeredEvent.AddListener(keys.Add);
        }

        // What each cell of the bar holds, in order, up to the last one filled; "-" for an empty cell.
        private string Cells()
        {
            // Trailing empty cells are trimmed so the string does not depend on the bar's size:
            // cells chalk, empty, book, empty, empty give "chalk - book - -", which becomes "chalk
            // - book".
            return string.Join(" ", World.Inventory.cells.Select(c => c.isEmpty() ? "-" : c.GetItem().name)).TrimEnd(' ', '-');
        }

        private void Pick(params string[] names)
        {
            foreach (string name in names)
                Do("call InventarManager.pickInventoryItemSilence " + name + " true");
        }

        [Fact]
        public void PickedItemShowsItsBoxGoesInTheBarAndSendsItsKey()
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName ep1", "call MYGameManager.loadLevelName ep1sc3");
            RecordKeys();
            Do("call ep1sc3_Controller.pickChalk");
            // A normal pick prints the bar, then the new-item box, and sends pick_chalk.
            Assert.Contains("Inventory: chalk\nNew item: Chalk", Seen.Replace("\r", ""));
            Assert.Contains("pick_chalk", keys);
        }

        [Fact]
        public void SilentPickShowsNoBoxAndSendsNoKeyAndTheItemTellsItsDescription()
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName ep1");
            RecordKeys();
            Pick("coat");
            Assert.Contains("Inventory: coat", Seen);
            Assert.DoesNotContain("New item", Seen);
            Assert.Empty(keys);
            Do("tap coat");
            // Tapping an item in the bar shows its description.
            Assert.Contains("Coat: A heavy coat, still damp.", Seen);
        }

        [Fact]
        public void FullBarRefusesAPickWithTheInventoryError()
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName ep1");
            string[] ep1 = { "coat", "cap_tee", "cookies", "chalk", "lockpick", "book" };
            // Cycles the six ep1 items to one name per cell; with eight cells this would end "…
            // book coat cap_tee".
            string[] names = Enumerable.Range(0, World.Inventory.cells.Count).Select(i => ep1[i % ep1.Length]).ToArray();
            Pick(names.SkipLast(1).ToArray());
            // An unknown name is not added and does not count towards a full bar.
            Assert.True(World.Inventory.pickInventoryItemSilence("nothing", true));
            Pick(names.Last());
            string full = string.Join(" ", names);
            Assert.Equal(full, Cells());

            // A pick into a full bar returns false and changes neither list; its message prints
            // only once the world runs.
            Assert.False(World.Inventory.pickInventoryItemSilence("coat", true));
            World.Run();
            Assert.Contains("I can't carry any more.", Seen);
            Assert.Equal(names.Length, World.Inventory.itemNames.Count);
            Assert.Equal(names.Length, World.Inventory.items.Count);
            Assert.Equal(full, Cells());
        }

        [Fact]
        public void CounterShowsCountOverMaxUnderTheCountedItem()
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName ep3",
                "set ep3sc1_Controller.dialList [{},{},{},{},{},{},{},{}]", "wait 0.1", "tap next");
            Assert.Equal(6, Manager.intStateForKey("e3invBook_max"));
            Do("call MYGameManager.loadLevelName ep3sc7");
            // The book reuses a used-up item that stayed where its cell was.
            World.Inventory.InventarPanel.transform.position = new Vector3(300f, -500f, 0f);
            Pick("e3card");
            // Using up the card leaves its item object at its cell for the book to reuse.
            Do("call InventarManager.removeItemForName e3card");
            Pick("e3invBook");
            Assert.Equal(new Vector3(300f, -500f, 0f), World.Inventory.counterText.transform.position);
            Assert.True(World.Inventory.counterText.gameObject.activeSelf);
            // The counter reads count over max: 0 of the e3invBook_max of 6.
            Assert.Equal("0/6", World.Inventory.counterText.text);

            // Each getListOfBook adds one to e3invBook_cnt, so two calls give "2/6".
            Do("call ep3sc7_Controller.getListOfBook", "call ep3sc7_Controller.getListOfBook");
            Assert.Equal(2, Manager.intStateForKey("e3invBook_cnt"));
            Assert.Equal("2/6", World.Inventory.counterText.text);

            // An item with no maximum leaves the counter under the book.
            Pick("e3card");
            Assert.Equal("e3invBook", World.Inventory.counterText.transform.parent.name);
            Assert.Equal("2/6", World.Inventory.counterText.text);
        }

        [Fact]
        public void UsedUpItemLeavesTheBarAndTheRestAreRepackedWithoutGaps()
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName ep1");
            Pick("chalk", "coat", "book", "cookies", "book");
            // Removing coat closes the gap: the later items move up and itemNames matches the
            // cells.
            Do("call InventarManager.removeItemForName coat");
            Assert.Equal("chalk book cookies book", Cells());
            Assert.Equal(new[] { "chalk", "book", "cookies", "book" }, World.Inventory.itemNames);

            // Only the first of two items of a name is used up.
            Do("call InventarManager.removeItemForName book");
            Assert.Equal("chalk cookies book", Cells());
            Assert.Equal(new[] { "chalk", "cookies", "book" }, World.Inventory.itemNames);

            // A used-up item is handed out again with the new item's data.
            Pick("lockpick");
            Assert.Equal("chalk cookies book lockpick", Cells());
            DragAndDropItem lockpick = World.Inventory.cells[3].GetItem();
            Assert.Equal(5, lockpick.InteractMask);
            // The reused item takes on the lockpick's data: mask 5 and key doorPickMix.
            Assert.Equal("doorPickMix", lockpick.mixerKey);
        }

        [Fact]
        public void BarIsRestoredFromAListOfNamesAndAfterARestart()
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName ep1");
            Pick("chalk");
            // The list replaces the whole bar, so the chalk picked before is gone.
            World.Inventory.updateInventarFromListNames(new List<string> { "coat", "lockpick" });
            Assert.Equal("coat lockpick", Cells());
            Assert.Equal(new[] { "coat", "lockpick" }, World.Inventory.itemNames);

            // One name more than the bar holds.
            List<string> names = Enumerable.Range(0, World.Inventory.cells.Count + 1).Select(i => i % 2 == 0 ? "coat" : "book").ToList();
            World.Inventory.updateInventarFromListNames(names);
            World.Run();
            Assert.Equal(string.Join(" ", names.SkipLast(1)), Cells());
            Assert.Contains("I can't carry any more.", Seen);
            Do("tap next");

            World.Inventory.updateInventarFromListNames(new List<string> { "book", "chalk" });
            // After a scene load, Start begins a new process on the same save folder, and the bar
            // comes back as book and chalk with the chalk's mask 4.
            Do("call MYGameManager.loadLevelName ep1sc3");
            Start();
            Assert.Contains("Inventory: book, chalk", Seen);
            Assert.Equal("book chalk", Cells());
            Assert.Equal(4, World.Inventory.cells[1].GetItem().InteractMask);
        }
    }
}
