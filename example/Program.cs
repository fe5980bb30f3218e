// The console example: plays the game in a terminal, one typed command a line, and prints the screen after each.
using UnityEngine;

var scene = new Scene();
System.Console.WriteLine("Commands: click NAME, click ROW LETTER, escape, wait SECONDS.");
System.Console.Write(scene.Screen());
string line;
while (!Engine.Quitted && (line = System.Console.ReadLine()) != null)
    System.Console.Write(scene.Command(line) is string error ? error + "\n" : scene.Screen());
