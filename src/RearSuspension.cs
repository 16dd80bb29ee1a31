using UnityEngine;

public class RearSuspension : MonoBehaviour {
		
	public IRDSWheel rearWheel;
	
	public float minAngle		= 0.0f;
	public float maxAngle;
	
	private Transform myTransform;

	// Use this for initialization
	void Start () {
		myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Compression is divided by 2.5 so a value of 2.5 reaches maxAngle; Mathf.Lerp clamps, so
		// larger compression stays at maxAngle.
		myTransform.localEulerAngles = new Vector3(Mathf.Lerp(minAngle, maxAngle, rearWheel.GetCompression() / 2.5f),0.0f,0.0f);
	}
}
