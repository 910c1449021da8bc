using System;
using DeathLoop.Host;

// Reads one command a line until the input ends or the game quits.
Game.Build();
string line;
while ((line = Console.ReadLine()) != null && Game.Run(line))
{
}
