// The start: builds the scenes, starts at scene 0 and runs one command a line from standard input.
Game.Start();
for (string line; (line = System.Console.ReadLine()) != null;)
{
    Game.Run(line);
}
