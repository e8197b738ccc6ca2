/*
 * An empty component with no fields or behaviour.
 */
using UnityEngine;

public class SIREN_adScript_V1 : MonoBehaviour
{
}
