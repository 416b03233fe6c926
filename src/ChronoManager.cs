/*
 * Runs a round of tapping numbers in order as a state machine on the static currentState, which
 * other classes also write: CountdownManager sets Ingame, and the replay and play buttons set
 * Init. Each frame, Update sets game time by state and dispatches. Countdown shows the counter,
 * Ingame and Continue handle taps and spawns through MapManager, and BeforeLose leads to Lose,
 * which shows the loss panels and then waits in WaitForInput. A continue stops spawning until the
 * first correct tap, which returns to Ingame and restarts the spawn and speed-up coroutines. Best
 * score and the sfx and vibration options live in PlayerPrefs.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class ChronoManager : MonoBehaviour
{
    public GameObject defeatPanel;
    public GameObject pausePanel;
    public GameObject ingamePanel;
    public GameObject adPanel;
    public GameObject bestScorePanel;
    public GameObject buttonPanel;
    public GameObject scorePanel;
    public Text score;
    public Text countdown;

    /// <summary>
    /// Spawn count at which the bonus tile appears; it equals the 111 that MapManager treats as the
    /// bonus and NumberManager uses as its wrap point.
    /// </summary>
    private int limit = 111;

    public GameObject numberObject;

    /// <summary>
    /// Last number tapped in order; the next correct tap must show lastClicked + 1 after wrapping.
    /// </summary>
    private int lastClicked = 0;

    private float latestClicked;

    private int currentCount = 0;

    private float startTime;
    private float lastSpawnTime;
    private float lastClickTime;
    private float currentSpawnInterval;

    /// <summary>
    /// Static, so the values outlive this component; Start clears both each round.
    /// </summary>
    public static bool adPlayed = false;
    public static bool isWaiting = false;

    private float spawnRate = .3f;
    private int latestSpawned = 1;
    /// <summary>
    /// Equals MapManager's 4 × 7 grid; once this many tiles are shown the round is lost.
    /// </summary>
    private int totalCount = 28;
    private readonly float defaultSpawnInterval = 0.4f;
    private readonly float speedIncrementInterval = 15f;
    /// <summary>
    /// Seconds the ad panel stays up before the buttons replace it.
    /// </summary>
    private float watchTimeout = 2f;
    private bool spawn = true;

    public static GameState currentState;
    private MapManager mapManager;

    private void Awake()
    {
    }

    void Start()
    {
        scorePanel.SetActive(false);
        bestScorePanel.SetActive(false);
        score.text = "0";
        currentSpawnInterval = defaultSpawnInterval;
        spawnRate = .3f;
        latestSpawned = 1;
        lastClicked = 0;
        currentCount = 0;
        adPlayed = false;
        isWaiting = false;
        spawn = true;

        ScoreManager.Reset();
        latestClicked = Time.time;
        startTime = Time.time;
        lastSpawnTime = Time.time;
        lastClickTime = -1;
        currentSpawnInterval = defaultSpawnInterval;
        // Stopping first leaves only the new IncrementLevel chain running when Retry re-enters
        // Start through the Init state.
        StopAllCoroutines();
        StartCoroutine(IncrementLevel());

        currentState = GameState.Countdown;
        // The grid is rebuilt through the MapManager on the GameManager object each time a round
        // starts.
        mapManager = GameObject.Find("GameManager").GetComponent<MapManager>();
        mapManager.Start();
    }

    void Update()
    {
        // A time scale of 0 freezes Time.time and every WaitForSeconds here, so spawns, speed-ups
        // and tile hiding wait while paused or waiting to continue.
        if (currentState == GameState.Pause || currentState == GameState.Continue)
            Time.timeScale = 0;
        else
            Time.timeScale = 1;

        switch (currentState)
        {
            case GameState.Init:
                Start();
                break;
            case GameState.Countdown:
                if (ingamePanel.activeSelf)
                    ingamePanel.SetActive(false);
                if (defeatPanel.activeSelf)
                    defeatPanel.SetActive(false);
                if (pausePanel.activeSelf)
                    pausePanel.SetActive(false);
                countdown.gameObject.SetActive(true);
                // Called every Countdown frame; CountdownManager's own guard keeps the count from
                // restarting.
                countdown.gameObject.GetComponent<CountdownManager>().Start();
                break;
            case GameState.Ingame:
                // Shows again the tiles that pause or loss hid but that still count as shown.
                mapManager.ActivateNumbers();
                if (!ingamePanel.activeSelf)
                    ingamePanel.SetActive(true);
                Ingame();
                break;
            case GameState.Pause:
                OnPause();
                break;
            case GameState.BeforeLose:
                // Vibrates once, only when the option is stored as 1, then moves on so Lose runs
                // on the next frame.
                if (PlayerPrefs.GetInt("vibrations", -1) == 1)
                    Handheld.Vibrate();
                currentState = GameState.Lose;
                break;
            case GameState.Lose:
                Lose();
                break;
            case GameState.BeforeContinue:
                BeforeContinue();
                break;
            case GameState.Continue:
                if (!ingamePanel.activeSelf)
                    ingamePanel.SetActive(true);
                mapManager.ActivateNumbers();
                Ingame();
                break;
        }
    }

    private GameObject GetNumberObject(int number)
    {
        numberObject.GetComponent<TextMesh>().text = NumberManager.GetShownNumber(number) + "";
        return numberObject;
    }

    private void Ingame()
    {
        if (Input.GetMouseButtonUp(0))
        {
            //Detect touch on a number
            var screenPoint = Input.mousePosition;
            // Raycasting with a zero direction returns the collider under the point itself.
            var worldPoint = Camera.main.ScreenToWorldPoint(screenPoint);
            var touchPoint = new Vector2(worldPoint.x, worldPoint.y);

            // Check if we hit a number
            var hit = Physics2D.Raycast(touchPoint, Vector2.zero);
            if (hit.collider != null)
            {
                var go = hit.collider.gameObject;
                var parent = go.transform.parent;
                // The collider's parent holds the tile's text and NumberManager; the text is the
                // shown number.
                var nb = parent.GetComponentInChildren<TextMesh>().text;
                var numberManager = parent.GetComponent<NumberManager>();
                if (go.activeInHierarchy)
                {
                    // Comparing shown numbers handles the wrap: with lastClicked at 111 the
                    // expected tile is GetShownNumber(112) = 1.
                    if (NumberManager.GetShownNumber(Convert.ToInt32(nb)) == NumberManager.GetShownNumber(lastClicked + 1))
                    {
                        //Clicked good number and increment last clicked number
                        ScoreManager.Score(Convert.ToInt32(nb), Time.time, numberManager.isBonus);
                        // GetPosition returns the row in x and the column in y, the order Destroy
                        // takes.
                        var coord = mapManager.GetPosition(nb);
                        mapManager.Destroy((int)coord.x, (int)coord.y);
                        lastClicked++;
                        latestClicked = Time.time;
                        lastClickTime = Time.time;
                        currentCount--;

                        score.text = ScoreManager.GetScore() + "";
                        // The first correct tap after a continue resumes normal play; spawning
                        // restarts only after ActivateSpawn's delay.
                        if (currentState == GameState.Continue)
                        {
                            currentState = GameState.Ingame;
                            StartCoroutine(IncrementLevel());
                            StartCoroutine("ActivateSpawn");
                        }
                        if (PlayerPrefs.GetInt("sfx", -1) == 1)
                            AudioManager.Main.PlayNewSound("Audio/bubble");
                    }
                    else if (currentState != GameState.Continue) //Else player lost
                    {
                        currentState = GameState.BeforeLose;
                    }
                }
            }
        }

        if (currentCount < totalCount) //As long as the map isn't full
        {
            if (CanSpawn(Time.time)) //Can Spawn a new number
            {
                // Both branches pass 111 here, since GetShownNumber(111) is 111. MapManager marks
                // any 111 as the bonus, so later wraps such as spawn 222 also produce one.
                if (latestSpawned == limit)
                {
                    SpawnObject(limit); //Spawn the bonus
                }
                else
                {
                    SpawnObject(NumberManager.GetShownNumber(latestSpawned));
                }
                // latestSpawned keeps counting past 111; only the value passed to MapManager
                // wraps.
                latestSpawned++;
                currentCount++;
                lastSpawnTime = Time.time;
            }
        }
        else if (currentState != GameState.Continue)
        {
            // A full grid ends the round; after continuing, the player first gets to tap.
            currentState = GameState.BeforeLose;
        }
    }

    IEnumerator ActivateSpawn()
    {
        // Outlasts the tapped tile's 0.175 s disappear, so that a grid left full by a continue has
        // a hidden cell for MapManager.Spawn.
        yield return new WaitForSeconds(0.2f);
        spawn = true;
    }

    private void SpawnObject(int number)
    {
        mapManager.Spawn(number);
    }

    private void Lose()
    {
        if (defeatPanel != null)
        {
            defeatPanel.SetActive(true);
        }
        if (ingamePanel != null)
        {
            ingamePanel.SetActive(false);
        }

        // Hides every tile but keeps their shown flags, so a continue can bring them back.
        mapManager.DesactivateNumbers();

        if (adPlayed) //If ad played already, then the player shouldn't get the ad panel
        {
            buttonPanel.SetActive(true);
        }
        else
        {
            adPanel.SetActive(true);
            buttonPanel.SetActive(false);
            if (!isWaiting) //Else if ad hasn't been played already, then just wait for the ad player to finish because the player can unlock the "continue" button by watching the ad
            {
                StartCoroutine("ShowButtonPanel");
                isWaiting = true;
            }
        }

        // Example: a stored best of 500 and a score of 620 saves 620 and shows it on the
        // best-score panel. A score of 500 or less shows the score panel with both values. The
        // activeSelf checks keep the two panels from both showing.
        if (ScoreManager.GetScore() > PlayerPrefs.GetInt("bestScore") && !scorePanel.activeSelf)
        {
            PlayerPrefs.SetInt("bestScore", ScoreManager.GetScore());
            bestScorePanel.SetActive(true);
            bestScorePanel.transform.Find("Score").gameObject.GetComponent<Text>().text = PlayerPrefs.GetInt("bestScore") + "";
        }
        else if (ScoreManager.GetScore() <= PlayerPrefs.GetInt("bestScore") && !bestScorePanel.activeSelf)
        {
            scorePanel.SetActive(true);
            scorePanel.transform.Find("Score").gameObject.GetComponent<Text>().text = ScoreManager.GetScore() + "";
            scorePanel.transform.Find("bestScore").gameObject.transform.Find("BestScore").gameObject.GetComponent<Text>().text = PlayerPrefs.GetInt("bestScore") + "";
        }

        // Leaving Lose at once makes this method run a single time per loss.
        currentState = GameState.WaitForInput;
    }

    public void Pause()
    {
        currentState = GameState.Pause;
    }

    public void OnPause()
    {
        pausePanel.SetActive(true);
        ingamePanel.SetActive(false);
        countdown.gameObject.SetActive(false);
        mapManager.DesactivateNumbers();
    }

    public void DeleteAndGoToMenu()
    {
        Resources.UnloadUnusedAssets();
        // Destroys the round's UI and the GameManager object, which holds this component and
        // MapManager, before switching to the main menu.
        Destroy(defeatPanel);
        Destroy(pausePanel);
        Destroy(ingamePanel);
        Destroy(adPanel);
        Destroy(bestScorePanel);
        Destroy(buttonPanel);
        Destroy(scorePanel);
        Destroy(score);
        Destroy(countdown);
        Destroy(GameObject.Find("GameManager"));
        StartCoroutine(SceneController.SwitchScene(this, "MainMenu"));
    }

    void OnDestroy()
    {
        Resources.UnloadUnusedAssets();
    }

    public void BeforeContinue()
    {
        // Spawning stays off until the first correct tap starts ActivateSpawn.
        spawn = false;
        // Continuing from the ad panel uses up the round's continue; resuming from pause does not.
        if (adPanel.activeSelf)
            adPlayed = true;
        // This also ends IncrementLevel and a pending ShowButtonPanel; the first correct tap in
        // Continue restarts the speed-up chain.
        StopAllCoroutines();
        pausePanel.SetActive(false);
        defeatPanel.SetActive(false);
        buttonPanel.SetActive(false);
        adPanel.SetActive(false);
        // Clears the loss's score panels as Start does, so the next loss shows and saves its own.
        scorePanel.SetActive(false);
        bestScorePanel.SetActive(false);
        currentState = GameState.Continue;
    }

    public void Resume()
    {
        // Resuming from pause takes the same continue path, so play waits for a correct tap.
        currentState = GameState.BeforeContinue;
    }

    public void Retry()
    {
        // Update's Init case reruns Start in this scene.
        currentState = GameState.Init;
    }

    private bool CanSpawn(float currentTime)
    {
        var timeElapsedSinceLastSpawn = currentTime - lastSpawnTime;
        // Both the interval and the spawn flag must allow it. Example: with an interval of 0.4 and
        // the last spawn at 10.0, the next can come at 10.4.
        if (timeElapsedSinceLastSpawn >= currentSpawnInterval && spawn)
        {
            return true;
        }
        return false;
    }

    private IEnumerator ShowButtonPanel()
    {
        yield return new WaitForSeconds(watchTimeout);
        // This also stops the IncrementLevel chain; a later continue restarts it.
        StopAllCoroutines();
        adPanel.SetActive(false);
        buttonPanel.SetActive(true);
        isWaiting = false;
        currentState = GameState.WaitForInput;
    }

    private IEnumerator IncrementLevel()
    {
        yield return new WaitForSeconds(speedIncrementInterval);
        // Example: the first run, about 15 s in, gives 0.4 / log13(15) ≈ 0.379 s; at 30 s it gives
        // ≈ 0.302 s, and at 169 s log13 is 2, giving 0.2 s. Paused time does not count, because
        // Time.time stops while the time scale is 0.
        currentSpawnInterval = defaultSpawnInterval / Mathf.Log(Time.time - startTime, 13); //Every "speedIncrementInterval", increase spawning speed of Mathf.Log(Time.time - startTime, 13) (Mathf.Log's base == 13)
        // Each run schedules the next, so one chain updates the interval every 15 s until
        // coroutines are stopped.
        StartCoroutine(IncrementLevel());
    }

    void OnApplicationPause(bool status)
    {
        if (status)
        {
            // Sending the app to the background pauses play, except after a loss, while waiting
            // for input, or during the countdown.
            if (currentState != GameState.Lose && currentState != GameState.WaitForInput && currentState != GameState.Countdown)
            {
                Pause();
            }
        }
    }
}
