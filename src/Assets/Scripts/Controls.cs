/*
 * Runs a one-tap platform-jumping game on the player object. While the input is held, jumpPower
 * charges from 200 toward a 650 cap, and on release an up-and-right force goes to the player's
 * Rigidbody2D. A collision after a jump snaps the player to that platform and moves the off-screen
 * platform ahead by a random gap, with a random width that narrows as the score rises. It then
 * starts a camera glide and adds a point. Dropping below y -4.5 ends the run once (high score,
 * death counters, analytics, banner ad), and OnGUI switches from the charge bar to the game-over
 * screen.
 */
using Facebook.MiniJSON;
using System;
using UnityEngine;

public class Controls : MonoBehaviour
{

    /// <summary>
    /// Reset to minJumpPower on each scoring landing. Update adds 10 per held frame and clamps to
    /// maxJumpPower at the end of the frame.
    /// </summary>
    public float jumpPower = minJumpPower;
    const float minJumpPower = 200f;
    const float maxJumpPower = 650f;

    public Transform player;
    /// <summary>
    /// Set once in Start to a quarter of the screen size. Every GUI rect multiplies its X, Y and
    /// size fields by these, so the layout scales with resolution.
    /// </summary>
    float width;
    float height;
    float tempJumpPower;

    /// <summary>
    /// All X/Y/SizeX/SizeY layout fields are in quarter-screen units. For example, chargeBarX 1.5
    /// on a 1080-pixel-wide screen places the bar at 405 px.
    /// </summary>
    public float chargeBarX;
    public float chargeBarY;
    public float chargeBarSizeX;
    public float chargeBarSizeY;

    public float scoreX;
    public float scoreY;

    public float gameoverX;
    public float gameoverY;
    public float gameoverSizeX;
    public float gameoverSizeY;

    public float mainMenuX;
    public float mainMenuY;
    public float mainMenuSizeX;
    public float mainMenuSizeY;

    public float retryX;
    public float retryY;
    public float retrySizeX;
    public float retrySizeY;

    public float gradientBarX;
    public float gradientBarY;
    public float gradientBarSizeX;
    public float gradientBarSizeY;
    /// <summary>
    /// The bar height is this factor times a quarter screen height times the charge fraction. It
    /// runs from 0 at 200 power to -1.4 quarter-heights at 650.
    /// </summary>
    float gradientMax = -1.4f;

    public GUIStyle scoreStyle;
    public GUIStyle mainMenuStyle;
    public GUIStyle retryStyle;
    public GUIStyle slider;
    public GUIStyle gameOverScoreStyle;
    public GUIStyle fbShareBtn;
    public GUIStyle tutorialFontStyle;

    public Texture2D _slider;
    public Texture2D gradient;

    Animator _animator;

    bool isReady = true;
    /// <summary>
    /// True from release until the next collision. It blocks further charging and is what makes a
    /// collision count as a landing.
    /// </summary>
    bool hasJumped;
    /// <summary>
    /// Set on landing. Update then glides the camera each frame until cameraMovement reaches 1.
    /// </summary>
    bool moveCameraView;

    bool gameover;
    /// <summary>
    /// Latches the death handling so it runs only on the first frame below the threshold, not on
    /// every frame while falling.
    /// </summary>
    bool callOnce;

    bool callOnce2;

    bool fbLoggedIn;

    /// <summary>
    /// Caches codeString, so the random parts of the score code are drawn once instead of on every
    /// OnGUI call.
    /// </summary>
    bool hasComputed;

    bool startJumpAnimation;
    float cameraMovement;

    /// <summary>
    /// Three platforms rotate roles. _currentPlatform is the one being left, _targetPlatform the
    /// one just landed on, and _unseenPlatform the one recycled ahead.
    /// </summary>
    Transform _targetPlatform;
    Transform _currentPlatform;
    Transform _unseenPlatform;

    public int score;
    public Texture2D chosenCharacterTexture;
    public float charGameOverX;
    public float charGameOverY;
    public float charGameOverSizeX;
    public float charGameOverSizeY;

    public float gameOverScoreX;
    public float gameOverScoreY;
    public float gameOverScoreSizeX;
    public float gameOverScoreSizeY;

    public float fbShareBtnX;
    public float fbShareBtnY;
    public float fbShareBtnSizeX;
    public float fbShareBtnSizeY;

    public float scoreCodeX;
    public float scoreCodeY;
    public float scoreCodeSizeX;
    public float scoreCodeSizeY;

    /// <summary>
    /// Only the y components are used, to tell rising from falling in the staged animation.
    /// </summary>
    public bool isMovingUpward;
    public Vector3 LastPOS;
    public Vector3 NextPOS;

