/*
 * Holds an active flag; the invisibility callback does nothing.
 */
using UnityEngine;

public class Element : MonoBehaviour
{
	public bool m_IsActive = false;

	private void OnBecameInvisible() 
	{
	}
}
