// The start: builds the scene, then reads one command a line from standard input and prints the
// status line after each.
using System;

Scene scene = new Scene();
Console.WriteLine(scene.Status());
string line;
while ((line = Console.ReadLine()) != null)
{
    if (line.Trim() == "")
        continue;
    try
    {
        Console.WriteLine(scene.Run(line));
    }
    catch (Exception e) when (e is System.Collections.Generic.KeyNotFoundException || e is FormatException || e is IndexOutOfRangeException)
    {
        Console.WriteLine("unknown name or number: " + line);
    }
}
