/*
 * The start: registers the game's scenes with the engine stand-in, loads "Glav Meny" and runs one
 * command a line from standard input (see Host) until the input ends or the game quits.
 */
using UnityEngine;

Scenes.Register();
Engine.Load("Glav Meny");
string line;
while (!Engine.quit && (line = System.Console.ReadLine()) != null)
{
    Host.Do(line);
}
