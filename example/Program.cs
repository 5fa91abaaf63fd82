using System;

/// <summary>
/// The start: builds the scene and runs the game with the text front end, one command a line from
/// standard input until the input ends.
/// </summary>
public static class Program {

	public static void Main () {
		Scene.Build ();
		FrontEnd frontEnd = new FrontEnd (Console.Out);
		frontEnd.Do ("show");
		string line;
		while ((line = Console.ReadLine ()) != null) {
			frontEnd.Do (line);
		}
	}
}
