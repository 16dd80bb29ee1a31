/*
 * Turns this object about the vertical only, toward the object tagged Finish, searching for it
 * each frame until one exists.
 */
using UnityEngine;

public class flechelook : MonoBehaviour 
{

    public GameObject obj;

	// Use this for initialization
	void Start () {
	
	}

    void LateUpdate()
    {
        if (obj == null)
        {
            obj = GameObject.FindGameObjectWithTag("Finish");
        }
        if (obj != null)
        {
            Vector3 lookat = new Vector3(obj.transform.position.x, transform.position.y, obj.transform.position.z);
            transform.LookAt(lookat);
        }
    }
}
