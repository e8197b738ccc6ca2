/*
 * Holds the trail at a world height of 0.1 and widens it as the target sinks. The width maps
 * linearly from 0.15 at target y 0 to 0.55 at y -0.7, capped at 0.55, and InitParam resets it to
 * 0.15.
 */
using UnityEngine;

public class Trail : MonoBehaviour
{
    public Transform target;
    TrailRenderer trailRenderer;

    private float yStart = 0f;
    private float yEnd = -0.7f;
    private float widthMultiplierStart = 0.15f;
    private float widthMultiplierEnd = 0.55f;

    void Start()
    {
        trailRenderer = GetComponent<TrailRenderer>();
    }

    void Update()
    {
    }
    void LateUpdate()
    {
        var targetPosition = target.localPosition;
        if (trailRenderer.widthMultiplier < widthMultiplierEnd)
        {
            // For example, a target y of -0.35 gives 0.15 + (0.4 / -0.7) × (-0.35) = 0.35; once
            // the width reaches 0.55 it is no longer recomputed.
            var newWidth = (widthMultiplierEnd - widthMultiplierStart) / (yEnd - yStart) * targetPosition.y + widthMultiplierStart;
            if (newWidth > widthMultiplierEnd)
                newWidth = widthMultiplierEnd;

            trailRenderer.widthMultiplier = newWidth;
        }

        var tempPos = transform.position;
        tempPos.y = .1f;
        transform.position = tempPos;
    }

    public void InitParam()
    {
        trailRenderer.widthMultiplier = widthMultiplierStart;
    }
}
