using System;
using UnityEngine;

// The start: builds the Menu scene and takes the player's commands from standard input until it ends.
Commands.Start();
string line;
while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
    Commands.Run(line);
