/*
 * Plays to the debrief's buttons while sampling the run's cash count on each frame it pops. It
 * then checks that the pop changes the count's width by more than 10 units while its left edge
 * moves less than 3.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LeftenMeTests
{
    [Fact]
    public void TheDebriefsCountOfTheRunsCashKeepsItsLeftEdgeWhileItPops()
    {
        Engine.Reset();
        RunKit.Launched();
        Renderer count = UI.Get("sc_debrief").Find("TotalCashThisRun/fieldTotalCashThisRun").GetComponent<Renderer>();
        var lefts = new List<float>();
        var widths = new List<float>();
        Assert.True(RunKit.StepUntil(() => {
            // Only frames where the count is shown and scaled past 1.001 are sampled, so resting
            // frames at scale 1 add nothing.
            if (count.gameObject.activeInHierarchy && count.transform.localScale.x > 1.001f) {
                lefts.Add(count.bounds.min.x);
                widths.Add(count.bounds.max.x - count.bounds.min.x);
            }
            if (UI.Get("allButtons", true).gameObject.activeInHierarchy) return true;
            RunKit.player.Look();
            return false;
        }, 20000));

        Assert.True(widths.Max() - widths.Min() > 10);
        // A change of a unit or so is let be.
        Assert.True(lefts.Max() - lefts.Min() < 3);
    }
}
