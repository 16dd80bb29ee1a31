/*
 * Each LateUpdate with a car set pushes rig_one by the car's velocity plus Force, each scaled down
 * by lerping toward zero.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RagDollHelp : MonoBehaviour
{

    public List<Rigidbody> rig;

    public GameObject car;

    public float lerp;

    public Vector3 Force;

    public Rigidbody rig_one;

    // Use this for initialization
    void Start()
    {
        rig = gameObject.GetComponentsInChildren<Rigidbody>().ToList();
    }

    void LateUpdate()
    {
        if (car != null)
        {
            // Lerping to zero scales by 1-t. With lerp 10 at 0.02 s, this gives 0.8 of the
            // velocity and 0.9 of Force; t at or above 1 gives none.
            Vector3  Force1 =  Vector3.Lerp(car.GetComponent<Rigidbody>().velocity, Vector3.zero, Time.deltaTime *lerp);
            Vector3 Force2 =  Vector3.Lerp(Force, Vector3.zero, Time.deltaTime * (lerp / 2));
           
             rig_one.AddForce(Force1 + Force2);
        }
    }
}
