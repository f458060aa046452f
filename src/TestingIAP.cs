using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Starts IAP setup as soon as the scene loads.
/// </summary>
public class TestingIAP : MonoBehaviour
{
    public IAPManager manager;
    // Start is called before the first frame update
    void Start()
    {
        manager.InitIAP();
    }

    /// <summary>
    /// Prints the manager's name once a second for 20 seconds when started as a coroutine.
    /// </summary>
    IEnumerator Printer()
    {
        for (int i = 0; i < 20; i++)
        {
            yield return new WaitForSeconds(1f);
            print(manager.gameObject.name);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
