/*
 * Checks how DisplayItems fills a row of portrait sprites from two id lists, one for standing
 * fighters and one for knocked-out ones. The first portrait uses the large sprite and later ones
 * the small. Knocked-out ones follow with the KO sprite, and unused slots are hidden.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DisplayItemsTests
{
    /// <summary>The HUD "opponents" row: four portrait slots, each 60 units wide, all at the row's start.</summary>
    static (DisplayItems, tk2dSprite[]) Row(bool isAllies)
    {
        var row = new GameObject("opponents");
        var sprites = Enumerable.Range(0, 4).Select(i =>
        {
            var slot = new GameObject("slot" + i);
            slot.transform.SetParent(row.transform, false);
            var sprite = slot.AddComponent<tk2dSprite>();
            // The row's spacing is measured from each slot's 60-unit width.
            slot.GetComponent<Renderer>().localBounds = new Bounds(Vector3.zero, new Vector3(60, 60, 0));
            return sprite;
        }).ToArray();
        var items = row.AddComponent<DisplayItems>();
        items.sprites = sprites;
        items.isAllies = isAllies;
        return (items, sprites);
    }

    [Fact]
    public void DisplayItemsShowsTheFirstPortraitBigTheRestSmallThenKnockedOutOnesAndHidesTheRest()
    {
        Engine.Reset();
        var (items, sprites) = Row(false);

        // Two standing ids and one knocked-out id fill three of the four slots.
        items.UpdateMe(new List<int> { 1, 3 }, new List<int> { 4 });

        Assert.Equal(new[] { "ui_hud_lifebar_bernerds", "ui_hud_lifebar_wizard_small", "ui_hud_lifebar_robot_small_KO" },
            sprites.Take(3).Select(s => s.GetCurrentSpriteDef().name));
        // Each slot starts 60 past the one before it: 0, 60, 120.
        Assert.Equal(new[] { 0f, 60f, 120f }, sprites.Take(3).Select(s => s.transform.position.x));
        Assert.Equal(new[] { true, true, true, false }, sprites.Select(s => s.GetComponent<Renderer>().enabled));
    }

    [Fact]
    public void AlliesRunLeftward()
    {
        Engine.Reset();
        var (items, sprites) = Row(true);

        // A null knocked-out list is accepted and adds no portraits.
        items.UpdateMe(new List<int> { 0, 2 }, null);

        Assert.Equal(new[] { "ui_hud_lifebar_burrito", "ui_hud_lifebar_pollo_small" }, sprites.Take(2).Select(s => s.GetCurrentSpriteDef().name));
        // For allies, the second slot goes 60 to the left of the first instead of the right.
        Assert.Equal(-60f, sprites[1].transform.position.x);
        Assert.False(sprites[2].GetComponent<Renderer>().enabled);
    }
}
