/*
 * Checks once per frame until localization has loaded, then opens MenuScreen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartupManager : MonoBehaviour
{
    IEnumerator Start()
    {
        // Requires LocalizationManager.instance to exist when Start runs.
        while(LocalizationManager.instance.GetIsReady() == false)
        {
            yield return null;
        }

        SceneManager.LoadScene("MenuScreen");
    }
    
}
