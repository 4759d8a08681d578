// Plays Unity's player and the device: loads the title menu, then runs one command a line from standard input.
using System;
using System.Globalization;
using UnityEngine;

const string Commands = "commands: tap X Y (a touch at pixel X, Y from the top left) | tilt X | frames N | screen";
// Must come before Load: it fills Application.scenes, where Load looks up MenuScene, and it sets
// the screen size.
Scenes.Register();
Application.Load("MenuScene");
for (string line; (line = Console.ReadLine()) != null;)
{
    string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        // A tap is only stored here; the next Application.Frame moves it into Input.touch and
        // clears it, so it takes effect only once a frames command runs.
        if (word.Length == 3 && word[0] == "tap")
            Input.tap = new Vector3(Number(word[1]), Number(word[2]), 0);
        else if (word.Length == 2 && word[0] == "tilt")
            Input.acceleration = new Vector3(Number(word[1]), 0, 0);
        else if (word.Length == 2 && word[0] == "frames")
            Frames(int.Parse(word[1], CultureInfo.InvariantCulture));
        else if (word.Length == 1 && word[0] == "screen")
        {
            // Frame clears GUI.draws just before the OnGUI calls, so this lists only what the last
            // frame drew.
            foreach (GUI.Draw draw in GUI.draws)
                Console.WriteLine($"{(draw.button ? "button" : "texture")} {draw.texture} ({draw.rect.x:0}, {draw.rect.y:0}, {draw.rect.width:0}, {draw.rect.height:0}) alpha {draw.alpha:0.00}");
        }
        else
            Console.WriteLine(Commands);
    }
    catch (FormatException)
    {
        // A word that isn't an invariant-culture number lands here and prints the usage rather
        // than ending the loop.
        Console.WriteLine(Commands);
    }
}

static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

static void Frames(int count)
{
    for (int i = 0; i < count; i++)
        Application.Frame();
    Camera camera = Camera.main;
    MenuGameScript game = UnityEngine.Object.FindObjectOfType<MenuGameScript>();
    // Looked up after the frames, since a level load among them replaces the scene's objects; with
    // no camera, as in the menu scene, "-" is printed.
    Console.WriteLine($"frame {Time.frameCount} scene {Application.loadedLevelName} vehicle {PlayerPrefs.GetInt("Vehicle")} " +
        $"fuel {MenuGameScript.barDisplay:0.0000} speed {MenuGameScript.carStartSpeed:0.000} " +
        $"camera {(camera == null ? "-" : camera.transform.position.ToString())} " +
        $"lean {(camera == null ? "-" : camera.transform.GetChild(0).rotation.x.ToString("0.00"))} " +
        $"gameover {game != null && game.showMenuGameOver}");
}
