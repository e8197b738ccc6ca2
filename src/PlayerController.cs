/*
 * Drives the player: it moves forward each frame, turns horizontal mouse or finger drags into a
 * clamped sideways offset of the visual child, and handles pause, damage, death and revive. Each
 * Hurt call sinks the visual until it passes a threshold and triggers Death, which hands control
 * to the ad manager. Revive resets the visual's height and reactivates the tap screen, whose
 * handler then calls ContinuePlaying. Update does nothing while the player is dead or paused, or
 * while the game manager is still waiting for its start tap.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    public Transform playerTransform;
    public Transform visualTransform;
    private float firstXPos;
    private float compoundingPercent;
    private float xFingerDistScreenPercent;
    private float previousXPos;
    private float currentXPos;
    private float xPos;

    public GameObject ImpactEffect;
    public GameObject CrayonTrail;
    private GameObject goHurtSender;
    public SIREN_detectPreTap_V1 tapDetectorScript;
    private SIREN_gameManager_V1 gameManager;
    private Animator kartAnimator;
    private bool isRevive = false;

    private Vector3 m_trailInitialPosition;

    public GameObject goPause;
    public GameObject goPlay;
    private bool isPause = false;

    public void Pause()
    {
        isPause = true;
        DispalyPause(false);
    }

    public void Play()
    {
        isPause = false;
        DispalyPause(true);
    }

    ///////////////PAUSE///////////////
    public void DispalyPause(bool _enable)
    {
        // Passing true shows the pause button and hides the play button, and false does the
        // reverse, so the two are never shown together.
        goPause.SetActive(_enable);
        goPlay.SetActive(!_enable);
    }

    public bool IsPause()
    {
        return isPause;
    }


    void Start()
    {
        gameManager = GameObject.FindWithTag("Game Manager").GetComponent<SIREN_gameManager_V1>();
    }

    public void Hurt(GameObject _goHurtSender, int _hurtType)
    {
        goHurtSender = _goHurtSender;

        ImpactEffect.GetComponent<ParticleSystem>().Play();

        Vector3 newPos = visualTransform.localPosition;
        // Each hit sinks the visual by 0.1, so starting from y 0 it takes about 45 hits to pass
        // -4.4 and die.
        newPos.y -= 0.1f;
        visualTransform.localPosition = newPos;

        if (newPos.y < -4.4f)
        {
            StopHurting();
            Death();

        }
    }

    public void StopHurting()
    {
        ImpactEffect.GetComponent<ParticleSystem>().Stop();


    }

    public float speed = 20;
    private float margin = 3.4f;
    private float fingerSpeed = 15;
    public bool alive = true;
    public float collisionRadius = 1;

    void Update()
    {
        if (!alive || gameManager.startTap || isPause)
            return;

        transform.Translate(Vector3.forward * speed * Time.deltaTime);

        if (alive)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // A press only records the start position, so the first drag frame does not jump.
                currentXPos = Input.mousePosition.x;
            }
            else if (Input.GetMouseButton(0))
            {
                previousXPos = currentXPos;
                currentXPos = Input.mousePosition.x;
                // Drag distance as a fraction of screen width; dragging left gives a positive
                // value, which the negated xPos below turns into a leftward move.
                xFingerDistScreenPercent = (previousXPos - currentXPos) / Screen.width;
                var xTemp = compoundingPercent + xFingerDistScreenPercent;

                // The accumulated drag times fingerSpeed is kept within plus or minus margin: with
                // 3.4 and 15, compoundingPercent is clamped to about ±0.227, which gives a
                // sideways offset of at most ±3.4 units.
                if (Mathf.Abs(xTemp) * fingerSpeed <= margin)
                { compoundingPercent += xFingerDistScreenPercent; }
                else if (xTemp < 0)
                { compoundingPercent = -margin / fingerSpeed; }
                else
                { compoundingPercent = margin / fingerSpeed; }


                xPos = compoundingPercent * fingerSpeed;
                visualTransform.localPosition = new Vector3(-xPos, visualTransform.localPosition.y, visualTransform.localPosition.z);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                previousXPos = currentXPos;
            }
        }
    }

    public void Death()
    {
        // With alive false, Update stops until ContinuePlaying sets it again.
        alive = false;
        DispalyPause(false);
        CrayonTrail.SetActive(false);
        AdsManager.GetInstance().Death();
    }

    public bool IsRevive()
    {
        return isRevive;
    }

    public void Revive()
    {
        print("1 Zalmeren Revive  ");

        isRevive = true;

        Vector3 newPos = visualTransform.localPosition;
        newPos.y = 0;
        visualTransform.localPosition = newPos;

        // Destroys the object recorded by the most recent Hurt call.
        Destroy(goHurtSender);
        // Shows the tap screen again; its tap handler sees IsRevive return true and calls
        // ContinuePlaying.
        gameManager.ActivateTapGameObject(true, true);

        print("5 Zalmeren Revive ");
    }

    public void ContinuePlaying()
    {
        alive = true;
        DispalyPause(true);
        CrayonTrail.SetActive(true);
        // Resets the trail width to its start value, because Trail only recomputes the width while
        // it is below the maximum.
        CrayonTrail.GetComponent<Trail>().InitParam();
        isRevive = false;
    }
}
