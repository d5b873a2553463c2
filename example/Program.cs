using System;
using UnityEngine;

/// <summary>
/// The host's part of the start: the asset table (with the sizes of the art it stands for), the
/// start component, the player's taps and the frames (at most 3 minutes of play a run). It prints
/// what the player sees and ends after the number of runs given (default 2); a second argument is
/// the player's save folder ("" for a new player), a third the device's language.
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        int runs = args.Length > 0 ? int.Parse(args[0]) : 2;
        Engine.Reset(args.Length > 1 && args[1] != "" ? args[1] : null);
        // The device's language, which the game starts in.
        if (args.Length > 2) I2.Loc.LocalizationManager.CurrentLanguage = args[2];
        Host.LoadAssets();
        new GameObject("GameStart").AddComponent<GameStart>();
        var player = new Host.Player(Console.WriteLine) { buys = true };
        for (int frame = 0; frame < 60 * 60 * 3 * runs && player.shopsSeen < runs; frame++)
        {
            Engine.Step();
            player.Look();
        }
        foreach (var e in Engine.exceptions)
        {
            Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
        }
        return player.shopsSeen >= runs && Engine.exceptions.Count == 0 ? 0 : 1;
    }
}
