/*
 * Handles the tap screen shown before play and after a revive. A tap resumes a revived player at
 * once; otherwise it counts only 0.125 seconds after the screen was enabled. On the first counted
 * tap it hides the intro UI and shows the pause button. Each counted tap asks the game manager to
 * start or restart, and the screen then disables itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SIREN_detectPreTap_V1 : MonoBehaviour
{
    public GameObject tapToPlay;
    public Transform _tapToContinue;
    SIREN_gameManager_V1 gameManager;
    bool bufferTime;
    public GameObject slidingFingerTut;
    bool firstEnable = true;
    public bool startTap = true;
    float pingPongScale = 0;
    float colorScale;

    void Start()
    {
        gameManager = GameObject.FindWithTag("Game Manager").GetComponent<SIREN_gameManager_V1>();
        AdsManager.GetInstance();
    }

    void OnEnable()
    {
        // After the first play, enabling the screen also shows the tap-to-continue prompt.
        if (!firstEnable)
            _tapToContinue.gameObject.SetActive(true);

        // bufferTime is reset on every enable, so taps within 0.125 seconds of the screen
        // appearing are ignored.
        bufferTime = false; StartCoroutine(BufferTime());
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (bufferTime == true)
            {
            }
        }
    }

    public void TapToPlayOrContinue()
    {
        PlayerController playerController = GameObject.FindWithTag("Player").GetComponent<PlayerController>();

        if (playerController.IsRevive())  //Death
        {
            // The revive case comes first and does not wait for the tap delay.
            playerController.ContinuePlaying();
            tapToPlay.SetActive(false);
            gameObject.SetActive(false);
            return;
        }


        if (bufferTime == true)
        {
            if (firstEnable)
            {
                playerController.DispalyPause(true);
                startTap = false;
                tapToPlay.SetActive(false);
                slidingFingerTut.SetActive(false);
                firstEnable = false;
            }


            gameManager.TapToPlayOrRestart();
            gameObject.SetActive(false);
        }
    }

    IEnumerator BufferTime()
    {
        yield return new WaitForSeconds(.125f);
        bufferTime = true;
    }
}
