using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One axle of a car: its two wheels, whether the motor drives it and whether it steers.
/// </summary>
[Serializable]
public class AxleInfo
{
    public WheelCollider leftWheel;
    public WheelCollider rightWheel;
    public bool motor;
    public bool steering;
    public float antiRoll = 5000f;

    /// <summary>
    /// Ackermann steering: both wheels turn about one point on the line of the first axle that does
    /// not steer, so the inner wheel turns further than the outer. Input 1 turns right by maxAngle.
    /// </summary>
    public void CalculateAndApplySteering(float input, float maxAngle, List<AxleInfo> axleInfos)
    {
        float angle = input * maxAngle;
        AxleInfo fixedAxle = axleInfos.Find(a => !a.steering);
        float wheelBase = fixedAxle == null ? 0f : Vector3.Distance(Center(), fixedAxle.Center());
        if (angle == 0f || wheelBase == 0f)
        {
            leftWheel.steerAngle = angle;
            rightWheel.steerAngle = angle;
            return;
        }
        float track = Vector3.Distance(leftWheel.transform.position, rightWheel.transform.position);
        float radius = wheelBase / Mathf.Tan(Mathf.Abs(angle) * Mathf.Deg2Rad);
        float inner = Mathf.Sign(angle) * Mathf.Atan(wheelBase / (radius - track / 2f)) * Mathf.Rad2Deg;
        float outer = Mathf.Sign(angle) * Mathf.Atan(wheelBase / (radius + track / 2f)) * Mathf.Rad2Deg;
        leftWheel.steerAngle = angle > 0f ? outer : inner;
        rightWheel.steerAngle = angle > 0f ? inner : outer;
    }

    /// <summary>
    /// Puts each wheel's visual (its first child) at the wheel's world pose.
    /// </summary>
    public void ApplyLocalPositionToVisuals()
    {
        foreach (WheelCollider wheel in new[] { leftWheel, rightWheel })
        {
            Vector3 position;
            Quaternion rotation;
            wheel.GetWorldPose(out position, out rotation);
            wheel.transform.GetChild(0).position = position;
            wheel.transform.GetChild(0).rotation = rotation;
        }
    }

    /// <summary>
    /// Anti-roll bar: pushes the more compressed side up and the other down, by the difference in
    /// suspension travel (0 fully compressed, 1 fully extended or in the air) times antiRoll.
    /// </summary>
    public void CalculateAndApplyAntiRollForce(Rigidbody body)
    {
        WheelHit hit;
        float travelLeft = 1f;
        float travelRight = 1f;
        bool groundedLeft = leftWheel.GetGroundHit(out hit);
        if (groundedLeft)
            travelLeft = (-leftWheel.transform.InverseTransformPoint(hit.point).y - leftWheel.radius) / leftWheel.suspensionDistance;
        bool groundedRight = rightWheel.GetGroundHit(out hit);
        if (groundedRight)
            travelRight = (-rightWheel.transform.InverseTransformPoint(hit.point).y - rightWheel.radius) / rightWheel.suspensionDistance;
        float force = (travelLeft - travelRight) * antiRoll;
        if (groundedLeft)
            body.AddForceAtPosition(leftWheel.transform.up * -force, leftWheel.transform.position);
        if (groundedRight)
            body.AddForceAtPosition(rightWheel.transform.up * force, rightWheel.transform.position);
    }

    private Vector3 Center()
    {
        return (leftWheel.transform.position + rightWheel.transform.position) / 2f;
    }
}
