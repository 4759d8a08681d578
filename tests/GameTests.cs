// What the game does, run through the example's scenes and the stand-in engine's frames.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test, so this constructor runs before every test; the
/// engine's state (scene, PlayerPrefs, Input, Time, GUI.draws) is static and carries over, so every
/// test loads its own scene before checking anything.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Collects everything written to Console, including the "load: name" line of each
    /// Application.Load and the "sound:" lines the tests look for, so a test can check what
    /// happened and in what order.
    /// </summary>
    readonly StringWriter printed = new StringWriter();

    public GameTests()
    {
        // Redirecting before any load means even the first "load:" line of the test is caught.
        Console.SetOut(printed);
        // Application.Load looks up its builder in Application.scenes with the indexer, so the
        // scenes must be registered before any test loads one.
        Scenes.Register();
        // Tests tilt by setting this static, so zeroing it keeps a tilt left by an earlier test
        // from steering this one.
        Input.acceleration = Vector3.zero;
    }

    /// <summary>
    /// The tests use the camera's first child as the vehicle's place: Drop spawns there and the
    /// lean is read from its rotation.
    /// </summary>
    static Transform View { get { return Camera.main.transform; } }

    /// <summary>
    /// Each Application.Frame moves Time.time on by 1/60, so a count is game time: 60 frames is one
    /// second.
    /// </summary>
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Application.Frame();
    }

    /// <summary>
    /// GUI.draws holds only the latest frame's OnGUI draws, since Frame clears it first; Single
    /// throws unless the texture was drawn exactly once, so a bare call is also an assertion.
    /// </summary>
    static GUI.Draw Drawn(string texture)
    {
        return GUI.draws.Single(draw => draw.texture == texture);
    }

    // Loads the race with that vehicle and waits out the start timer.
    static MenuGameScript Race(int vehicle)
    {
        // PlayerPrefs keeps the value for the whole process, and it must be set before Load builds
        // the race.
        PlayerPrefs.SetInt("Vehicle", vehicle);
        Application.Load("GameplayScene");
        // 152 frames is about 2.53 s of game time.
        Frames(152);
        return UnityEngine.Object.FindObjectOfType<MenuGameScript>();
    }

    // Puts an instance of the prefab where the vehicle is, and runs the frames of the hit and the one after.
    static void Drop(GameObject prefab)
    {
        // Collide sends OnCollisionEnter only on the frame an overlap begins, so spawning on the
        // vehicle guarantees a new hit.
        UnityEngine.Object.Instantiate(prefab, View.GetChild(0).position, Quaternion.identity);
        Frames(2);
    }

    [Fact]
    public void TitleLogoFadesInAndValronorLogoSlidesIn()
    {
        Application.Load("MenuScene");
        Frames(1);
        // After one frame the logo is almost transparent; 61 frames (about a second) bring it to
        // full alpha.
        Assert.True(Drawn("imageLogo").alpha < 0.1f);
        Frames(60);
        Assert.True(Drawn("imageLogo").alpha >= 1);
        Assert.InRange(Drawn("imageValronorLogo").rect.x, 1020, 1030);
    }

    [Theory]
    [InlineData(400, 0)]
    [InlineData(700, 1)]
    public void TapOnVehicleSavesItPlaysTheButtonAndLoadsTheRace(float x, int vehicle)
    {
        PlayerPrefs.SetInt("Vehicle", 1 - vehicle);
        Application.Load("MenuScene");
        // Frame moves Input.tap into Input.touch and clears it, so a tap counts for one frame
        // only; a tap at x 100 hits neither vehicle button.
        Input.tap = new Vector3(100, 500, 0);
        Frames(2);
        Assert.Equal(1 - vehicle, PlayerPrefs.GetInt("Vehicle"));
        Assert.DoesNotContain("sound", printed.ToString());
        Input.tap = new Vector3(x, 500, 0);
        Frames(1);
        Assert.Equal(vehicle, PlayerPrefs.GetInt("Vehicle"));
        // LoadLevel only marks the load, which runs at the end of the frame, so the button sound
        // printed during OnGUI comes first.
        Assert.EndsWith("sound: soundButton\nload: GameplayScene\n", printed.ToString());
    }

    [Fact]
    public void RaceStartsWithTheVehicleFullFuelFiveBlocksAndTheTimerThenSpeedsUp()
    {
        // Starting from -1 proves that loading the race sets the fuel to full and that the 1 is
        // not left over.
        MenuGameScript.barDisplay = -1;
        PlayerPrefs.SetInt("Vehicle", 1);
        Application.Load("GameplayScene");
        Frames(140);
        Assert.Equal(1, UnityEngine.Object.FindObjectOfType<MenuGameScript>().selectedVehicle);
        Assert.Equal(1, MenuGameScript.barDisplay);
        Assert.Equal(5, Application.scene.Count(found => found.name.StartsWith("roadBlock")));
        Assert.Equal(0, View.position.z);
        Frames(30);
        float speed = MenuGameScript.carStartSpeed;
        Frames(30);
        Assert.True(View.position.z < 0 && MenuGameScript.carStartSpeed > speed);
    }

    [Fact]
    public void EachBlockPassedIsReplacedAheadWithTreesCloudsAndObstaclesAfterTheTurnPattern()
    {
        MenuGameScript game = Race(0);
        Assert.Equal(new[] { 0, 0, 0, 0, 3 }.Select(type => "roadBlock" + type + "(Clone)"), game.roadBlockGame.Select(block => block.name));
        for (int passed = 1; passed <= 5; passed++)
        {
            // Blocks are 200 long; putting the view 1 past the end of each block in turn makes the
            // game replace them one by one.
            View.position = new Vector3(0, 2, -200 * passed - 1);
            Frames(1);
        }
        Assert.Equal(5, Application.scene.Count(found => found.name.StartsWith("roadBlock")));
        Assert.Equal(new[] { 1, 1, 1, 6, 2 }.Select(type => "roadBlock" + type + "(Clone)"), game.roadBlockGame.Select(block => block.name));
        for (int slot = 0; slot < 5; slot++)
        {
            Transform block = game.roadBlockGame[slot].transform;
            // Worked: slot 0 ends at -200 × 5 = -1000, slot 4 at -1800.
            Assert.Equal(-200 * (5 + slot), block.position.z);
            Assert.Equal(3, block.GetChild(1).Cast<Transform>().Count(found => found.gameObject.tag == "Untagged"));
            Assert.Equal(2, block.GetChild(1).Cast<Transform>().Count(found => found.gameObject.tag != "Untagged"));
            if (slot < 3)
                Assert.Equal(1, Enumerable.Range(1, 3).Count(child => block.GetChild(child).gameObject.renderer.enabled));
        }
    }

    [Fact]
    public void TiltSteersWithinTheRoadTheEdgeBumpsAndDrainsFuelAndTheMotorcycleLeans()
    {
        MenuGameScript game = Race(0);
        // A tilt of 0.3 moves the view 0.1 a frame, so 10 frames give x = 1.
        Input.acceleration = new Vector3(0.3f, 0, 0);
        Frames(10);
        Assert.Equal(1, View.position.x, 3);
        Assert.True(game.CornerAudioSource.mute);
        Frames(40);
        float fuel = MenuGameScript.barDisplay;
        Frames(5);
        Assert.InRange(View.position.x, 4.8f, 5);
        Assert.False(game.CornerAudioSource.mute);
        Assert.True(View.position.y > 2.1f);
        // Worked: at the edge each frame costs 0.0008 + 0.00015 = 0.00095 fuel, so 5 frames take
        // off 0.00475.
        Assert.Equal(fuel - 5 * (0.0008f + 0.00015f), MenuGameScript.barDisplay, 5);
        Assert.Equal(0, View.GetChild(0).rotation.x);
        Input.acceleration = new Vector3(-0.3f, 0, 0);
        Frames(10);
        Assert.True(View.position.x < 4);

        Race(1);
        Input.acceleration = new Vector3(0.3f, 0, 0);
        Frames(1);
        Assert.Equal(-0.12f, View.GetChild(0).rotation.x, 5);
    }

    [Fact]
    public void FuelPickupFillsUpToFullAndAnObstacleHitCostsFuelAndSpeed()
    {
        MenuGameScript game = Race(0);
        Frames(150);
        MenuGameScript.barDisplay = 0.5f;
        // Obstacle 3 adds 0.3 (0.5 to 0.8), obstacle 7 stops at full, obstacle 0 costs 0.2 and
        // cuts speed to 0.1.
        Drop(game.roadObstacle[3]);
        Assert.Equal(0.8f, MenuGameScript.barDisplay, 2);
        Assert.Contains("sound: soundEnergy", printed.ToString());
        Drop(game.roadObstacle[7]);
        Assert.Equal(1, MenuGameScript.barDisplay, 3);
        Drop(game.roadObstacle[0]);
        Assert.Equal(0.8f, MenuGameScript.barDisplay, 2);
        Assert.Equal(0.1f, MenuGameScript.carStartSpeed, 2);
        Assert.True(game.particleSmoke.isPlaying);
        Assert.Contains("sound: soundHitObstacle", printed.ToString());
    }

    [Fact]
    public void EmptyFuelEndsTheGameAndItsButtonPlaysAgainAfterTheFade()
    {
        MenuGameScript game = Race(0);
        // The full bar is drawn at the empty bar's width times the fuel.
        Assert.Equal(Drawn("progressBarEmpty").rect.width * MenuGameScript.barDisplay, Drawn("progressBarFull").rect.width, 2);
        MenuGameScript.barDisplay = 0.1f;
        Drop(game.roadObstacle[1]);
        Assert.DoesNotContain("sound: soundHitObstacle", printed.ToString());
        Assert.Contains("sound: soundGameOver", printed.ToString());
        Assert.True(game.showMenuGameOver);
        Drawn("imageMenuTextGameOver");
        Rect button = Drawn("imageButtonIconPlay").rect;
        // Emptied so that the checks below see only what follows the tap.
        printed.GetStringBuilder().Clear();
        Input.tap = new Vector3(button.x + 1, button.y + 1, 0);
        // No load within 200 frames but one by 280, so the reload waits for the fade.
        Frames(200);
        Assert.DoesNotContain("load:", printed.ToString());
        Frames(80);
        Assert.Contains("load: GameplayScene", printed.ToString());
        // barDisplay is static and survives the load, yet it reads 1, so the new race fills it
        // again.
        Assert.Equal(1, MenuGameScript.barDisplay);
        Assert.False(UnityEngine.Object.FindObjectOfType<MenuGameScript>().showMenuGameOver);
    }

    [Fact]
    public void ControllerSteersTheObjectItIsOnByTilting()
    {
        Application.Load("MenuScene");
        GameObject car = new GameObject("Car");
        Controller controller = car.AddComponent<Controller>();
        Input.acceleration = new Vector3(0.6f, 0, 0);
        Frames(30);
        float x = car.transform.position.x;
        Assert.True(x > 0);
        Input.acceleration = new Vector3(-0.6f, 0, 0);
        Frames(30);
        Assert.True(car.transform.position.x < x);

        // Within the lane (-5 to 5) each frame also steps toward the tilt; past its edge only the tilt moves it.
        float step = controller.speed * Time.deltaTime;
        car.transform.position = Vector3.zero;
        Frames(1);
        // Worked: from x 0 with tilt -0.6 the tilt gives -0.6 × step and the step toward the tilt
        // -1 × step, -1.6 × step in all; at -6 only the tilt's -0.6 × step remains.
        Assert.Equal(-1.6f * step, car.transform.position.x, 4);
        car.transform.position = new Vector3(-6, 0, 0);
        Frames(1);
        Assert.Equal(-6 - 0.6f * step, car.transform.position.x, 4);
    }
}
