/*
 * Shows a five-second countdown, then fires rockets at random intervals. Shoot sets isRocket false
 * after a delay and restarts itself. Update answers each false by spawning one rocket at a random
 * height and shaking the camera. When the countdown ends, the score timer is also reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Enemy : MonoBehaviour
{
    public GameObject EnemyPref;
    public bool isRocket = true;
    public CameraShake cameraShake;
    public float yy;
    public float rTime;

    public Text ScoreText;

    public CountDownTimer TimerCount;


    void Start()
    {
      
        StartCoroutine(StartCountdown());
        
    }

    // Update is called once per frame
    void Update()
    {
        if (isRocket == false)
        {
            Instantiate(EnemyPref, new Vector3(-112.5f, yy, 0), Quaternion.Euler(0, 0, -90));
            // The spawn happens in Update rather than in Shoot, so the rocket uses the yy drawn on
            // the previous frame.
            StartCoroutine(cameraShake.Shake(1.3f, 1f));
            isRocket = true;
        }
        // Both values are redrawn every frame, so each is whatever was last drawn. WaitForSeconds
        // reads rTime once, at the moment Shoot yields.
        yy = UnityEngine.Random.Range(-30f, 30f);
        rTime = UnityEngine.Random.Range(2f, 3f);

    }
    public IEnumerator Shoot()
    {
        yield return new WaitForSeconds(rTime);
        isRocket = false;
        StartCoroutine(Shoot());
    }
    public IEnumerator StartCountdown()
    {
        ScoreText.text = "5";
        yield return new WaitForSeconds(1);
        ScoreText.text = "4";
        yield return new WaitForSeconds(1);
        ScoreText.text = "3";
        yield return new WaitForSeconds(1);
        ScoreText.text = "2";
        yield return new WaitForSeconds(1);
        ScoreText.text = "1";
        yield return new WaitForSeconds(1);
        ScoreText.text = "Go";
        StartCoroutine(Shoot());
        TimerCount.TimeS();
    }

}