    public bool isTutorial = true;
    public float tutorialX;
    public float tutorialY;
    public float tutorialSizeX;
    public float tutorialSizeY;

    /// <summary>
    /// Selects the animator parameter style: 1 drives a bool "Jump", 3 drives an integer stage from
    /// 0 to 3. loadCharacter sets 3 only for character 4.
    /// </summary>
    int frameJumps = 1;

    AudioSource _audio;
    public AudioClip jumpClip;
    public AudioClip deathClip;

    int selectedCharacter;

    Analyzer analytics;

    SaveData save;
    /// <summary>
    /// Multiplied by a quarter of the screen width in setFontSizes to give pixel font sizes.
    /// </summary>
    public float scoreFontSize;
    public float codeFontSize;
    public float tutorialFontSize;

    FacebookScript fb;

    void Awake()
    {
        analytics = GetComponent<Analyzer>();

        // Registered in Awake so analytics already exists when the callback fires. Only
        // LogType.Exception entries are forwarded, with their stack trace.
        Application.RegisterLogCallback(HandleException);
    }

    void HandleException(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception)
        {
            analytics.logEvent(Analyzer.EventType.EXCEPTION, 0, stackTrace);
        }
    }

    void setFontSizes()
    {
        // Screen.width / 4 is integer division. A 1080-wide screen gives 270, and a scoreFontSize
        // of 0.5 then gives a 135-pixel font.
        scoreStyle.fontSize = (int) (Screen.width / 4 * scoreFontSize);
        gameOverScoreStyle.fontSize = (int) (Screen.width / 4 * codeFontSize);
        tutorialFontStyle.fontSize = (int) (Screen.width / 4 * tutorialFontSize);
    }

    // Use this for initialization
    void Start()
    {
        fb = GetComponent<FacebookScript>();

        _audio = GetComponent<AudioSource>();
        adjustVolume();
       
        // Integer division happens before the float conversion, so a width of 1366 gives 341, not
        // 341.5.
        width = Screen.width / 4;
        height = Screen.height / 4;
        _animator = GetComponent<Animator>();

        // Relies on objects named Platform1 and Platform3 in the scene. The third platform only
        // enters the rotation as a collision target.
        _currentPlatform = GameObject.Find("Platform1").transform;
        _unseenPlatform = GameObject.Find("Platform3").transform;

        // Keeps this body from rotating on contact.
        GetComponent<Rigidbody2D>().fixedAngle = true;

        // The banner stays hidden during play and is shown in Update on death.
        Ads.bannerView.Hide();

        save = GetComponent<SaveData>();

        // A missing key reads as 0, which selects the first character.
        selectedCharacter = PlayerPrefs.GetInt("Selected Character");
        Debug.Log("Select character: " + selectedCharacter);
        loadCharacter();
        tutorial();
	}

    void adjustVolume()
    {
        // Only 0 and 1 change the volume; any other stored value leaves the AudioSource as it is.
        int muteValue = PlayerPrefs.GetInt("Mute");

        if (muteValue == 0)
        {
            _audio.volume = 1;
        }

        if (muteValue == 1)
        {
            _audio.volume = 0;
        }
    }

    void tutorial()
    {
        // Sets the flag only when the pref is 0, which is also the default for a missing key. With
        // 1, the flag keeps its initial value.
        if (PlayerPrefs.GetInt("Tutorial") == 0)
        {
            isTutorial = true;
        }
    }

    string codeString = string.Empty;

    /// <summary>
    /// Worked example for score 4: cypher goes 4, then 7, then 7+3&gt;9 gives 2, so the code is "4"
    /// + "Y" + "D" + 2..5, e.g. "4YD3". For 37 it is "D" + "3" + 2..5 + "E" or "D". Zero gives
    /// "0000". Above 99, one of the four special words is picked. Integer Random.Range excludes its
    /// max.
    /// </summary>
    String scoreToCode(int score)
    {
        if (!hasComputed)
        {
            hasComputed = true;

            string[] letters = { "T", "E", "D", "D", "Y", "B", "I", "R", "D", "!" };
            string[] special = { "9999", "L33T", "POW3R", "H@RD" };

            int cypher = score;
            if (cypher <= 9)
            {
                cypher += 3;
                if (cypher + 3 > 9)
                {
                    cypher -= 5;
                }
                else if (cypher - 3 < 0)
                {
                    cypher += 7;
                }
            }

            if (score == 0)
            {
                codeString = "0000";
            }
            else if (score <= 9)
            {
                codeString = score.ToString() + letters[score] + letters[cypher] + UnityEngine.Random.Range(2, 6);
            }
            else if (score <= 99)
            {
                codeString = letters[score / 10] + (score / 10).ToString() + UnityEngine.Random.Range(2, 6) + letters[UnityEngine.Random.Range(1, 3)];
            }
            else if (score > 99)
            {
                int word = UnityEngine.Random.Range(0, 4);
                codeString = special[word];
            } 
        }

        // hasComputed is only cleared by a scene reload, which both game-over buttons and the R
        // key trigger.
        return codeString;
    }

    void OnGUI()
    {
        // Recomputed on every GUI event, so font sizes follow screen size changes.
        setFontSizes();

        if (gameover)
        {

            // The share button appears only after at least one point. The score is handed to the
            // Facebook script before InitializeFB.
            if (score > 0)
            {
                if (GUI.Button(new Rect(width * fbShareBtnX, height * fbShareBtnY, width * fbShareBtnSizeX, height * fbShareBtnSizeY), string.Empty, fbShareBtn))
                {
                    fb.score = score;
                    fb.InitializeFB();
                }
            }
            GUI.Label(new Rect(width * scoreCodeX, height * scoreCodeY, width * scoreCodeSizeX, height * scoreCodeSizeY), "CODE: " + scoreToCode(score), gameOverScoreStyle);
            GUI.Label(new Rect(width * gameOverScoreX, height * gameOverScoreY, width * gameOverScoreSizeX, height * gameOverScoreSizeY), "YOUR SCORE WAS " + score.ToString(), gameOverScoreStyle);

            // The text is empty, so only the style's own background is drawn.
            GUI.Label(new Rect(width * gameoverX, height * gameoverY, width * gameoverSizeX, height * gameoverSizeY), string.Empty, scoreStyle);

            GUI.DrawTexture(new Rect(width * charGameOverX, height * charGameOverY, width * charGameOverSizeX, height * charGameOverSizeY), chosenCharacterTexture);

            if (GUI.Button(new Rect(width * mainMenuX, height * mainMenuY, width * mainMenuSizeX, height * mainMenuSizeY), string.Empty, mainMenuStyle))
            {
                // Both buttons hide and destroy the banner and dispose analytics before leaving
                // the scene.
                Ads.bannerView.Hide();
                Ads.bannerView.Destroy();
                analytics.Dispose();
                Application.LoadLevel("Main Menu");
            }

            if (GUI.Button(new Rect(width * retryX, height * retryY, width * retrySizeX, height * retrySizeY), string.Empty, retryStyle))
            {
                Ads.bannerView.Hide();
                Ads.bannerView.Destroy();
                analytics.Dispose();
                Application.LoadLevel("Gameplay");
            }

        }
        else
        {
            // height and width is for aspect ratio
            GUI.DrawTexture(new Rect(width * chargeBarX, height * chargeBarY, width * chargeBarSizeX, height * chargeBarSizeY), _slider);
            // Worked example: at 425 power the fraction is (425-200)/450 = 0.5, so the height is a
            // quarter screen height times -0.7.
            GUI.DrawTexture(new Rect(width * gradientBarX, height * gradientBarY, width * gradientBarSizeX, height * gradientMax * ((jumpPower - minJumpPower) / (maxJumpPower - minJumpPower))), gradient);
            GUI.Label(new Rect(width * scoreX, height * scoreY, 0, 0), score.ToString(), scoreStyle);
        }

        if (isTutorial)
        {
            // Drawn over either screen for as long as the flag is set.
            GUI.Label(new Rect(width * tutorialX, height * tutorialY, 0, 0), "TAP AND HOLD ANYWHERE TO JUMP", tutorialFontStyle);
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Falling below y -4.5 is the only death condition.
        if (transform.position.y <= -4.5f && !callOnce)
        {
            callOnce = true;
            // Saves only on a strict improvement over the stored high score.
            int highScore = save.loadHighScore();
            if (score > highScore)
            {
                save.save(this);
                 
                analytics.logEvent(Analyzer.EventType.HIGH_SCORE, score, string.Empty);
            }
            _audio.PlayOneShot(deathClip);

            int savedDeathCount = PlayerPrefs.GetInt("Total Death Count");
            savedDeathCount += 1;
            PlayerPrefs.SetInt("Total Death Count", savedDeathCount);

            //for every playthrough
            int deathsOnPlaythrough = PlayerPrefs.GetInt("Playthrough Deaths", savedDeathCount);
            deathsOnPlaythrough += 1;
            PlayerPrefs.SetInt("Playthrough Deaths", deathsOnPlaythrough);

            analytics.logEvent(Analyzer.EventType.DEATH, score, string.Empty);
            analytics.logEvent(Analyzer.EventType.DEATH_COUNT, savedDeathCount, string.Empty);
            analytics.logEvent(Analyzer.EventType.FAIL_COUNT, deathsOnPlaythrough, string.Empty);
            Ads.bannerView.Show();

            gameover = true;
        }

        // Charging needs the player to be grounded, alive, and past the tutorial.
        if (!hasJumped && isReady && !gameover && !isTutorial)
        {
            
            if (frameJumps == 1)
            {
                // In bool mode, the jump flag is cleared on every grounded frame, ready for the
                // next release.
                _animator.SetBool("Jump", false);
            }
            else if (frameJumps == 3)
            {
                _animator.SetInteger("Jump", 0);
            }

            if (Input.GetButton("Jump") || Input.GetKey(KeyCode.Mouse0))
            { 
                jumpPower += 10;
            }

            // A mouse jump fires on the frame the button goes up. The Jump button fires on the
            // first frame it is held, so it jumps at 210 after a single increment.
            if (Input.GetButton("Jump") || Input.GetKeyUp(KeyCode.Mouse0))
            {
                _audio.PlayOneShot(jumpClip);

                if (frameJumps == 1)
                {
                    _animator.SetBool("Jump", true);
                }
                else if (frameJumps == 3)
                {
                    Debug.Log("Jump 1");
                    _animator.SetInteger("Jump", 1);

                    // startJumpAnimation enables the airborne stage-tracking branch below, in
                    // three-stage mode only.
                    tempJumpPower = jumpPower;
                    startJumpAnimation = true;
                }

                hasJumped = true;

               // In local axes the force is (jumpPower/2, jumpPower); at 400 power that is (200,
               // 400).
               player.GetComponent<Rigidbody2D>().AddRelativeForce(Vector2.up * jumpPower + Vector2.right * (jumpPower/2));

            }
        }
        else if (isTutorial)
        {
            // Dismissing the tutorial is saved to PlayerPrefs. Charging starts the next frame, so
            // holding the dismissing tap keeps charging, and releasing it jumps.
            if (Input.GetButton("Jump") || Input.GetKeyDown(KeyCode.Mouse0))
            {
               
                 isTutorial = false;
                 PlayerPrefs.SetInt("Tutorial", 1);
               
            }
            
        }
        else if (startJumpAnimation)
        {

            // Compares this frame's y with the last: rising sets stage 1 and falling sets stage 2.
            // Below y 2.2, stage 3 overrides both in the same frame.
            NextPOS.y = transform.position.y;
            if (LastPOS.y < NextPOS.y) {
                isMovingUpward = true;
                _animator.SetInteger("Jump", 1);
            }
            else if (LastPOS.y > NextPOS.y) {
                isMovingUpward = false;
                Debug.Log("Jump 2");
                _animator.SetInteger("Jump", 2);
            }


            if (transform.position.y - 2f < 0.2f)
            {
                Debug.Log("Jump 3:");
                _animator.SetInteger("Jump", 3);
            }
            
            LastPOS.y = NextPOS.y;

        }

       if (moveCameraView)
       {

            // Each frame the camera moves 60% of the remaining distance toward 6.323456 units past
            // the target's right edge. With cameraMovement rising 0.2 per frame, the glide lasts
            // about five frames and covers roughly 99% (1 - 0.4^5).
            GameObject mainCamera = Camera.main.gameObject;

            Vector3 currentMainCameraPos = mainCamera.transform.position;
            Vector3 targetMainCameraPos = new Vector3(_targetPlatform.GetComponent<Renderer>().bounds.max.x + 6.323456f, currentMainCameraPos.y, currentMainCameraPos.z);


            cameraMovement += 0.2f;
            mainCamera.transform.position = Vector3.Lerp(currentMainCameraPos, targetMainCameraPos, 0.6f);
           
            if (cameraMovement >= 1)
           {
               moveCameraView = false;
               // Rotates roles: the platform just left becomes the one to recycle next landing.
               _unseenPlatform = _currentPlatform;
               _currentPlatform = _targetPlatform;
               cameraMovement = 0f;
               
           }
       }

        // The E key jumps at the current power without charging or sound. The R key reloads the
        // current scene.
        if (Input.GetKeyDown(KeyCode.E))
        {
            hasJumped = true;
            player.GetComponent<Rigidbody2D>().AddRelativeForce(Vector2.up * jumpPower + Vector2.right * (jumpPower / 2));
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            Application.LoadLevel(Application.loadedLevel);
        }

        if (jumpPower > maxJumpPower)
        {
            jumpPower = maxJumpPower;
        }
        
      }

    void resetAnimation()
    {
        // Only three-stage mode needs a reset here; bool mode clears its flag on the next grounded
        // frame in Update.
        if (frameJumps == 3)
        {
            _animator.SetInteger("Jump", 0);
        }
        
    }

   void OnCollisionEnter2D(Collision2D col)
   {
        // Runs on every contact, jumping or not, so the player stops dead instead of sliding or
        // bouncing.
        GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        GetComponent<Rigidbody2D>().angularDrag = 0f;
            
       // Only a contact after a jump scores, so resting contact before the first jump adds
       // nothing.
       if (hasJumped)
       {
           resetAnimation();
            jumpPower = minJumpPower;
           hasJumped = false;
           startJumpAnimation = false;
           // The collided object must have a Renderer, since its bounds place both the player and
           // the camera.
           _targetPlatform = col.transform;
           movePlayerToPlatform();
           moveUnseenPlatform();
           moveCameraView = true;
           // Incremented after moveUnseenPlatform, so the narrowing uses the score from before
           // this landing.
           score += 1;
       } 
       

   }

    void moveBackground()
    {
        Debug.Log("Background move");
    }

   void movePlayerToPlatform()
   {
       // Snaps to the horizontal center of the platform's render bounds at a fixed height of 0.4,
       // keeping z.
       transform.position = new Vector3(_targetPlatform.GetComponent<Renderer>().bounds.center.x, 0.4f,transform.position.z);
    }

    
    void moveUnseenPlatform()
    {
        float standardScale = 2.5f;
        float widthChangeValue = 0.2f;
        float initialSmallestScale = 0.3f;
        float newSmallestScale;

        // Worked example: at score 14, RoundToInt(1.4) = 1 gives 2.5 - 0.3 = 2.2. At score 80 the
        // value is 0.1, which is clamped up to 0.2.
        newSmallestScale = standardScale - (initialSmallestScale * Mathf.RoundToInt(score / 10f));
        if (newSmallestScale < widthChangeValue)
        {
            newSmallestScale = widthChangeValue;
        }

        // Integer overload, so the gap is a whole number from 3 to 14. The width uses the float
        // overload between the shrinking minimum and 2.5.
        float randomX = UnityEngine.Random.Range(3, 15);
        float randomWidth = UnityEngine.Random.Range(newSmallestScale, standardScale);
       _unseenPlatform.position = new Vector3(_targetPlatform.position.x + randomX, _targetPlatform.position.y, _targetPlatform.position.z);
       _unseenPlatform.localScale = new Vector3(randomWidth, _unseenPlatform.localScale.y, _unseenPlatform.localScale.z);
    }

    private void loadCharacter()
    {
        string characterPath = "Characters/";
        string animatorPath = "Animators/";

        // Each index swaps in an animator, a sprite and the game-over texture from Resources. Any
        // index outside 0-5 keeps what the scene already has.
        if (selectedCharacter == 0)
        {
            gameObject.GetComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(animatorPath + "Jumping Man/Jumping Man");
            gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(characterPath + "Main Character/Jumping man 128px");
            chosenCharacterTexture = Resources.Load<Texture2D>(characterPath + "Main Character/Jumping man 128px");
            
        }
        else if (selectedCharacter == 1)
        {
            gameObject.GetComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(animatorPath + "Monstars/Monstars");
            gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(characterPath + "Developers/Alex Stand");
            chosenCharacterTexture = Resources.Load<Texture2D>(characterPath + "Developers/Alex Stand");
        }
        else if (selectedCharacter == 2)
        {
            gameObject.GetComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(animatorPath + "TeddyBird/TeddyBird");
            gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(characterPath + "Developers/Robin Stand");
            chosenCharacterTexture = Resources.Load<Texture2D>(characterPath + "Developers/Robin Stand");
        }
        else if (selectedCharacter == 3)
        {
            gameObject.GetComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(animatorPath + "Pewds/Pewds");
            gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(characterPath + "Pewds/pewds stand");
            chosenCharacterTexture = Resources.Load<Texture2D>(characterPath + "Pewds/pewds stand");
            
        }
        else if (selectedCharacter == 4)
        {
            gameObject.GetComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(animatorPath + "Barns/Barns");
            gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(characterPath + "Barns/Barns JumpA");
            chosenCharacterTexture = Resources.Load<Texture2D>(characterPath + "Barns/Barns JumpA");
            // The only character using the integer stage animation.
            frameJumps = 3;
        }
        else if (selectedCharacter == 5)
        {
            // Changes only the sprite, leaving the animator and chosenCharacterTexture as set on
            // the object.
            gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(characterPath + "Slime/SlimeA");
        }

    }

}
