/*
 * Aims this transform at target and turns its x angle into finalZ, which Player uses for its z
 * rotation.
 */
using UnityEngine;

public class PlayerRot : MonoBehaviour
{
    public Transform target;

    public float pr;
    public float prr;
    public float finalZ;

    [SerializeField] private float eulerAngX;
    [SerializeField] private float eulerAngY;
    [SerializeField] private float eulerAngZ;
    void Update()
    {
        transform.LookAt(target);


        // Uses pr and eulerAngX from earlier frames, so finalZ lags the current LookAt angle by
        // one to three frames.
        finalZ = pr - eulerAngX - eulerAngX;

        eulerAngX = prr;

        prr = pr += 180;

        pr = -transform.localEulerAngles.x;



        eulerAngY = transform.localEulerAngles.y;
        eulerAngZ = transform.localEulerAngles.z;
    }
}
