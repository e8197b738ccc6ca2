/*
 * Keeps the score and high score and tracks whether the game is waiting for a start tap. The first
 * instance survives scene loads under the name gameManagerDDOL. When scene 0 loads again, it
 * destroys that scene's new GameManager object and reruns PseudoStart, which finds the score texts
 * and tap screen by name again. The high score persists in PlayerPrefs under the key HighScore.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SIREN_gameManager_V1 : MonoBehaviour
{
    public int score;
    Text scoreText, highScoreText;
    GameObject preTapObject;
    public bool startTap = true;
    bool firstTap = true;

    void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded; /* for OnSceneLoaded function */
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.buildIndex == 0 && name == "gameManagerDDOL")
        {
            Destroy(GameObject.Find("GameManager"));
            PseudoStart();
        }
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        name = "gameManagerDDOL";
        PseudoStart();
    }

    private void PseudoStart()
    {
        startTap = true;
        scoreText = GameObject.Find("scoreText").GetComponent<Text>();
        highScoreText = GameObject.Find("highScoreText").GetComponent<Text>();
        scoreText.text = "" + score;
        highScoreText.text = "" + PlayerPrefs.GetInt("HighScore");
        firstTap = true;
        preTapObject = GameObject.Find("detectPreTap");
        // Setting -1 and then adding 1 leaves the score at 0 and refreshes both texts through
        // AddToScore.
        score = -1;
        AddToScore(1);
    }

    public void TapToPlayOrRestart()
    {
        if (firstTap)
        {
            firstTap = false;
        }
        else
        {
            // Taps after the first reload the active scene; if that is scene 0, the sceneLoaded
            // handler runs PseudoStart again on this surviving object.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        startTap = false;
    }

    public void AddToScore(int scoreToAdd = 1)
    {
        score = score + scoreToAdd;
        scoreText.text = "" + score;
        if (score > PlayerPrefs.GetInt("HighScore"))
        {
            PlayerPrefs.SetInt("HighScore", score);
            highScoreText.text = "" + score;
        }
    }

    public void ActivateTapGameObject(bool _active=true, bool isReviveSuccessful = false)
    {

        preTapObject.SetActive(_active);
    }

    void InitCallback()
    {
    }

    //When user opens other apps(Music etc), pause game
    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // A timeScale of 0 freezes time-scaled updates while the game is hidden.
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
}
