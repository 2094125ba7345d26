/*
 * Runs one game session's lifecycle and publishes it through static events. StartGame resets
 * session state and raises OnGameStarted, TurnStarted and TurnEnded bracket each round, and
 * GameOver picks between a first-time second-chance path and a final path that shows the
 * "GameOver" panel through UIManager. Stars, high score, a replay flag and a screenshot counter
 * persist in PlayerPrefs, while score and turn state live on the instance. Several steps are
 * delayed with Invoke, which looks methods up by their string names, so renaming SecondChance,
 * GameOvering, Gameover1 or EnableCanvas breaks those calls at run time rather than at compile
 * time.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class GameplayManager : MonoBehaviour
{
    private static GameplayManager instance;
    public static bool gameRestart;

    /// <summary>
    /// On first use the getter searches the loaded scenes and returns null if no instance exists.
    /// Unity's overloaded null check makes a destroyed instance compare equal to null, so after a
    /// scene reload the getter searches again.
    /// </summary>
    public static GameplayManager Instance
    {
        get {
          if(instance == null)
            {
                instance = FindObjectOfType<GameplayManager>();
            }
            return instance;
          }
        set { instance = value; }
    }


    public delegate void TurnStartedAction();
    public delegate void TurnEndedAction();
    public delegate void GameStartedAction();
    public delegate void GameContinueAction();
    public delegate void GameOverAction();
    /// <summary>
    /// Static events outlive scene reloads. Every raise is guarded because an event with no
    /// subscribers is null.
    /// </summary>
    public static event TurnStartedAction OnTurnStarted;
    public static event TurnEndedAction OnTurnEnded;
    public static event GameStartedAction OnGameStarted;
    public static event GameContinueAction OnGameContinue;
    public static event GameOverAction OnGameOver;
    public GameObject restartPanel;
    private int turnNumber = 1;
    public int TurnNumber
    {
        get { return turnNumber; }
        set { turnNumber = value; }
    }

    public bool isGameStarted = false, isCircleTriggered = false, isGameOver = false;
    public bool canGameContinue = true, hasContinuedGame = false;

    public Text score;
    public int gameScore;

    public Text stars;
    public int gameStars;
    public bool roundRunning;
    public GameObject redPanel;
    public Animator line;
    private void Start()
    {
        secchance = false;
    }

    public void IncreaseScore(int count)
    {
        gameScore = gameScore + count;
        score.text = "" + gameScore;
    }

    public void IncreaseStar(int count)
    {
        // The stored total, not gameStars, is the starting point. For example, with 10 stored and
        // count 3, 13 is shown and written back.
        gameStars = PlayerPrefs.GetInt("Stars");
        gameStars = gameStars + count;
        stars.text = "" + gameStars;
        PlayerPrefs.SetInt("Stars", gameStars);
    }

    public void RestartButton()
    {

        instance.isGameStarted = true; gameScore = 0;

        SceneManager.LoadScene("GamePlay");
    }

    public void QuittButton()
    {
        SceneManager.LoadScene("Main");
    }

    public void StartGame()
    {
        for (int i = 0; i < gamePLayObjects.Length; i++)
        {
            gamePLayObjects[i].SetActive(true);
        }
        for (int i = 0; i < mainMenuObjects.Length; i++)
        {
            mainMenuObjects[i].SetActive(false);
        }
        isGameStarted = true; isGameOver = false; canGameContinue = true; hasContinuedGame = false; gameScore = 0; turnNumber = 1;
        BlocksDestroyed = 0;
        stars.text = PlayerPrefs.GetInt("Stars").ToString();

        score.text = "" + gameScore;
        if (OnGameStarted != null)
            OnGameStarted();
    }

    public int getHighScore() { return PlayerPrefs.GetInt("highscore"); }

    public void TurnStarted()
    {
        roundRunning = true;
        // Cleared at the start of each round, so it only reflects the current round.
        powerUpSpawnedThisRound = false;
        if (OnTurnStarted != null) OnTurnStarted();
    }

    public void TurnEnded()
    {
        roundRunning = false;
        // Incremented before OnTurnEnded fires, so handlers already see the next turn's number.
        turnNumber++;
        if (OnTurnEnded != null) OnTurnEnded();
    }


    public void ContinueGame()
    {
        // Only the first continue changes state; later calls still raise OnGameContinue.
        if (!hasContinuedGame)
        {
            hasContinuedGame = true;
            isGameStarted = true;
            isGameOver = false;
        }
        if (OnGameContinue != null)
            OnGameContinue();
    }



    void SecondChance()
    {
        // line's GameObject must carry a SpriteRenderer, or GetComponent returns null and the
        // color assignment throws.
        redPanel.SetActive(false);
        line.enabled = false;
        line.gameObject.GetComponent<SpriteRenderer>().color = Color.grey;
        UIManager.Instance.ActivePanelForThisKeyWithoutFadding("GameOver");
    }

    public bool powerUpSpawnedThisRound;
    public int BlocksDestroyed;
    public bool secchance;
    /// <summary>
    /// On the first call canGameContinue is true, so the method clears it, plays the line animator
    /// and has SecondChance show the GameOver panel 1.5 seconds later. A later call shows the panel
    /// at once, or through GameOvering when secchance is set. If OnGameOver has subscribers, it
    /// also schedules Gameover1 one second later.
    /// </summary>
    public void GameOver()
    {
        isGameStarted = false; isGameOver = true;
        PlayerPrefs.SetInt("FromReplay", 0);
        // The high score is saved on every call, before the continue decision. For example, a
        // score of 42 over a stored 30 writes 42.
        if (gameScore > PlayerPrefs.GetInt("highscore"))
        {
            PlayerPrefs.SetInt("highscore", gameScore);
        }
        if (canGameContinue)
        {
            canGameContinue = false;
            line.enabled = true;
            Invoke("SecondChance", 1.5f);
        }

        else
        {
            Debug.Log("Uploaded");
            if (!secchance)
                UIManager.Instance.ActivePanelForThisKeyWithoutFadding("GameOver");
            else
            {
                Invoke("GameOvering", 0f);
            }

            if (OnGameOver != null)
            {
                if (secchance)
                {
                    line.enabled = true;
                    secchance = false;
                }
                // Invoke matches the exact name, so this string targets the private Gameover1, not
                // the public GameOver1. The null check above keeps Gameover1's unguarded
                // OnGameOver() call from running with no subscribers.
                Invoke("Gameover1", 1f);

            }
        }
    }
    /// <summary>
    /// Same flow as GameOver, except that the GameOver panel is shown first, before the high-score
    /// check and the continue branch.
    /// </summary>
    public void GameOver1()
    {
        isGameStarted = false; isGameOver = true;
        PlayerPrefs.SetInt("FromReplay", 0);
        UIManager.Instance.ActivePanelForThisKeyWithoutFadding("GameOver");

        if (gameScore > PlayerPrefs.GetInt("highscore"))
        {
            PlayerPrefs.SetInt("highscore", gameScore);
        }
        if (canGameContinue)
        {
            canGameContinue = false;
            line.enabled = true;
            Invoke("SecondChance", 1.5f);
        }

        else
        {
            if (!secchance)
                UIManager.Instance.ActivePanelForThisKeyWithoutFadding("GameOver");
            else
            {
                Invoke("GameOvering", 0f);
            }

            if (OnGameOver != null)
            {
                if (secchance)
                {
                    line.enabled = true;
                    secchance = false;
                }
                Invoke("Gameover1", 1f);

            }
        }
    }

    void GameOvering()
    {
        UIManager.Instance.ActivePanelForThisKeyWithoutFadding("GameOver");
    }


    void Gameover1()
    {
        redPanel.SetActive(false);
        line.enabled = false;
        line.gameObject.GetComponent<SpriteRenderer>().color = Color.grey;
        OnGameOver();
    }
    /// <summary>
    /// Reads default to 0, and each write saves PlayerPrefs at once, so ScreenshotNumber++ both
    /// reads the counter and persists the next number.
    /// </summary>
    private int ScreenshotNumber
    {
        get { return PlayerPrefs.GetInt("ScreenshotNumber", 0); }
        set
        {
            PlayerPrefs.SetInt("ScreenshotNumber", value);
            PlayerPrefs.Save();
        }
    }

    public GameObject[] mainMenuObjects;
    public GameObject[] gamePLayObjects;
    public GameObject panel;
    public GameObject screenshotPanel;
    public GameObject selectionPanel;

    public void CameraButtonClicked()
	{
        isGameStarted = false;
        panel.SetActive(false);
        // Screenshot names run Girl0, Girl1 and so on, since the counter is read before it is
        // incremented.
        ScreenshotManager.SaveScreenshot("Girl" + ScreenshotNumber, Application.productName, "jpg");
        ScreenshotNumber++;
        // panel stays hidden for one second, until EnableCanvas shows it again together with
        // screenshotPanel.
        Invoke("EnableCanvas", 1);
        MobileAds.NeedInterstitial();
    }

    void EnableCanvas()
	{
        panel.SetActive(true);
        screenshotPanel.SetActive(true);
    }

    private void Update()
	{
        // The Android back button also reports Escape. While the selection panel is active in the
        // hierarchy the app quits; otherwise GridManager handles going back.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
           if(selectionPanel.activeInHierarchy)
        	{
                Application.Quit();
            }

           else
        	{
                GridManager.Instance.BackButtonClicked();
            }

        }
    }
}
