/*
 * Feeds a humanoid Animator's IK pass from scene objects. When Unity calls OnAnimatorIK, it pins
 * the body to the body transform, turns head and eyes toward look, and pulls each hand and foot
 * toward its target transform using inspector-set weights. Start must run first, because it caches
 * the Animator that OnAnimatorIK writes to.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class Mecka : MonoBehaviour 
{
    /// <summary>
    /// Cached in Start; RequireComponent ensures the GameObject has an Animator.
    /// </summary>
    Animator animator;
	
    public Transform leftFootObj;
	/// <summary>
	/// Each IK weight runs from 0, which keeps the animated pose, to 1, which reaches the target
	/// fully; 0.5 blends halfway.
	/// </summary>
	public float leftFootPositionWeight;
	public float	leftFootRotationWeight;
	
	public Transform rightFootObj;
	public float rightFootPositionWeight;
	public float rightFootRotationWeight;
	
	public Transform leftHandObj;
	public float leftHandPositionWeight;
	public float leftHandRotationWeight;
	
	public Transform rightHandObj;
	public float rightHandPositionWeight;
	public float rightHandRotationWeight;

	public bool bodytrue;

	public Transform body;

    public float rotationx;

    public Rigidbody moto;

    public Animation ani;

    public LevelManager level;

    public GameObject look;

    // Use this for initialization
    void Start ()
    {
        animator = GetComponent<Animator>();

        // Needs an active object named LevelManager in the scene when Start runs.
        level = GameObject.Find("LevelManager").GetComponent<LevelManager>();
    }
	
	// Update is called once per frame
	void Update ()
    {
       
	}

	void OnAnimatorIK(int Layer)
	{
        // With no body assigned, no IK goal is set and the other targets are not read. With body
        // set, look and all four limb targets must be assigned too.
        if (body)
        {
            animator.bodyPosition = body.position;
            animator.bodyRotation = body.rotation;
            animator.SetLookAtPosition(look.transform.position);
			// Full overall weight, no body turn, full head and eyes, with movement clamped to half
			// range.
			animator.SetLookAtWeight(1, 0.0f, 1f, 1f, 0.5f);

			animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot,leftFootPositionWeight);
			animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot,leftFootRotationWeight);
			animator.SetIKPosition(AvatarIKGoal.LeftFoot, leftFootObj.position);
			animator.SetIKRotation(AvatarIKGoal.LeftFoot, leftFootObj.rotation);
		
			animator.SetIKPositionWeight(AvatarIKGoal.RightFoot,rightFootPositionWeight);
			animator.SetIKRotationWeight(AvatarIKGoal.RightFoot,rightFootRotationWeight);
			animator.SetIKPosition(AvatarIKGoal.RightFoot, rightFootObj.position);
			animator.SetIKRotation(AvatarIKGoal.RightFoot, rightFootObj.rotation);
		
			animator.SetIKPositionWeight(AvatarIKGoal.LeftHand,leftHandPositionWeight);
			animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, leftHandRotationWeight);
			animator.SetIKPosition(AvatarIKGoal.LeftHand, leftHandObj.position);
			animator.SetIKRotation(AvatarIKGoal.LeftHand, leftHandObj.rotation);
			
			animator.SetIKPositionWeight(AvatarIKGoal.RightHand,rightHandPositionWeight);
			animator.SetIKRotationWeight(AvatarIKGoal.RightHand,rightHandRotationWeight);
			animator.SetIKPosition(AvatarIKGoal.RightHand, rightHandObj.position);
			animator.SetIKRotation(AvatarIKGoal.RightHand, rightHandObj.rotation);
        }
	}
}
