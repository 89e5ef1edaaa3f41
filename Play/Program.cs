using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Plays the game on standard input, a line at a time: a key (W, A, S, D, Space, F2, Escape) pressed for
/// one frame, "mouse DX DY WHEEL" for the mouse axes, or an empty line; each line runs one second of
/// frames, then the view is printed. Escape, or the end of input, ends the game.
/// </summary>
public static class Program {
	static int levelCounter = -1;

	public static void Main() {
		Scene scene = new Scene();
		Scene.Step(1);
		Print(scene);
		string line;
		while (!Host.Quitting && (line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				Scene.Step(1);
			} else if (words.Length == 4 && words[0].Equals("mouse", StringComparison.OrdinalIgnoreCase)) {
				Scene.Step(1, null, Number(words[1]), Number(words[2]), Number(words[3]));
			} else if (words.Length == 1 && Enum.TryParse(words[0], true, out KeyCode key) && Enum.IsDefined(key) && !char.IsDigit(words[0][0])) {
				Scene.Step(1, new[] { key });
			} else {
				Console.WriteLine("? a key (W, A, S, D, Space, F2, Escape), \"mouse DX DY WHEEL\" or an empty line");
				continue;
			}
			if (!Host.Quitting) Print(scene);
		}
		Console.WriteLine("Bye.");
	}

	static float Number(string word) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : 0;

	static void Print(Scene scene) {
		Console.WriteLine($"Level: size {scene.Manager.Size}, {scene.Manager.NumberOfPlatforms} platforms");
		Console.WriteLine($"Player {scene.PlayerObject.transform.position} on face {scene.Bussola.transform.up}");
		Console.WriteLine($"Platform {scene.Player.CurrentPlatform.transform.position}, exit {scene.Exit.transform.position}");
		Console.WriteLine(FormattableString.Invariant($"Fade alpha {scene.Fade.color.a:F2}, background {scene.MainCamera.backgroundColor}, field of view {scene.MainCamera.fieldOfView:F0}"));
		if (scene.Pool._iCounter != levelCounter) {
			levelCounter = scene.Pool._iCounter;
			Console.Write("New level, platforms:");
			foreach (GameObject platform in scene.Pool._ArrayObjects) {
				if (platform.activeSelf) Console.Write(" " + platform.transform.position);
			}
			Console.WriteLine();
		}
		Console.WriteLine();
	}
}
