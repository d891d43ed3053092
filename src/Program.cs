// The host's part: runs the stand-in player on a game's start and reads typed commands from standard input.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace CyreLor
{
    public static class Program
    {
        // Each game's start, by the name the player is called with.
        public static readonly Dictionary<string, Action> Games = new Dictionary<string, Action>
        {
            ["farm"] = FARM.StartFarm.Create,
            ["crowd"] = CROWD.StartCrowd.Create,
            ["splat"] = StartSplat.Create,
            ["hero"] = HERO.StartHero.Create,
            ["mergeship"] = StartMergeShip.Create,
            ["craft"] = CRAFT.StartCraft.Create,
            ["drshot"] = DRSHOT.StartDrShot.Create,
            ["panzers"] = PANZERS.StartPanzers.Create,
            ["roadrescue"] = ROADRESQUE.StartRoadResque.Create,
            ["sniperduel"] = SNIPERDUEL.StartSniperDuel.Create,
            ["traffic"] = TRAFFIC.StartTraffic.Create
        };

        public static int Main(string[] args)
        {
            if (args.Length == 0 || !Games.TryGetValue(args[0], out var start))
            {
                Console.WriteLine("games: " + string.Join(", ", Games.Keys));
                return args.Length == 0 ? 0 : 1;
            }
            var player = new Player();
            player.Start(start);
            player.Run(Console.In, Console.Out);
            return 0;
        }
    }
}
