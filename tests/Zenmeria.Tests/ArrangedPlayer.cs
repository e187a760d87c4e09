using System.Reflection;
using com.zalrotor.zenmeria.engine;

namespace Zenmeria.Tests;

// The program as stubs/UnityPlayer starts it (`dotnet Zenmeria.Tests.dll` with the same arguments), with three commands more
// that set, for the round in play, what the game leaves to chance, as RoundRuleTests sets it on the engines:
//   balls N...   the next balls of the round are these numbers, in this order; it prints the balls drawn ("drawn: N...")
//   spots I...   each power-up spot of the round waits on the one card slot given for it (I = line * 5 + column)
//   prefer FLAG  the next power-up drawn is the one of that flag (as a level-up's power item makes it)
public static class ArrangedPlayer
{
    public static void Main(string[] args)
    {
        // Set before the player starts, so its loop reads every command through Arranging.
        Console.SetIn(new Arranging(Console.In));
        UnityPlayer.Player.Main(args);
    }

    // The player's loop reads its commands from here, between frames: these three are done here, the others passed on.
    sealed class Arranging(TextReader input) : TextReader
    {
        public override string ReadLine()
        {
            // Only the three arranged commands are echoed here as "> line"; a line passed on
            // returns before the echo. End of input gives null.
            for (string line; (line = input.ReadLine()) != null; Console.WriteLine("> " + line))
            {
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // A word that is not a number throws.
                List<int> numbers() => words.Skip(1).Select(int.Parse).ToList();
                switch (words.FirstOrDefault())
                {
                    case "balls": // the balls drawn are printed and stay; the others given come next
                        // The drawn balls keep their places and numbers already drawn are dropped.
                        // Bucket 7 3 9 12 5 with 2 drawn and "balls 9 3 5": 9 and 5 go right after
                        // 7 3, giving 7 3 9 5 12.
                        var bucket = GameEngine.MEE.round.balls.numbers;
                        var drawn = bucket.Take(GameEngine.MEE.round.draws).ToList();
                        Console.WriteLine("drawn: " + string.Join(" ", drawn));
                        var next = numbers().Except(drawn).ToList();
                        bucket.RemoveAll(next.Contains);
                        bucket.InsertRange(drawn.Count, next);
                        break;
                    case "spots":
                        var powers = PowerUpServices.MEE;
                        // A private field of the base type, reached by reflection: renaming it
                        // breaks this command.
                        var slotsBySpot = (List<List<int>>)powers.GetType().BaseType.GetField("slotsBySpot", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(powers);
                        var slots = numbers();
                        // Only the first spots given are set; more slots than spots throws.
                        for (int i = 0; i < slots.Count; i++) slotsBySpot[i] = new List<int> { slots[i] };
                        break;
                    case "prefer": PowerUpServices.MEE.producePreferredPower(numbers()[0]); break;
                    default: return line;
                }
            }
            return null;
        }
    }
}
