using System;
using UnityEngine;

// The start: loads the game's scene with the control scheme named (KEYBOARD if none) and runs one
// command a line from standard input; Exit -> Yes ends it.
GameScene scene = new GameScene(args.Length > 0 ? Enum.Parse<TV_Controller>(args[0]) : TV_Controller.KEYBOARD);
Application.quitting += () => Environment.Exit(0);
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.Write(scene.Command(line));
}
