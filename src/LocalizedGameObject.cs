/*
 * Shows its targets only when the current language equals Language and hides them otherwise. It
 * does nothing if there is no LocalizationManager.
 */
using UnityEngine;

public class LocalizedGameObject : MonoBehaviour
{
	public GameObject[] targets;
	public string Language = "EN"; // default

	void Start () 
	{
		if(LocalizationManager.instance == null)
		{
			return;
		}

		if(LocalizationManager.instance.CurrentLanguage != Language)
		{
			foreach(var target in targets)
			{
				target.SetActive(false);
			}
		}
		else
		{
			foreach(var target in targets)
			{
				target.SetActive(true);
			}
		}
	}
}
