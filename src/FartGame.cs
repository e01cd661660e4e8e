/*
 * Runs a Simon-style memory game: after an animated intro, the monster demonstrates a run of
 * colour-coded sounds and the player must tap the green, red, blue and yellow buttons in the same
 * order. Update drives everything from a few flags: playingGame and playersTurn choose between
 * demonstrating and reading taps, slidingText pauses play while a compliment slides across, and
 * playAgainMenu handles the game-over choices. StartGame and ReplayGame reset state, coroutines
 * perform the intro, compliment and fade-out, and StartSequence begins each round one note longer
 * than the last. QuitGame restores the home screen and hands off to FadeGameOut.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class FartGame : MonoBehaviour {

    public static FartGame inst;

    /// <summary>
    /// background is the spinning intro layer; background2 is the play backdrop that fades in over
    /// it and fades out in FadeGameOut.
    /// </summary>
    [SerializeField] private GameObject background;
    [SerializeField] private GameObject background2;

    [SerializeField] private GameObject coloredSpiral1;
    [SerializeField] private GameObject coloredSpiral2;
    [SerializeField] private GameObject whiteSpiral;
    [SerializeField] private GameObject compliment;

    [SerializeField] private GameObject red;
    [SerializeField] private GameObject yellow;
    [SerializeField] private GameObject blue;
    [SerializeField] private GameObject green;

    [SerializeField] private TextMesh score;

    /// <summary>
    /// Game-over menu pieces; while they are shown, the Blue button replays and the Green button
    /// exits.
    /// </summary>
    [SerializeField] private GameObject play;
    [SerializeField] private GameObject again;
    [SerializeField] private GameObject or;
    [SerializeField] private GameObject exit;

    /// <summary>
    /// Length of the current round. StartGame and ReplayGame set it to 2 and StartSequence adds one
    /// before play, so the first round has three notes, the next four, and so on.
    /// </summary>
    private int maxStepCount = 3;
    /// <summary>
    /// Index of the next note to demonstrate or the next tap expected; reset to 0 whenever control
    /// passes between demo and player.
    /// </summary>
    private int stepCount = 0;

    private const float maxTimeBetweenSounds = 0.7f;
    /// <summary>
    /// Fades start at 1.25 but alpha is clamped to 1, so a lit button stays fully opaque briefly
    /// before it fades; see SetButtonAlpha.
    /// </summary>
    private const float maxButtonFadeIn = 1.25f;
    /// <summary>
    /// One point per correct tap, kept across rounds until a new game starts.
    /// </summary>
    private int currentPoints = 0;
    private int completedSequences = 0;
    /// <summary>
    /// Colour codes: 1 green, 2 red, 3 blue, 4 yellow, used for the demo animation names and for
    /// matching taps.
    /// </summary>
    private System.Collections.Generic.List<int> sequence = new System.Collections.Generic.List<int>();
    /// <summary>
    /// Seconds without a touch during the player's turn; more than 10 ends the game.
    /// </summary>
    private float inactiveTimer = 0.0f;
    /// <summary>
    /// Counts down to the next demonstrated note.
    /// </summary>
    private float timeBetweenSounds = 0.0f;
    private float yellowFade;
    private float redFade;
    private float blueFade;
    private float greenFade;

    /// <summary>
    /// True from the end of the intro until a wrong tap or a quit.
    /// </summary>
    private bool playingGame;
    private bool playAgainMenu = false;
    private bool slidingText = false;
    /// <summary>
    /// False while the monster demonstrates, true while taps are being matched.
    /// </summary>
    private bool playersTurn = false;
    /// <summary>
    /// Counts down the pop-in time of the game-over menu; menu taps are ignored until it reaches
    /// zero.
    /// </summary>
    private float openingPlayAgainTimer = 0.0f;

    private Vector3 scoreNormalScale = new Vector3(0.07076558f, 0.07076558f, 0.07076558f);
    private float scoreBulge = 1.05f;

    /// <summary>
    /// Loaded from PlayerPrefs by SetReward, defaulting to 2 when no value is stored.
    /// </summary>
    [HideInInspector] public int stepReward = 2;

    private void Awake() {
        inst = this;
    }

    // Use this for initialization
    void Start () {
        // Zero scale hides the game until PlayOpenSequence scales it up; with the colliders off,
        // the buttons can't be hit outside a game.
        transform.localScale = Vector3.zero;
        transform.localPosition = Vector3.zero;

        green.collider.enabled = false;
        red.collider.enabled = false;
        blue.collider.enabled = false;
        yellow.collider.enabled = false;

        SetReward();
    }
	
    private void AddRandomSound() {
        // Random.Range with int arguments excludes the upper bound, so this picks a code from 1 to
        // 4.
        sequence.Add(Random.Range(1, 5));

        timeBetweenSounds = maxTimeBetweenSounds;
    }

    /// <summary>
    /// Decays each lit button's fade and writes its clamped alpha. While playing, the step is 2 per
    /// second, so a fade of 1.25 spends 0.125 s at full opacity and then 0.5 s reaching zero;
    /// outside play the rate is 3, about 0.42 s in all. Buttons already at 0 are left untouched.
    /// </summary>
    private void SetButtonAlpha(float targetAlpha) {
        float step = Time.deltaTime * 2f;
        if (!playingGame) {
            step = Time.deltaTime * 3f;
        }

        if (greenFade > 0f) {
            greenFade = Mathf.Clamp(greenFade - step, 0f, maxButtonFadeIn);
            green.renderer.material.color = new Color(1f, 1f, 1f, Mathf.Clamp(greenFade, 0f, 1f));
        }

        if (redFade > 0f) {
            redFade = Mathf.Clamp(redFade - step, 0f, maxButtonFadeIn);
            red.renderer.material.color = new Color(1f, 1f, 1f, Mathf.Clamp(redFade, 0f, 1f));
        }

        if (blueFade > 0f) {
            blueFade = Mathf.Clamp(blueFade - step, 0f, maxButtonFadeIn);
            blue.renderer.material.color = new Color(1f, 1f, 1f, Mathf.Clamp(blueFade, 0f, 1f));
        }

        if (yellowFade > 0f) {
            yellowFade = Mathf.Clamp(yellowFade - step, 0f, maxButtonFadeIn);
            yellow.renderer.material.color = new Color(1f, 1f, 1f, Mathf.Clamp(yellowFade, 0f, 1f));
        }
    }

    // Update is called once per frame
    void Update () {
        // Nothing advances while the compliment slides across or once a game has ended.
        if (playingGame && !slidingText) {
            if (!playersTurn) {
                timeBetweenSounds -= Time.deltaTime;

                // Each time the gap runs out one note is demonstrated; when stepCount reaches the
                // round length, control passes to the player instead.
                if (timeBetweenSounds <= 0f) {
                    if (stepCount >= maxStepCount) {
                        playersTurn = true;
                        stepCount = 0;
                    }
                    else {
                        // After this append the list holds at least stepCount + 1 entries, so the
                        // read below is in range.
                        if (sequence.Count >= stepCount) {
                            AddRandomSound();
                        }
                        // Plays the monster animation named after the colour code, then lights the
                        // matching button.
                        MonsterAnimator.Instance.PlayAnim("Fart" + sequence[stepCount], true);

                        switch (sequence[stepCount]) {
                            case 1:
                                greenFade = maxButtonFadeIn;
                                break;
                            case 2:
                                redFade = maxButtonFadeIn;
                                break;
                            case 3:
                                blueFade = maxButtonFadeIn;
                                break;
                            case 4:
                                yellowFade = maxButtonFadeIn;
                                break;
                        }

                        stepCount++;
                    }
                }
            }
            else {
                // Taps are read only when isTouched is false; getObjectTouched gives the name of
                // the object hit, and names other than the four buttons are ignored.
                if (!TouchManager.Inst.isTouched()) {
                    string touch = TouchManager.Inst.getObjectTouched(Camera.main);
                    switch (touch) {
                        case "Green":
                            greenFade = maxButtonFadeIn;
                            SoundManager.Instance.PlaySound("FastFart1");
                            // A correct tap scores and advances; a wrong one ends the game at once
                            // through PromptRetry, which clears playingGame.
                            if (sequence[stepCount] == 1) {
                                currentPoints++;
                                score.text = "Score: " + currentPoints;
                                UsefulFunctions.PopOpen(score.gameObject, scoreNormalScale, scoreBulge, 0.32f);
                                stepCount++;
                            }
                            else {
                                PromptRetry();
                            }
                            break;
                        case "Red":
                            redFade = maxButtonFadeIn;
                            SoundManager.Instance.PlaySound("FastFart2");
                            if (sequence[stepCount] == 2) {
                                currentPoints++;
                                score.text = "Score: " + currentPoints;
                                UsefulFunctions.PopOpen(score.gameObject, scoreNormalScale, scoreBulge, 0.32f);
                                stepCount++;
                            }
                            else {
                                PromptRetry();
                            }
                            break;
                        case "Blue":
                            blueFade = maxButtonFadeIn;
                            SoundManager.Instance.PlaySound("FastFart3");
                            if (sequence[stepCount] == 3) {
                                currentPoints++;
                                score.text = "Score: " + currentPoints;
                                UsefulFunctions.PopOpen(score.gameObject, scoreNormalScale, scoreBulge, 0.32f);
                                stepCount++;
                            }
                            else {
                                PromptRetry();
                            }
                            break;
                        case "Yellow":
                            yellowFade = maxButtonFadeIn;
                            SoundManager.Instance.PlaySound("FastFart4");
                            if (sequence[stepCount] == 4) {
                                currentPoints++;
                                score.text = "Score: " + currentPoints;
                                UsefulFunctions.PopOpen(score.gameObject, scoreNormalScale, scoreBulge, 0.32f);
                                stepCount++;
                            }
                            else {
                                PromptRetry();
                            }
                            break;
                    }
                }

                // Round complete. SlideTextIn sets slidingText before its first yield, so the
                // guard at the top of Update stops this from firing again on later frames; the
                // coroutine ends by starting the next, longer round.
                if (stepCount == maxStepCount) {
                    completedSequences++;
                    StartCoroutine(SlideTextIn());
                    timeBetweenSounds = 1.5f;
                }
                // Any touch resets the idle timer, so only 10 s with no touch at all counts as
                // inactivity.
                if (TouchManager.Inst.isTouching()) {
                    inactiveTimer = 0f;
                }
                else {
                    inactiveTimer += Time.deltaTime;
                }
                if (inactiveTimer > 10f || TouchManager.Inst.hitBackButton) {
                    TouchManager.Inst.hitBackButton = false;
                    QuitGame();
                }
            }
        }
        else if (playAgainMenu) {
            openingPlayAgainTimer -= Time.deltaTime;
            // Menu input is accepted only once the menu has finished popping in.
            if (openingPlayAgainTimer <= 0f) {
                if (!TouchManager.Inst.isTouched()) {
                    string touch = TouchManager.Inst.getObjectTouched(Camera.main);
                    switch (touch) {
                        // On the game-over menu, Green exits and Blue plays again.
                        case "Green":
                            SoundManager.Instance.PlaySound("ButtonPress");
                            playAgainMenu = false;
                            QuitGame();
                            break;
                        case "Blue":
                            SoundManager.Instance.PlaySound("ButtonPress");
                            playAgainMenu = false;
                            StartCoroutine(ReplayGame());
                            break;
                    }
                }
                if (TouchManager.Inst.hitBackButton) {
                    playAgainMenu = false;
                    TouchManager.Inst.hitBackButton = false;
                    QuitGame();
                }
            }
        }
        // Covers the back button during the demonstration too, where the player's-turn check above
        // doesn't run.
        if (playingGame && TouchManager.Inst.hitBackButton) {
            TouchManager.Inst.hitBackButton = false;
            QuitGame();
        }
        // Runs every frame, so lit buttons keep fading even outside the game.
        SetButtonAlpha(0f);
    }

    public void SetReward() {
        stepReward = PlayerPrefs.GetInt("fartGameRewardCoins", 2);
    }

    /// <summary>
    /// Enters the game from the home screen: hides the top menu and bottom bar, stops the ambient
    /// snow or dust, resets all round state and starts the intro. PlayOpenSequence only calls
    /// StartSequence after its 2 s animation, so the resets below still take effect first, and
    /// maxStepCount 2 becomes 3 there.
    /// </summary>
    public void StartGame() {
        TopMenu.inst.Hide();
        UsefulFunctions.PopClose(TopMenu.inst.playButton);
        HomeGUI.Instance.LowerBottomBar();
        TempVariables.Instance.SetCurrentState(CurrentState.FARTING_SIMON);

        if (HomeGUI.Instance.isChristmas) {
            HomeGUI.Instance.snow1.Stop();
            HomeGUI.Instance.snow2.Stop();
            HomeGUI.Instance.snow3.Stop();
        }
        else {
            HomeGUI.Instance.worldDust.Stop();
            HomeGUI.Instance.worldDust2.Stop();
        }
        HomeGUI.Instance.LowerBottomBar();
        HomeGUI.Instance.SwitchMode(Mode.PLAY_GAME);
        playersTurn = false;
        inactiveTimer = 0f;
        sequence.Clear();
        StartCoroutine(PlayOpenSequence());
        stepCount = 0;
        maxStepCount = 2;
        currentPoints = 0;
        completedSequences = 0;
        green.collider.enabled = true;
        red.collider.enabled = true;
        blue.collider.enabled = true;
        yellow.collider.enabled = true;
        // Hides the game-over menu and the score; PlayOpenSequence pops the score back in.
        play.transform.localScale = Vector3.zero;
        again.transform.localScale = Vector3.zero;
        or.transform.localScale = Vector3.zero;
        exit.transform.localScale = Vector3.zero;
        score.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Restarts from the game-over menu without replaying the intro: resets the same state as
    /// StartGame, pops the menu away, shows a zero score and, after 0.5 s, begins a three-note
    /// round.
    /// </summary>
    private IEnumerator ReplayGame() {
        playersTurn = false;
        inactiveTimer = 0f;
        sequence.Clear();
        stepCount = 0;
        maxStepCount = 2;
        currentPoints = 0;
        completedSequences = 0;
        green.collider.enabled = true;
        red.collider.enabled = true;
        blue.collider.enabled = true;
        yellow.collider.enabled = true;
        UsefulFunctions.PopClose(play);
        UsefulFunctions.PopClose(again);
        UsefulFunctions.PopClose(or);
        UsefulFunctions.PopClose(exit);
        score.text = "Score: 0";
        UsefulFunctions.PopOpen(score.gameObject, score.transform.localScale, scoreBulge, 0.32f);

        yield return new WaitForSeconds(0.5f);
        playingGame = true;
        StartSequence();
    }

    /// <summary>
    /// Two-second intro driven by percent = timer / 2. The background grows to scale 3 while its
    /// spin angle (1 - percent)² × 1600 eases to 0, and background2 fades in at 3 alpha per second
    /// once percent reaches 0.55. The three spirals grow as 10 × percent², spin down, and fade from
    /// alpha 0.65 at percent 0.5 to 0 at about 0.6.
    /// </summary>
    private IEnumerator PlayOpenSequence() {
        transform.localScale = new Vector3(0.057f, 0.057f, 0.057f);

        background.renderer.material.color = Color.white;
        background.transform.localScale = Vector3.zero;
        background2.renderer.material.color = new Color(1f, 1f, 1f, 0f);
        UsefulFunctions.SetNewTexture(background, "_Project/Textures/Games/FartSimon/Simon_bg_00");

        coloredSpiral1.SetActive(true);
        coloredSpiral1.transform.localScale = Vector3.zero;
        coloredSpiral1.renderer.material.color = Color.white;

        coloredSpiral2.SetActive(true);
        coloredSpiral2.transform.localScale = Vector3.zero;
        coloredSpiral2.renderer.material.color = Color.white;

        whiteSpiral.SetActive(true);
        whiteSpiral.transform.localScale = Vector3.zero;
        whiteSpiral.renderer.material.color = Color.white;

        compliment.SetActive(false);

        SoundManager.Instance.PlaySound("WheelSpin");
        float timer = 0f;
        float maxTime = 2f;
        float percent;
        float scale;
        float fade;
        float snapBackAmount = 0f;
        do {
            timer += Time.deltaTime;
            percent = Mathf.Clamp(timer / maxTime, 0f, 1f);

            scale = percent * 3f;
            background.transform.localScale = new Vector3(scale, scale, scale);
            background.transform.localEulerAngles = new Vector3(0f, (1f - percent) * (1f - percent) * 1600f - snapBackAmount, 0f);
            if (percent >= 0.55f) {
                if (background2.renderer.material.color.a < 1f) {
                    background2.renderer.material.color = new Color(1f, 1f, 1f, Mathf.Clamp(background2.renderer.material.color.a + Time.deltaTime * 3f, 0f, 1f));
                }
            }

            scale = 10f * percent * percent;
            coloredSpiral1.transform.localEulerAngles = new Vector3(0f, (1f - percent) * 1500f, 0f);
            coloredSpiral1.transform.localScale = new Vector3(scale, scale, scale); 
            
            coloredSpiral2.transform.localEulerAngles = new Vector3(0f, (1f - percent) * 1000f, 0f);
            coloredSpiral2.transform.localScale = new Vector3(scale, scale, scale);
            whiteSpiral.transform.localEulerAngles = new Vector3(0f, (1f - percent) * 1200f, 0f);
            whiteSpiral.transform.localScale = new Vector3(scale, scale, scale);
            if (percent > 0.5f) {
                fade = Mathf.Clamp(0.65f - (percent - 0.5f) / 0.15f, 0f, 1f);
                coloredSpiral1.renderer.material.color = new Color(1f, 1f, 1f, fade);
                coloredSpiral2.renderer.material.color = new Color(1f, 1f, 1f, fade);
                whiteSpiral.renderer.material.color = new Color(1f, 1f, 1f, fade);
            }

            yield return null;
        } while (timer < maxTime);

        // Leaves only background2 visible and turns the spirals off.
        background.renderer.material.color = new Color(1f, 1f, 1f, 0f);
        background2.renderer.material.color = Color.white;
        coloredSpiral1.SetActive(false);
        coloredSpiral2.SetActive(false);
        whiteSpiral.SetActive(false);

        yield return new WaitForSeconds(0.5f);
        score.transform.localScale = scoreNormalScale;
        // Keeps the score at its current height but moves it to dpi × 0.2 pixels from the left
        // screen edge, then pops it in from zero scale.
        Vector3 screenPos = Camera.main.WorldToScreenPoint(score.transform.position);
        Vector3 adjustedPos = Camera.main.ScreenToWorldPoint(new Vector3(TempVariables.dpi * 0.2f, screenPos.y, screenPos.z));
        score.transform.position = new Vector3(adjustedPos.x, adjustedPos.y, adjustedPos.z);
        score.transform.localScale = Vector3.zero;
        score.text = "Score: 0";
        UsefulFunctions.PopOpen(score.gameObject, scoreNormalScale, scoreBulge, 0.32f);

        // Play begins only after the intro, and StartSequence makes this first round three notes
        // long.
        playingGame = true;
        StartSequence();
    }

    /// <summary>
    /// Shows a compliment for a completed round, pausing Update's game logic through slidingText,
    /// and then starts the next round.
    /// </summary>
    private IEnumerator SlideTextIn() {
        slidingText = true;
        compliment.SetActive(true);
        #region Compliment Textures
        // Tiers by completedSequences: up to 2 NotBad, 3–4 Good, 5–6 AMAZING, 7 GENIUS, 8–10
        // LEGENDARY, and beyond that OFFTHECHART.
        if (completedSequences <= 2) {
            UsefulFunctions.SetNewTexture(compliment, "_Project/Textures/Games/FartSimon/NotBad");
        }
        else if (completedSequences <= 4) {
            UsefulFunctions.SetNewTexture(compliment, "_Project/Textures/Games/FartSimon/Good");
        }
        else if (completedSequences <= 6) {
            UsefulFunctions.SetNewTexture(compliment, "_Project/Textures/Games/FartSimon/AMAZING");
        }
        else if (completedSequences <= 7) {
            UsefulFunctions.SetNewTexture(compliment, "_Project/Textures/Games/FartSimon/GENIUS");
        }
        else if (completedSequences <= 10) {
            UsefulFunctions.SetNewTexture(compliment, "_Project/Textures/Games/FartSimon/LEGENDARY");
        }
        else {
            UsefulFunctions.SetNewTexture(compliment, "_Project/Textures/Games/FartSimon/OFFTHECHART");
        }
        #endregion
        // Sets the width from the texture's aspect ratio using the current z scale; for example, a
        // 512×128 texture with z scale 1 gives an x scale of 4.
        float heightRatio = (float)compliment.renderer.material.mainTexture.width / compliment.renderer.material.mainTexture.height;
        compliment.transform.localScale = new Vector3(compliment.transform.localScale.z * heightRatio, compliment.transform.localScale.y, compliment.transform.localScale.z);

        // Three phases: 0.25 s rushing from x 5.5 to 0.35, 1 s drifting through the centre to
        // -0.35, then 0.25 s rushing from -0.35 out to -5.5.
        float maxSide = 5.5f;
        float slowSide = 0.35f;
        float fastTime = 0.25f;
        float slowTime = 1f;

        compliment.transform.localPosition = new Vector3(maxSide, 0f, 3f);
        float timer = 0f;
        float percent = 1f;
        float newXPos;
        do {
            timer += Time.deltaTime;
            percent = 1f - Mathf.Clamp(timer / fastTime, 0f, 1f);
            newXPos = slowSide + (maxSide - slowSide) * percent;
            compliment.transform.localPosition = new Vector3(newXPos, 0f, 3f);
            yield return null;
        } while (timer <= fastTime);

        timer = 0f;
        percent = 0f;
        do {
            timer += Time.deltaTime;
            percent = Mathf.Clamp(timer / slowTime, 0f, 1f);
            newXPos = 0f;
            if (percent < 0.5f) {
                newXPos = slowSide * (1f - (percent / 0.5f));
            }
            else {
                newXPos = -slowSide * ((percent - 0.5f) / 0.5f);
            }
            compliment.transform.localPosition = new Vector3(newXPos, 0f, 3f);
            yield return null;
        } while (timer <= slowTime);

        timer = 0f;
        percent = 0f;
        do {
            timer += Time.deltaTime;
            percent = Mathf.Clamp(timer / fastTime, 0f, 1f);
            newXPos = slowSide + (maxSide - slowSide) * percent;
            compliment.transform.localPosition = new Vector3(-newXPos, 0f, 3f);
            yield return null;
        } while (timer <= fastTime);

        // Starts the next, one-note-longer round before clearing slidingText, so Update resumes
        // with fresh round state.
        StartSequence();
        compliment.SetActive(false);
        slidingText = false;
    }

    /// <summary>
    /// Fades background2 out over about 1 s, then hides the game and returns the app to home mode.
    /// </summary>
    private IEnumerator FadeGameOut() {
        float fade = 1f;
        do {
            fade = Mathf.Clamp(fade - Time.deltaTime, 0f, 1f);
            background2.renderer.material.color = new Color(1f, 1f, 1f, fade);
            yield return null;
        } while (fade > 0f);

        // The game is hidden unless a new game started during the fade. HOME is set after this
        // check.
        if (!playingGame) {
            transform.localScale = Vector3.zero;
        }
        if (fade == 0f) {
            TempVariables.Instance.SetCurrentState(CurrentState.HOME);
            HomeGUI.Instance.RaiseBottomBar();
            HomeGUI.Instance.SwitchMode(Mode.HOME);
        }
    }

    /// <summary>
    /// Prepares the demo phase: a zero gap makes the first note play on the next Update, and the
    /// round grows by one note.
    /// </summary>
    private void StartSequence() {
        playersTurn = false;
        timeBetweenSounds = 0f;
        stepCount = 0;
        maxStepCount++;
    }

    /// <summary>
    /// Ends the game on a wrong tap: stops play, reports the score, and pops in the game-over
    /// pieces with delays of 0, 0.1, 0.3 and 0.4. The value returned for the last piece becomes
    /// openingPlayAgainTimer, so menu taps wait for it.
    /// </summary>
    public void PromptRetry() {
        playingGame = false;
        Achievements.UpdateScore(currentPoints);
        play.transform.localPosition = new Vector3(1.448f, 0f, 3.49f);
        play.transform.localScale = Vector3.zero;
        UsefulFunctions.PopOpen(play, new Vector3(0.2134753f, 0.2674756f, 0.07828663f), 1.2f, 0.32f);
        again.transform.localPosition = new Vector3(1.858f, 0f, 4.136f);
        again.transform.localScale = Vector3.zero;
        UsefulFunctions.PopOpen(again, new Vector3(0.1347262f, 0.1521275f, 0.04452575f), 1.2f, 0.32f, 0.1f);
        or.transform.localPosition = new Vector3(-0.98f, 0f, 2.87f);
        or.transform.localScale = Vector3.zero;
        UsefulFunctions.PopOpen(or, new Vector3(0.06031114f, 0.1503059f, 0.04399258f), 1.2f, 0.32f, 0.3f);
        exit.transform.localPosition = new Vector3(-1.41f, 0f, 3.5f);
        exit.transform.localScale = Vector3.zero;
        openingPlayAgainTimer = UsefulFunctions.PopOpen(exit, new Vector3(0.1791234f, 0.2676916f, 0.07834987f), 1.2f, 0.32f, 0.4f);
        playAgainMenu = true;
    }

    /// <summary>
    /// Leaves the game from any state: pops away the menu and score, restores the top menu, bottom
    /// bar and ambient particles, starts FadeGameOut and turns the button colliders off. The Player
    /// achievement is unlocked on every quit; BrainTraining needs 15 or more points.
    /// </summary>
    public void QuitGame() {
        UsefulFunctions.PopClose(play);
        UsefulFunctions.PopClose(again);
        UsefulFunctions.PopClose(or);
        openingPlayAgainTimer = UsefulFunctions.PopClose(exit);

        UsefulFunctions.PopClose(score.gameObject);

        TopMenu.inst.Show();
        UsefulFunctions.PopOpen(TopMenu.inst.playButton, new Vector3(0.0062f, 0.0062f, 0.0062f));
        
        HomeGUI.Instance.RaiseBottomBar();
        StartCoroutine(FadeGameOut());
        if (HomeGUI.Instance.isChristmas) {
            HomeGUI.Instance.snow1.Play();
            HomeGUI.Instance.snow2.Play();
            HomeGUI.Instance.snow3.Play();
        }
        else {
            HomeGUI.Instance.worldDust.Play();
            HomeGUI.Instance.worldDust2.Play();
        }

        playingGame = false;
        green.collider.enabled = false;
        red.collider.enabled = false;
        blue.collider.enabled = false;
        yellow.collider.enabled = false;
        Achievements.UnlockAchievement(AchievementList.Player);
        if (currentPoints >= 15) {
            Achievements.UnlockAchievement(AchievementList.BrainTraining);
        }
    }
}
