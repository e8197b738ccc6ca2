/*
 * Spins its object about one local axis at 200 degrees per second, advancing only while the player
 * is not paused.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    private float speedRot = 200;
    private float currentAngle;
    private float currentAngleSpeed;
    public bool isUpRotate = true;
    public bool isForwardRotate = false;
    public bool isRightRotate = false;
    private PlayerController playerController;

    void Start()
    {
        playerController = GameObject.FindWithTag("Player").GetComponent<PlayerController>();
    }

    void Update()
    {
        if (playerController.IsPause())
            return;

        currentAngle += speedRot * Time.deltaTime;

        // The flags are checked in order, so isUpRotate overrides the others; if none is set, the
        // rotation is left unchanged.
        if (isUpRotate)
            transform.localRotation = Quaternion.Euler(new Vector3(0, currentAngle, 0));
        else
        if (isForwardRotate)
            transform.localRotation = Quaternion.Euler(new Vector3(0, 0, currentAngle));
        else
            if (isRightRotate)
            transform.localRotation = Quaternion.Euler(new Vector3(currentAngle, 0, 0));

    }
}
