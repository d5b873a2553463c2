/*
 * Checks that I2.CoroutineManager.Start drives coroutines of objects that are not components. All
 * of them run on a single runner object that is hidden from the scene and not saved.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CoroutineManagerTests
{
    /// <summary>Not a component: it cannot start a coroutine itself.</summary>
    class Countdown
    {
        public List<int> ticks = new List<int>();
        public IEnumerator Run(int from)
        {
            for (int i = from; i > 0; i--)
            {
                ticks.Add(i);
                yield return null;
            }
        }
    }

    [Fact]
    public void CoroutineManagerRunsCoroutinesOfPlainClassesOnOneHiddenObject()
    {
        Engine.Reset();
        var a = new Countdown();
        var b = new Countdown();
        I2.CoroutineManager.Start(a.Run(3));
        I2.CoroutineManager.Start(b.Run(2));
        // Start runs the enumerator up to its first yield at once, so 3 is logged before any
        // frame; b logs its 2 the same way.
        Assert.Equal(new[] { 3 }, a.ticks);

        // Three frames resume each coroutine until its loop ends: a logs 2 and 1, and b logs 1.
        Engine.Step(3);

        Assert.Equal(new[] { 3, 2, 1 }, a.ticks);
        Assert.Equal(new[] { 2, 1 }, b.ticks);
        var runners = Object.FindObjectsOfType<I2.CoroutineManager>();
        Assert.Single(runners);
        Assert.Equal(HideFlags.HideAndDontSave, runners[0].gameObject.hideFlags);
    }
}
