/*
 * Waits for OB to become active, then counts down from 8 on SSTimer once per second and reloads
 * the scene named SampleScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class STimer : MonoBehaviour
{
    public Text SSTimer;

    public GameObject OB;
    bool countdownStarted;
    // Update is called once per frame
    void Update()
    {
        if(OB.activeInHierarchy == true && !countdownStarted)
        {
            // Set before the coroutine starts, so the active check, which stays true on every
            // later frame, starts only one countdown instead of one per frame.
            countdownStarted = true;
            StartCoroutine(RespawnCountdown());
        }
    }
    public IEnumerator RespawnCountdown()
    {
        SSTimer.text = "8";
        yield return new WaitForSeconds(1);
        SSTimer.text = "7";
        yield return new WaitForSeconds(1);
        SSTimer.text = "6";
        yield return new WaitForSeconds(1);
        SSTimer.text = "5";
        yield return new WaitForSeconds(1);
        SSTimer.text = "4";
        yield return new WaitForSeconds(1);
        SSTimer.text = "3";
        yield return new WaitForSeconds(1);
        SSTimer.text = "2";
        yield return new WaitForSeconds(1);
        SSTimer.text = "1";
        yield return new WaitForSeconds(1);
        // Reached eight seconds after OB is first seen active. A single-mode scene load unloads
        // the current scene along with this component.
        SceneManager.LoadScene("SampleScene");
    }
}
