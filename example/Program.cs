// Runs the game from typed commands; see Commands.
Commands.Run(System.Console.In);
