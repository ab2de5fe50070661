/*
 * Tests of scripts that need no scene: the database's skin lookup, the shuffle queue's draws, and
 * shuffling a list in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts share engine and navigation state, so tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScriptTests
{
    [Fact]
    public void DatabaseGivesTheSkinOfAKnownIdAndNullForAnUnknownOne() {
        var skin = new CubeSkinData { id = "classic" };
        var database = ScriptableObject.CreateInstance<Database>();
        database.skins = new[] { skin };
        // Lookups are expected to work only after LoadAllData has run on the assigned skins.
        database.LoadAllData();

        Assert.Same(skin, database.GetSkinData("classic"));
        Assert.Null(database.GetSkinData("wooden"));
    }

    [Fact]
    public void ShuffleQueueHandsOutEveryElementOnceBeforeAnyRepeats() {
        var queue = new ShuffleQueue<int>();
        queue.Add(1);
        // Adding 2 with a count of two makes Count four, so every round of four draws must give 1,
        // 2, 2 and 3 in some order. Three rounds check that the queue refills.
        queue.Add(2, 2);
        queue.Add(3);

        for (int round = 0; round < 3; ++round) {
            var drawn = new List<int>();
            for (int i = 0; i < queue.Count; ++i) {
                drawn.Add(queue.GetNext());
            }
            drawn.Sort();
            Assert.Equal(new[] { 1, 2, 2, 3 }, drawn);
        }
    }

    [Fact]
    public void ShuffleQueueRefusesACountBelowOne() {
        Assert.Throws<ArgumentException>(() => new ShuffleQueue<int>().Add(1, 0));
    }

    [Fact]
    public void ShuffleGivesTheSameListWithItsElementsReordered() {
        List<int> list = Enumerable.Range(0, 20).ToList();

        // Shuffle reorders the list in place and returns the same list. A shuffle that happened to
        // keep the order would fail the next check, while sorting must still give back all twenty
        // numbers.
        Assert.Same(list, list.Shuffle());
        Assert.NotEqual(Enumerable.Range(0, 20), list);
        Assert.Equal(Enumerable.Range(0, 20), list.OrderBy(i => i));
    }
}
