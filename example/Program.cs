// The engine's part: builds a stage from the real scripts, runs the frames, feeds the input lines
// of standard input and prints the HUD after each.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

// Builds the stage named by the single argument and then drives it with lines from standard input.
// It prints a HUD line first and again after each line it accepts. It stops when input ends or a
// script asks for a level, and it returns 2 on a bad argument.
if (args.Length != 1 || args[0] != "zombies" && args[0] != "cementerio")
{
    Console.Error.WriteLine("usage: dotnet run --project example -- zombies|cementerio < input");
    return 2;
}
if (args[0] == "zombies") Stages.Zombies(); else Stages.Cementerio();
Console.WriteLine(Stages.Hud());
float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
string line;
while (Engine.Level == null && (line = Console.ReadLine()) != null)
{
    // Splits on spaces but keeps double-quoted text as one word, with its quotes removed, so an
    // object name that contains a space can be given to call.
    var w = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
    if (w.Length == 0 || w[0].StartsWith("#")) continue;
    switch (w[0])
    {
        case "wait" when w.Length == 2: Engine.Run(F(w[1])); break;
        case "press" when w.Length == 3: Engine.Press(F(w[1]), F(w[2])); break;
        case "release" when w.Length == 3: Engine.Release(F(w[1]), F(w[2])); break;
        case "key" when w.Length == 2: Engine.Key(w[1]); break;
        case "call" when w.Length == 3 || w.Length == 4:
            var target = GameObject.Find(w[1]);
            if (target == null) { Console.WriteLine("no active object named " + w[1]); continue; }
            if (w.Length == 4) target.SendMessage(w[2], int.Parse(w[3])); else target.SendMessage(w[2]);
            break;
        default: Console.WriteLine("unknown line: " + line); continue;
    }
    Console.WriteLine(Stages.Hud());
}
return 0;
