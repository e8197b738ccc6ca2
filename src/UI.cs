using UnityEngine;

/// <summary>
/// The scene's UI: the revive offer shown after an even death and hidden once the rewarded video ends.
/// </summary>
public class UI : BaseSceneManager<UI>
{
	public GameObject revivePanel;

	public void ShowRevive()
	{
		revivePanel.SetActive(true);
	}

	public void ReviveSuccessful(bool isSuccessful)
	{
		revivePanel.SetActive(false);
		if (isSuccessful)
		{
			GameObject.FindWithTag("Player").GetComponent<PlayerController>().Revive();
		}
	}
}
