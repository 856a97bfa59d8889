/*
 * Drives a spawned object forward in steps and removes it by position. After a 0.2 s delay it
 * moves one local unit up every 0.1 s, and once x reaches -10 obje is destroyed. A trigger entered
 * while x is at most -47.5 deactivates the object tagged BOOL.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rocket : MonoBehaviour
{
    public Transform rocket;
    public GameObject obje;
    bool canStartMoving = true;

    GameObject BOOL;
    void Start()
    {
        BOOL = GameObject.FindGameObjectWithTag("BOOL");
    }
    void FixedUpdate()
    {
        if(rocket.position.x >= 0)
        {
            obje.SetActive(false);
        }
        if(rocket.position.x >= -10)
        {
            Destroy(obje);
            return;
        }
        if(canStartMoving == true)
        {
            // canStartMoving makes FixedUpdate start the delay only once, because Move loops
            // forever and never ends on its own.
            StartCoroutine(MoveAfterDelay());
            canStartMoving = false;
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (rocket.position.x <= -47.5)
        {

            Debug.Log("wORKING");

            BOOL.SetActive(false);
        }
    }
    public IEnumerator Move()
    {
        while (true)
        {
            yield return new WaitForSeconds(.1f);
            transform.Translate(0,1,0);
        }
    }
    public IEnumerator MoveAfterDelay()
    {
        yield return new WaitForSeconds(.2f);
        StartCoroutine(Move());
    }

}
