/*
 * Runs an endless road game by driving the main camera forward and sideways over a ring of five
 * 200-unit road blocks. It drains a shared energy bar until it drops below zero, and a game-over
 * screen then offers a restart. Start reads the chosen vehicle and builds the first blocks. Update
 * recycles the oldest block once the camera passes it, ramps speed and steers. createNewBlock
 * places each block's prefab, trees, clouds and pickups. The static barDisplay, carStartSpeed and
 * hitObstacle are also written by collision handling elsewhere, which calls energyHit and
 * obstacleHit.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class MenuGameScript : MonoBehaviour
{
    /// <summary>
    /// Read from the PlayerPrefs key "Vehicle" in Start; 1 turns on the lean of the camera's first
    /// child in Update.
    /// </summary>
    public int selectedVehicle;
    
    public Texture2D imageValronorLogo;
    public Texture2D imageButtonPause;
    public Texture2D imageButtonPauseActive;
    public Texture2D imageButtonPauseIcon;
    public Texture2D imageMenuBackgroundRed;
    public Texture2D imageMenuBackgroundYellow;
    public Texture2D imageButtonCar;
    public Texture2D imageButtonCarActive;
    public Texture2D imageButtonMotor;
    public Texture2D imageButtonMotorActive;
    public Texture2D imageMenuTextGameOver;
    public Texture2D imageMenuTextInfo;
    
    public Texture2D imageButtonIconAudioON;
    public Texture2D imageButtonIconAudioOFF;
    public Texture2D imageButtonIconInfo;
    public Texture2D imageButtonIconHelp;
    public Texture2D imageButtonIconExit;
    public Texture2D imageButtonIconHome;
    public Texture2D imageButtonIconPlay;
    public Texture2D imageButtonIconBack;
    public Texture2D imageHelpMenu;
    
    public Texture2D imageGasOverlay;
    
    public Texture2D imageGasBack;
    public Texture2D imageGasIcon;
    /// <summary>
    /// Energy as a fraction of a full bar, so 1 is full. Update caps it at 1 and ends the game once
    /// it drops below 0; collisions add 0.3 or take 0.2.
    /// </summary>
    [NonSerialized]
    public static float barDisplay;
    public Texture2D progressBarEmpty;
    public Texture2D progressBarFull;
    public bool showMenu;
    public bool showMenuInfo;
    public bool showMenuHelp;
    public bool showMenuGameOver;
    public bool playAudio = true;
    
    /// <summary>
    /// Distance the camera moves along negative z each frame. Start sets it to 0, Update ramps it
    /// up, and CarSpeedReset drops it to 0.1.
    /// </summary>
    [NonSerialized]
    public static float carStartSpeed;
    /// <summary>
    /// Countdown in seconds before the camera moves. Update only counts it down while it is above
    /// 0.5, so the race begins once it is at or below 0.5.
    /// </summary>
    public float startRaceTimer;
    public AudioClip startLightSound;
    public AudioClip startV8Sound;
    public bool soundPlayed1;
    public bool soundPlayed2;
    public bool soundPlayed3;
    public bool soundPlayed4;
    public bool soundPlayed5;
    public bool soundPlayed6;
    public bool soundPlayed7;
    public bool soundPlayedHitCorner;
    public AudioClip soundButton;
    public AudioClip soundCarStart;
    public AudioClip soundCarLoop;
    public AudioClip soundCarLevel2;
    public AudioClip soundCarLevel3;
    public AudioClip soundMotorStart;
    public AudioClip soundMotorLoop;
    public AudioClip soundMotorLevel2;
    public AudioClip soundMotorLevel3;
    public AudioClip soundHitCorner;
    public AudioClip soundHitObstacle;
    public AudioClip soundEnergy;
    public AudioClip soundGameOver;
    public AudioClip soundGameEmpty;
    public AudioClip soundMusic;
    public bool soundLoopOn;
    public Renderer startLights;
    public Material startLightsMaterial;
    public Texture2D startLightsTexture1;
    public Texture2D startLightsTexture2;
    public Texture2D startLightsTexture3;
    public Texture2D startLightsTexture4;
    public Texture2D startLightsTexture5;
    public Texture2D startLightsTexture6;
    /// <summary>
    /// Cycles 0, 1, 2 across every created block to choose which tree child of a base block stays
    /// visible.
    /// </summary>
    public int randomizeTrees;
    public GameObject roadBlock0;
    public GameObject roadBlock1;
    public GameObject roadBlock2;
    public GameObject roadBlock3;
    public GameObject roadBlock4;
    public GameObject roadBlock5;
    public GameObject roadBlock6;
    public GameObject roadBlock7;
    public GameObject roadBlock8;
    public GameObject roadBlock9;
    public GameObject[] roadCloud;
    /// <summary>
    /// Set by an obstacle collision and consumed by the next Update, which clears it and calls
    /// CarSpeedReset.
    /// </summary>
    [NonSerialized]
    public static bool hitObstacle;
    /// <summary>
    /// Ring of the five live road blocks. Slot blockNumberPointer holds the oldest block, which is
    /// the next to be destroyed, and its replacement reuses that slot.
    /// </summary>
    public GameObject[] roadBlockGame;
    /// <summary>
    /// Count of blocks created so far. Block n is placed at z = -200 * n, and its clouds and
    /// pickups are placed from the same value.
    /// </summary>
    public int blockNumber;
    public int blockNumberPointer;
    /// <summary>
    /// Count of blocks already destroyed. The next one goes once the camera passes z = -200 *
    /// (blockNumberDestroy + 1).
    /// </summary>
    public int blockNumberDestroy;
    /// <summary>
    /// Prefab index for the next block. 0, 1 and 2 are base types that repeat; 3 to 8 are one-block
    /// transitions that createNewBlock folds back into a base type after placing them.
    /// </summary>
    public int blockTypeNext;
    /// <summary>
    /// Counts calls since the last transition; once it has reached 3 the next call picks a new
    /// transition.
    /// </summary>
    public int blockTypeNextRepeat;
    /// <summary>
    /// Forces the first two transition choices to 0 and then 1; from 2 on, the choice is random.
    /// </summary>
    public int randomNextBlockStart;
    public GameObject[] roadObstacle;
    public float totalAngle;
    /// <summary>
    /// True while the off-road camera bump sinks from 2.2 toward 2, and false while it rises.
    /// </summary>
    public bool cameraBumpingDown;
    /// <summary>
    /// Seconds of unpaused play; the speed caps rise once it passes 60 and again past 120.
    /// </summary>
    public float totalTime;
    public Quaternion localRotation;
    public Quaternion globalRotation;
    public ParticleSystem particleSmoke;
    public AudioSource GUIHolderAudioSource;
    public AudioSource EngineAudioSource;
    public AudioSource CornerAudioSource;
    public int startSpeed;
    public int level;
    
    public virtual void Start()
    {
        selectedVehicle = PlayerPrefs.GetInt("Vehicle");
        barDisplay = 1;
        carStartSpeed = 0;
        hitObstacle = false;
        
        // The loop uses blockNumberPointer itself as the index because createNewBlock writes into
        // roadBlockGame[blockNumberPointer]. Blocks 0 to 4 land at z 0, -200, -400, -600 and -800.
        roadBlockGame = new GameObject[5];
        for (blockNumberPointer = 0; blockNumberPointer < 5; blockNumberPointer++)
        {
            createNewBlock();
            blockNumber++;
        }
        // Back to slot 0, which holds block 0, the first to be recycled.
        blockNumberPointer = 0;
    }
    
    public virtual void Update()
    {
        // Nothing below runs once a menu is shown, which is how game over freezes the race.
        if (!showMenu)
        {
            if (hitObstacle)
            {
                hitObstacle = false;
                CarSpeedReset();
            }
            
            // Fuel pickups add 0.3 with no limit, so the bar is capped here.
            if (MenuGameScript.barDisplay > 1)
            {
                MenuGameScript.barDisplay = 1;
            }
            
            // Example: with blockNumberDestroy at 0, the camera passing z -200 leaves block 0
            // behind. Block 0 is destroyed along with its parented clouds and items, block 5 is
            // built at z -1000 in the freed slot 0, and the pointer moves to slot 1. The destroy
            // must come first and the increments after, because createNewBlock uses the current
            // pointer and blockNumber.
            if (Camera.main.transform.position.z < -200 * (blockNumberDestroy + 1))
            {
                blockNumberDestroy++;
                DestroyImmediate(roadBlockGame[blockNumberPointer]);
                
                createNewBlock();
                blockNumber++;
                blockNumberPointer++;
                if (blockNumberPointer == 5)
                {
                    blockNumberPointer = 0;
                }
            }
            totalTime += Time.deltaTime;
            
            if (startRaceTimer > 0.5)
            {
                startRaceTimer -= Time.deltaTime;
            }
            else
            {
                // The ramps stack per frame, not per second. Below 0.3 speed rises 0.002; past 60
                // s it rises another 0.002 up to 0.45; past 120 s another 0.0015 up to 0.6. After
                // 120 s at speed 0.2, one frame adds 0.0055. Each cap can be overshot by one step.
                if (carStartSpeed < 0.3)
                {
                    // Unmuted on every frame that speed is still below 0.3, starting from the
                    // first moving frame.
                    GUIHolderAudioSource.mute = false;
                    carStartSpeed += 0.002f;
                }
                if (carStartSpeed < 0.45 && totalTime > 60)
                {
                    carStartSpeed += 0.002f;
                }
                if (carStartSpeed < 0.6 && totalTime > 120)
                {
                    carStartSpeed += 0.0015f;
                }
                
                // Forward motion is the camera's z dropping by carStartSpeed each frame, so speed
                // depends on frame rate.
                Vector3 camPosition = Camera.main.transform.position;
                camPosition.z = Camera.main.transform.position.z - carStartSpeed;
                Camera.main.transform.position = camPosition;
                
                // Tests whether the sideways step Input.acceleration.x / 3 keeps camera x strictly
                // inside -5..5. If so, the camera steers and settles. Otherwise x stays put,
                // energy drains and the camera bumps.
                if (Camera.main.transform.position.x + Input.acceleration.x / 3 > -5 && Camera.main.transform.position.x + Input.acceleration.x / 3 < 5)
                {
                    // Climbs 0.005 per frame after obstacleHit drops pitch to 0.1, reaching 1 in
                    // about 180 frames.
                    if (EngineAudioSource.pitch < 1)
                    {
                        EngineAudioSource.pitch = EngineAudioSource.pitch + 0.005f;
                    }
                    
                    CornerAudioSource.mute = true;
                    
                    Camera.main.transform.Translate(Input.acceleration.x / 3, 0, 0);
                    
                    // Sinks the camera 0.03 per frame toward height 2, and its first child 0.005,
                    // undoing any bump.
                    if (Camera.main.transform.position.y > 2)
                    {
                        Camera.main.transform.Translate(0, -0.03f, 0);
                        Camera.main.transform.GetChild(0).gameObject.transform.position = new Vector3(Camera.main.transform.GetChild(0).gameObject.transform.position.x, Camera.main.transform.GetChild(0).gameObject.transform.position.y - 0.005f, Camera.main.transform.GetChild(0).gameObject.transform.position.z);
                    }
                }
                else
                {
                    // Off-road penalty per frame, on top of the constant drain further down.
                    barDisplay -= 0.0008f;
                    CornerAudioSource.mute = false;
                    
                    // Oscillates the camera between heights 2 and 2.2 in 0.03 steps. It rises
                    // until 2.2, flips cameraBumpingDown, sinks to 2, then flips back. The first
                    // child moves 0.005 with each step.
                    if (Camera.main.transform.position.y < 2.2 && !cameraBumpingDown)
                    {
                        Camera.main.transform.Translate(0, 0.03f, 0);
                        Camera.main.transform.GetChild(0).gameObject.transform.position = new Vector3(Camera.main.transform.GetChild(0).gameObject.transform.position.x, Camera.main.transform.GetChild(0).gameObject.transform.position.y + 0.005f, Camera.main.transform.GetChild(0).gameObject.transform.position.z);
                    }
                    else if (Camera.main.transform.position.y >= 2.2 && !cameraBumpingDown)
                    {
                        cameraBumpingDown = true;
                    }
                    else if (Camera.main.transform.position.y > 2 && cameraBumpingDown)
                    {
                        Camera.main.transform.Translate(0, -0.03f, 0);
                        Camera.main.transform.GetChild(0).gameObject.transform.position = new Vector3(Camera.main.transform.GetChild(0).gameObject.transform.position.x, Camera.main.transform.GetChild(0).gameObject.transform.position.y - 0.005f, Camera.main.transform.GetChild(0).gameObject.transform.position.z);
                    }
                    else if (Camera.main.transform.position.y <= 2 && cameraBumpingDown)
                    {
                        cameraBumpingDown = false;
                    }
                }
                
                // Leans the camera's first child by writing the raw x component of its rotation
                // quaternion, not an angle. Accelerometer x times 0.2 is clamped to ±0.1, then
                // doubled and negated. Example: acceleration x 0.8 gives 0.16, which is clamped to
                // 0.1, so x becomes -0.2.
                if (selectedVehicle == 1)
                { // Motor
                    localRotation = Camera.main.transform.GetChild(0).gameObject.transform.rotation;
                    
                    float tilt = 0.2f;
                    float speedTilt = 2f;
                    float fakeTilt = Input.acceleration.x * tilt;
                    
                    if (fakeTilt > 0.1f)
                    {
                        fakeTilt = 0.1f;
                    }
                    if (fakeTilt < -0.1f)
                    {
                        fakeTilt = -0.1f;
                    }
                    
                    localRotation.x = -fakeTilt * speedTilt;
                    Camera.main.transform.GetChild(0).gameObject.transform.rotation = localRotation;
                }
                
                if (!showMenu)
                {
                    // Constant drain only while moving; a full bar with nothing else changing it
                    // empties in about 6,667 frames.
                    barDisplay = barDisplay - 0.00015f;
                }
            }
            
            // Also checked before the start timer runs out. Setting showMenu stops the Update body
            // on later frames, so the game-over sound is started once.
            if (barDisplay < 0)
            { // Game over
                CornerAudioSource.mute = true;
                audio.PlayOneShot(soundGameOver);
                
                GUIHolderAudioSource.volume = 0;
                EngineAudioSource.volume = 0;
                
                GUIHolderAudioSource.mute = true;
                EngineAudioSource.mute = true;
                
                showMenu = true;
                showMenuGameOver = true;
            }
        }
    }
    
    public virtual void OnGUI()
    {
        // marg is an integer fraction of screen width, used as both offset and bar height. A 1200
        // px wide screen gives marg 40, a 300 px bar when full and 150 px at barDisplay 0.5.
        int marg = Screen.width / 30;
        
        GUI.DrawTexture(new Rect(marg, marg, Screen.width / 4, marg), progressBarEmpty);
        GUI.DrawTexture(new Rect(marg, marg, Screen.width / 4 * barDisplay, marg), progressBarFull);
        
        if (showMenuGameOver)
        {
            // Title area is Screen.height wide and half as tall, centred horizontally.
            GUI.DrawTexture(new Rect(Screen.width / 2 - Screen.height / 2, marg, Screen.height, Screen.height / 2), imageMenuTextGameOver);
            
            // Changes the shared GUI.skin, so any later GUI.Button using that skin also draws this
            // icon.
            GUI.skin.button.normal.background = imageButtonIconPlay;
            GUI.skin.button.hover.background = imageButtonIconPlay;
            GUI.skin.button.active.background = imageButtonIconPlay;
            
            // A square button a fifth of the screen width wide, centred, with its top at height /
            // 1.6. The empty label leaves only the icon.
            if (GUI.Button(new Rect(Screen.width / 2 - Screen.width / 10, Screen.height / 1.6f, Screen.width / 5, Screen.width / 5), ""))
            {
                audio.PlayOneShot(soundButton);
                // Fades this object's AudioSource before reloading the gameplay scene.
                StartCoroutine(FadeOutSoundAndLoadLevel(1));
            }
        }
    }
    
    public virtual void CarSpeedReset()
    {
        // Drops to 0.1 rather than 0 so the camera keeps moving; Update then ramps up again from
        // there.
        MenuGameScript.carStartSpeed = 0.1f;
    }
    
    /// <summary>
    /// Instantiates the roadBlock prefab numbered blockTypeNext at z = -200 * blockNumber into slot
    /// blockNumberPointer, then decorates it and advances the block-type sequence. Callers set
    /// blockNumberPointer and blockNumber beforehand and increment them afterwards. Clouds and
    /// items are parented under the block's child 1.
    /// </summary>
    public virtual void createNewBlock()
    {
        if (blockTypeNext == 0)
        {
            roadBlockGame[blockNumberPointer] = (GameObject)GameObject.Instantiate(roadBlock0, new Vector3(0, 0, -blockNumber * 200), Quaternion.identity);
        }
        else if (blockTypeNext == 1)
        {
            roadBlockGame[blockNumberPointer] = (GameObject)GameObject.Instantiate(roadBlock1, new Vector3(0, 0, -blockNumber * 200), Quaternion.identity);
        }
        else if (blockTypeNext == 2)
        {
            roadBlockGame[blockNumberPointer] = (GameObject)GameObject.Instantiate(roadBlock2, new Vector3(0, 0, -blockNumber * 200), Quaternion.identity);
        }
        else if (blockTypeNext == 3)
        {
            roadBlockGame[blockNumberPointer] = (GameObject)GameObject.Instantiate(roadBlock3, new Vector3(0, 0, -blockNumber * 200), Quaternion.identity);
        }
        else if (blockTypeNext == 4)
        {
            roadBlockGame[blockNumberPointer] = (GameObject)GameObject.Instantiate(roadBlock4, new Vector3(0, 0, -blockNumber * 200), Quaternion.identity);
        }
        else if (blockTypeNext == 5)
        {
            roadBlockGame[blockNumberPointer] = (GameObject)GameObject.Instantiate(roadBlock5, new Vector3(0, 0, -blockNumber * 200), Quaternion.identity);
        }
        else if (blockTypeNext == 6)
        {
            roadBlockGame[blockNumberPointer] = (GameObject)GameObject.Instantiate(roadBlock6, new Vector3(0, 0, -blockNumber * 200), Quaternion.identity);
        }
        else if (blockTypeNext == 7)
        {
            roadBlockGame[blockNumberPointer] = (GameObject)GameObject.Instantiate(roadBlock7, new Vector3(0, 0, -blockNumber * 200), Quaternion.identity);
        }
        else if (blockTypeNext == 8)
        {
            roadBlockGame[blockNumberPointer] = (GameObject)GameObject.Instantiate(roadBlock8, new Vector3(0, 0, -blockNumber * 200), Quaternion.identity);
        }
        else if (blockTypeNext == 9)
        {
            roadBlockGame[blockNumberPointer] = (GameObject)GameObject.Instantiate(roadBlock9, new Vector3(0, 0, -blockNumber * 200), Quaternion.identity);
        }
        
        // Only base types 0, 1 and 2 get trees. Of three tree children, the one chosen by
        // randomizeTrees is shown and the other two are hidden. Type 0 uses children 4, 3, 2; type
        // 1 uses 3, 2, 1; type 2 uses 2, 1, 0.
        if (blockTypeNext == 0)
        {
            //random trees left and right
            if (randomizeTrees == 0)
            {
                roadBlockGame[blockNumberPointer].transform.GetChild(4).gameObject.renderer.enabled = true;
                roadBlockGame[blockNumberPointer].transform.GetChild(3).gameObject.renderer.enabled = false;
                roadBlockGame[blockNumberPointer].transform.GetChild(2).gameObject.renderer.enabled = false;
            }
            else if (randomizeTrees == 1)
            {
                roadBlockGame[blockNumberPointer].transform.GetChild(4).gameObject.renderer.enabled = false;
                roadBlockGame[blockNumberPointer].transform.GetChild(3).gameObject.renderer.enabled = false;
                roadBlockGame[blockNumberPointer].transform.GetChild(2).gameObject.renderer.enabled = true;
            }
            else if (randomizeTrees == 2)
            {
                roadBlockGame[blockNumberPointer].transform.GetChild(4).gameObject.renderer.enabled = false;
                roadBlockGame[blockNumberPointer].transform.GetChild(3).gameObject.renderer.enabled = true;
                roadBlockGame[blockNumberPointer].transform.GetChild(2).gameObject.renderer.enabled = false;
            }
        }
        else if (blockTypeNext == 1)
        {
            //random trees on the left side
            if (randomizeTrees == 0)
            {
                roadBlockGame[blockNumberPointer].transform.GetChild(3).gameObject.renderer.enabled = true;
                roadBlockGame[blockNumberPointer].transform.GetChild(2).gameObject.renderer.enabled = false;
                roadBlockGame[blockNumberPointer].transform.GetChild(1).gameObject.renderer.enabled = false;
            }
            else if (randomizeTrees == 1)
            {
                roadBlockGame[blockNumberPointer].transform.GetChild(3).gameObject.renderer.enabled = false;
                roadBlockGame[blockNumberPointer].transform.GetChild(2).gameObject.renderer.enabled = true;
                roadBlockGame[blockNumberPointer].transform.GetChild(1).gameObject.renderer.enabled = false;
            }
            else if (randomizeTrees == 2)
            {
                roadBlockGame[blockNumberPointer].transform.GetChild(3).gameObject.renderer.enabled = false;
                roadBlockGame[blockNumberPointer].transform.GetChild(2).gameObject.renderer.enabled = false;
                roadBlockGame[blockNumberPointer].transform.GetChild(1).gameObject.renderer.enabled = true;
            }
        }
        else if (blockTypeNext == 2)
        {
            if (randomizeTrees == 0)
            {
                //random trees on the right side
                roadBlockGame[blockNumberPointer].transform.GetChild(2).gameObject.renderer.enabled = true;
                roadBlockGame[blockNumberPointer].transform.GetChild(1).gameObject.renderer.enabled = false;
                roadBlockGame[blockNumberPointer].transform.GetChild(0).gameObject.renderer.enabled = false;
            }
            else if (randomizeTrees == 1)
            {
                roadBlockGame[blockNumberPointer].transform.GetChild(2).gameObject.renderer.enabled = false;
                roadBlockGame[blockNumberPointer].transform.GetChild(1).gameObject.renderer.enabled = true;
                roadBlockGame[blockNumberPointer].transform.GetChild(0).gameObject.renderer.enabled = false;
            }
            else if (randomizeTrees == 2)
            {
                roadBlockGame[blockNumberPointer].transform.GetChild(2).gameObject.renderer.enabled = false;
                roadBlockGame[blockNumberPointer].transform.GetChild(1).gameObject.renderer.enabled = false;
                roadBlockGame[blockNumberPointer].transform.GetChild(0).gameObject.renderer.enabled = true;
            }
        }
        
        // Advances on every block, transition types included.
        randomizeTrees++;
        if (randomizeTrees == 3)
        {
            randomizeTrees = 0;
        }
        
        // Runs once, with i at 0, placing three clouds at height 95. Their x ranges are -300 up to
        // -120, 120 up to 300, and -100 up to 100, with each upper bound excluded. Each cloud is
        // rotated and its scale grown by 1.5. Integer Range excludes the upper bound, so cloud
        // indexes are 0 to 3 and roadCloud needs four entries.
        for (int i = 0; i < 1; i++)
        {
            int randomCloud = UnityEngine.Random.Range(0, 4);
            int randomYPos = 20;
            randomYPos = 75;
            
            GameObject cloud0 = (GameObject)GameObject.Instantiate(roadCloud[randomCloud], new Vector3(UnityEngine.Random.Range(-300, -120), 20 + randomYPos, -i * 30 - 200 * blockNumber), Quaternion.identity);
            
            cloud0.transform.Rotate(270, 180, 180);
            cloud0.transform.localScale = cloud0.transform.localScale + new Vector3(1.5f, 1.5f, 1.5f);
            
            // Parenting under the block's child 1 means the cloud is destroyed together with the
            // block.
            cloud0.transform.parent = roadBlockGame[blockNumberPointer].transform.GetChild(1);
            
            int randomCloud2 = UnityEngine.Random.Range(0, 4);
            
            // The second and third clouds avoid the first one's prefab by stepping to the next
            // index, wrapping 3 to 0. They may still match each other.
            if (randomCloud2 == randomCloud)
            {
                randomCloud2++;
                if (randomCloud2 > 3)
                {
                    randomCloud2 = 0;
                }
            }
            
            GameObject cloud1 = (GameObject)GameObject.Instantiate(roadCloud[randomCloud2], new Vector3(UnityEngine.Random.Range(120, 300), 20 + randomYPos, -i * 30 + 10 - 200 * blockNumber), Quaternion.identity);
            
            cloud1.transform.Rotate(270, 180, 180);
            cloud1.transform.localScale = cloud1.transform.localScale + new Vector3(1.5f, 1.5f, 1.5f);
            
            cloud1.transform.parent = roadBlockGame[blockNumberPointer].transform.GetChild(1);
            
            int randomCloud3 = UnityEngine.Random.Range(0, 4);
            
            if (randomCloud3 == randomCloud)
            {
                randomCloud3++;
                if (randomCloud3 > 3)
                {
                    randomCloud3 = 0;
                }
            }
            
            GameObject cloud2 = (GameObject)GameObject.Instantiate(roadCloud[randomCloud3], new Vector3(UnityEngine.Random.Range(-100, 100), 20 + randomYPos, -i * 30 + 10 - 200 * blockNumber), Quaternion.identity);
            
            cloud2.transform.Rotate(270, 180, 180);
            cloud2.transform.localScale = cloud2.transform.localScale + new Vector3(1.5f, 1.5f, 1.5f);
            
            cloud2.transform.parent = roadBlockGame[blockNumberPointer].transform.GetChild(1);
        }
        
        // Places two items per block, at z offsets -100 and -200 inside it. randomCorner 0, 1 and
        // 2 pick obstacle prefabs 0, 1, 2 in the fixed lanes x 4, 0 and -4. Values 3 to 7 pick
        // energy prefabs 3 to 7 in the lane given by the first Range(0, 3): 0 is x -4, 1 is x 0, 2
        // is x 4. roadObstacle needs eight entries.
        for (int d = 0; d < 2; d++)
        {
            int randomObsticle = UnityEngine.Random.Range(0, 3);
            int randomObsticlePos = randomObsticle * 4;
            int randomCorner = UnityEngine.Random.Range(0, 8);
            float fuelHeight = 0;
            
            // Every third block's second item is forced to prefab 3, the first energy case below,
            // so blocks 3, 6, 9 and so on each carry one.
            if (blockNumber % 3 == 0 && d == 1)
            {
                randomCorner = 3;
            }
            
            int randomPrefab = 0;
            
            if (randomCorner == 0)
            {
                randomObsticle = 2;
                randomPrefab = 0;
            }
            if (randomCorner == 1)
            {
                randomObsticle = 1;
                randomPrefab = 1;
            }
            if (randomCorner == 2)
            {
                randomObsticle = 0;
                randomPrefab = 2;
            }
            
            // Energy Shake pos
            if (randomCorner == 3)
            {
                randomCorner = 9;
                randomPrefab = 3;
            }
            // Energy Vertical
            if (randomCorner == 4)
            {
                randomCorner = 9;
                randomPrefab = 4;
                // The only prefab lifted off the road, by 0.01.
                fuelHeight = 0.01f;
            }
            // Energy Goalpost
            if (randomCorner == 5)
            {
                randomCorner = 9;
                randomPrefab = 5;
            }
            // Energy Sides
            if (randomCorner == 6)
            {
                randomCorner = 9;
                randomPrefab = 6;
            }
            // Energy Rombo
            if (randomCorner == 7)
            {
                randomCorner = 9;
                randomPrefab = 7;
            }
            
            randomObsticlePos = 4 - UnityEngine.Random.Range(0, 3) * 4;
            if (randomObsticle == 0)
            {
                randomObsticlePos = -4;
            }
            if (randomObsticle == 1)
            {
                randomObsticlePos = 0;
            }
            if (randomObsticle == 2)
            {
                randomObsticlePos = 4;
            }
            // Block 0 gets no items.
            if (blockNumber != 0)
            {
                // Example: for block 5, items land at z -1100 for d 0 and -1200 for d 1.
                GameObject obsticle = (GameObject)GameObject.Instantiate(roadObstacle[randomPrefab], new Vector3(randomObsticlePos, fuelHeight, -d * 100 - 100 - 200 * blockNumber), Quaternion.identity);
                
                obsticle.transform.parent = roadBlockGame[blockNumberPointer].transform.GetChild(1);
            }
        }
        
        // A transition type lasts one block. After it is placed, 3 and 8 continue as base 1, 4 and
        // 6 as base 2, and 5 and 7 as base 0.
        if (blockTypeNext == 3 || blockTypeNext == 8)
        {
            blockTypeNext = 1;
        }
        if (blockTypeNext == 4 || blockTypeNext == 6)
        {
            blockTypeNext = 2;
        }
        if (blockTypeNext == 5 || blockTypeNext == 7)
        {
            blockTypeNext = 0;
        }
        
        // Trace from the start (type 0, counter 0): blocks 0 to 3 are type 0, block 4 is
        // transition 3, and blocks 5 to 7 are type 1. Block 8 is transition 6, after which base 2
        // follows.
        if (blockTypeNextRepeat < 3)
        {
            blockTypeNextRepeat++;
        }
        else
        {
            int randomNextBlock = UnityEngine.Random.Range(0, 2);
            
            if (randomNextBlockStart == 0)
            {
                randomNextBlock = 0;
                randomNextBlockStart++;
            }
            else if (randomNextBlockStart == 1)
            {
                randomNextBlock = 1;
                randomNextBlockStart++;
            }
            
            // From base 0 a transition leads to 1 (via 3) or 2 (via 4). From 1 it leads to 0 (via
            // 5) or 2 (via 6). From any other type it leads to 0 (via 7) or 1 (via 8).
            if (blockTypeNext == 0)
            {
                if (randomNextBlock == 0)
                {
                    blockTypeNext = 3;
                }
                else
                {
                    blockTypeNext = 4;
                }
            }
            else if (blockTypeNext == 1)
            {
                if (randomNextBlock == 0)
                {
                    blockTypeNext = 5;
                }
                else
                {
                    blockTypeNext = 6;
                }
            }
            else
            {
                if (randomNextBlock == 0)
                {
                    blockTypeNext = 7;
                }
                else
                {
                    blockTypeNext = 8;
                }
            }
            blockTypeNextRepeat = 0;
        }
    }
    
    public virtual void energyHit()
    {
        audio.PlayOneShot(soundEnergy);
    }
    
    public virtual void obstacleHit()
    {
        // Update raises pitch back from 0.1 while the car is on the road. The collision has
        // already taken 0.2 off the bar, so when the bar is no longer above 0 the hit sound is
        // skipped and the game-over sound plays instead.
        EngineAudioSource.pitch = 0.1f;
        
        if (MenuGameScript.barDisplay > 0)
        {
            audio.PlayOneShot(soundHitObstacle);
        }
        // Plays the smoke effect on every obstacle hit, even one that ends the game.
        particleSmoke.Play();
    }
    
    /// <summary>
    /// Steps this object's AudioSource volume from 0.9 down to 0.1, waiting half a second after
    /// each step (4.5 s in all). It then loads "GameplayScene" by name.
    /// </summary>
    public virtual IEnumerator FadeOutSoundAndLoadLevel(int loadLevel)
    {
        for (int i = 9; i > 0; i--)
        {
            audio.volume = i * 0.1f;
            yield return new WaitForSeconds(0.5f);
        }
        
        Application.LoadLevel("GameplayScene");
    }
}
