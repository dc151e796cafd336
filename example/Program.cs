// The start: builds the scene and reads one command a line (see README.md); PlayerPrefs are kept in zigzag.prefs in the working folder.
using System;
using UnityEngine;

PlayerPrefs.Open("zigzag.prefs");
Scene scene = new Scene();
scene.Run(Scene.Frame);
Console.WriteLine(scene.Status());
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
	Console.WriteLine(scene.Do(line));
}
