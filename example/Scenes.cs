// The host's part that Unity's scenes and inspector play: the two scenes of the game, built from placeholder
// objects and art (each texture and sound a placeholder named after its field) through the stand-in engine.
using System.Reflection;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Must run before the first Application.Load, which finds each scene builder here by name; a
    /// name that was never registered makes the dictionary lookup throw.
    /// </summary>
    public static void Register()
    {
        Screen.width = 1280;
        Screen.height = 720;
        Application.scenes["MenuScene"] = Menu;
        Application.scenes["GameplayScene"] = Gameplay;
    }

    static void Menu()
    {
        GameObject menu = new GameObject("Menu");
        menu.AddComponent<AudioSource>();
        Placeholders(menu.AddComponent<MenuScript>());
    }

    static void Gameplay()
    {
        GameObject camera = new GameObject("Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 2, 0);
        GameObject vehicle = new GameObject("Vehicle");
        vehicle.AddComponent<BoxCollider>().size = new Vector3(2, 2, 4);
        vehicle.transform.parent = camera.transform;
        // Parented first and then placed in the camera's own space, so it follows the camera: with
        // the camera at (0, 2, 0) and no turn, (0, -1, -6) puts the vehicle at (0, 1, -6).
        vehicle.transform.localPosition = new Vector3(0, -1, -6);

        GameObject holder = new GameObject("Game");
        holder.AddComponent<AudioSource>();
        MenuGameScript game = holder.AddComponent<MenuGameScript>();
        Placeholders(game);
        // Frame sends OnCollisionEnter for the vehicle's box to the vehicle's scripts, Colliding
        // among them, and Colliding is handed the game script here.
        vehicle.AddComponent<Colliding>().controlScript = game;
        game.GUIHolderAudioSource = new GameObject("GUIHolder").AddComponent<AudioSource>();
        game.EngineAudioSource = new GameObject("Engine").AddComponent<AudioSource>();
        game.CornerAudioSource = new GameObject("Corner").AddComponent<AudioSource>();
        game.particleSmoke = new GameObject("Smoke").AddComponent<ParticleSystem>();
        game.startRaceTimer = 3;

        // Prefabs: road blocks with five children (trees by GetChild(0-4), clouds and obstacles go under child 1),
        // four clouds, and eight obstacles: 0-2 obstacles, 3-7 fuel.
        for (int i = 0; i < 10; i++)
            typeof(MenuGameScript).GetField("roadBlock" + i).SetValue(game, Prefab("roadBlock" + i, 5));
        game.roadCloud = new GameObject[4];
        for (int i = 0; i < 4; i++)
            game.roadCloud[i] = Prefab("roadCloud" + i, 0);
        game.roadObstacle = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            game.roadObstacle[i] = Prefab("roadObstacle" + i, 0);
            game.roadObstacle[i].tag = i < 3 ? "Obstacle" : "Fuel";
            // Copies made by Instantiate keep this box; against the vehicle's 2x2x4 box, Overlap
            // needs centres under 2 apart in x and y and under 3 in z.
            game.roadObstacle[i].AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        }
    }

    /// <summary>
    /// Each child leaves Application.scene when its parent is set, and removing the root keeps the
    /// whole prefab out of Frame's updates and collisions, since Objects reaches children only
    /// through scene roots.
    /// </summary>
    static GameObject Prefab(string name, int children)
    {
        GameObject prefab = new GameObject(name);
        prefab.AddComponent<Renderer>();
        for (int i = 0; i < children; i++)
        {
            GameObject child = new GameObject(name + " part " + i);
            child.AddComponent<Renderer>();
            child.transform.parent = prefab.transform;
        }
        Application.scene.Remove(prefab);
        return prefab;
    }

    /// <summary>
    /// Every public field of type Texture2D or AudioClip gets an object named after the field, so a
    /// sound prints that field's name when it is played.
    /// </summary>
    static void Placeholders(MonoBehaviour script)
    {
        foreach (FieldInfo field in script.GetType().GetFields())
        {
            if (field.FieldType == typeof(Texture2D))
                field.SetValue(script, new Texture2D(field.Name));
            if (field.FieldType == typeof(AudioClip))
                field.SetValue(script, new AudioClip(field.Name));
        }
    }
}
