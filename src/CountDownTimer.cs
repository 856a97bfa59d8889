/*
 * Counts seconds up every frame and shows them as a score. While BOol stays active the score
 * follows the count. Once BOol is inactive the score freezes and the UI switches to the end
 * screen: the final text and respawn text are shown, and the game objects and buttons are hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountDownTimer : MonoBehaviour
{
    public float currentTime = 0f;
    float startingTime;
    public float finalTime = 0f;
    public bool cTime = false;

    public GameObject BOol;
    public GameObject FinalText;

    public GameObject GameManager;
    public GameObject GTimer;
    public GameObject RespawnText;

    public GameObject left;
    public GameObject right;
    public Text finalText;

    public void TimeS()
    {
        // startingTime is private and never assigned, so it keeps its default and this restarts
        // the count at 0.
        currentTime = startingTime;
    }
    void Update()
    {
        currentTime += Time.deltaTime;
        
        if(cTime == true)
        {
            // Rounds to two decimals: 12.3456 becomes 1234.56, rounds to 1235, and divides back to
            // 12.35.
            finalTime = Mathf.Round(currentTime * 100.0f) / 100.0f;
        }
        finalText.text = "Score: " + finalTime + " Seconds";

        if(BOol.activeInHierarchy == false)
        {
            cTime = false;
            FinalText.SetActive(true);
            GameManager.SetActive(false);
            GTimer.SetActive(false);
            RespawnText.SetActive(true);
            left.SetActive(false);
            right.SetActive(false);
        }
        if (BOol.activeInHierarchy == true)
        {
            cTime = true;
        }
    }
}
