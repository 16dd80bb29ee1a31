/*
 * Builds a race scene with Program.Race, changes one setting on a part, and advances time with
 * Program.Play. Each test then reads back transforms, rigidbody velocity or animator IK state.
 * Every test makes its own scene, so changes in one test do not carry into another.
 */
using System;
using UnityEngine;
using Xunit;

public class RaceTests
{
    [Fact]
    public void ArrowTurnsAboutYTowardAFinishMadeLater()
    {
        Program.RaceScene race = Program.Race();
        // With no Finish-tagged object, 0.1 s of play must leave the arrow unrotated.
        UnityEngine.Object.Destroy(GameObject.FindGameObjectWithTag("Finish"));
        Program.Play(0.1f);
        Assert.Equal(Vector3.zero, race.arrow.transform.rotation.eulerAngles);

        var finish = new GameObject("late finish") { tag = "Finish" };
        finish.transform.position = new Vector3(-10, 7, 10);
        // A single step must pick up a finish created after the scene was built.
        Program.Play(Program.Step);
        Vector3 angles = race.arrow.transform.rotation.eulerAngles;
        Assert.Equal(0, angles.x);
        // Pitch stays 0 even though the finish is 7 units up, so the arrow turns only about Y.
        // Euler angles read back in 0 to 360, so a -45 degree turn shows as 315.
        Assert.Equal(315, angles.y, 3);
    }

    [Fact]
    public void SwingArmFollowsCompressionUpToMaxAngle()
    {
        Program.RaceScene race = Program.Race();
        race.suspension.minAngle = 5;
        Program.Play(Program.Step);
        // maxAngle 20, compression 1: 5 + 15 * 1 / 2.5
        Assert.Equal(11, race.suspension.transform.localEulerAngles.x, 3);

        // Compression 4 would give 5 + 15 * 4 / 2.5 = 29, which is above maxAngle, so the angle is
        // held at 20.
        race.suspension.rearWheel.compression = 4;
        Program.Play(Program.Step);
        Assert.Equal(20, race.suspension.transform.localEulerAngles.x, 3);
    }

    [Fact]
    public void RagDollIsPulledOnlyWhileACarIsSet()
    {
        Program.RaceScene race = Program.Race();
        Program.Play(Program.Step);
        // lerp 10 over 0.02 s: 80% of the car's (0, 0, 20) and 90% of Force (0, 5, 0), for 0.02 s.
        Vector3 velocity = race.ragDoll.rig_one.velocity;
        Assert.Equal(0.09f, velocity.y, 4);
        Assert.Equal(0.32f, velocity.z, 4);

        // Once the car is cleared, one more step must leave the velocity exactly as it was.
        race.ragDoll.car = null;
        Program.Play(Program.Step);
        Assert.Equal(velocity, race.ragDoll.rig_one.velocity);
    }

    [Fact]
    public void RiderIKFollowsBodyAndTargetsOnlyWithABody()
    {
        Program.RaceScene race = Program.Race();
        Mecka rider = race.rider;
        Animator animator = rider.GetComponent<Animator>();
        // A 30 degree yaw keeps the body rotation check from passing trivially with identity.
        rider.body.rotation = Quaternion.Euler(0, 30, 0);
        Program.Play(Program.Step);

        Assert.Equal(rider.body.position, animator.bodyPosition);
        Assert.Equal(rider.body.rotation, animator.bodyRotation);
        var targets = new[] { rider.leftFootObj, rider.rightFootObj, rider.leftHandObj, rider.rightHandObj };
        var weights = new[] { rider.leftFootPositionWeight, rider.rightFootPositionWeight, rider.leftHandPositionWeight, rider.rightHandPositionWeight };
        var turns = new[] { rider.leftFootRotationWeight, rider.rightFootRotationWeight, rider.leftHandRotationWeight, rider.rightHandRotationWeight };
        // AvatarIKGoal runs LeftFoot, RightFoot, LeftHand, RightHand from 0, matching the array
        // order, so the cast picks each goal's own values.
        foreach (AvatarIKGoal goal in Enum.GetValues<AvatarIKGoal>())
        {
            Assert.Equal(targets[(int)goal].position, animator.GetIKPosition(goal));
            Assert.Equal(weights[(int)goal], animator.GetIKPositionWeight(goal));
            Assert.Equal(turns[(int)goal], animator.GetIKRotationWeight(goal));
        }

        race = Program.Race();
        // In a fresh scene with no body, the animator's body position must stay zero and its IK
        // weights at 0.
        race.rider.body = null;
        Program.Play(Program.Step);
        animator = race.rider.GetComponent<Animator>();
        Assert.Equal(Vector3.zero, animator.bodyPosition);
        Assert.Equal(0, animator.GetIKPositionWeight(AvatarIKGoal.LeftHand));
    }
}
