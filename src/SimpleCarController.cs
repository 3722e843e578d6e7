/*
 * Drives a wheel-collider car from an on-screen joystick. Start sets physics substeps on every
 * wheel. Each FixedUpdate, joystick x steers the steering axles and joystick y sets motor torque
 * on the powered axles. Every axle then syncs its wheel visuals and applies anti-roll force to the
 * body. Update applies and releases brakes on the powered axles with the Space key. Steering,
 * visual sync and anti-roll live in the axle type.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleInputNamespace;
public class SimpleCarController : MonoBehaviour {
    public Joystick js;
    public List<AxleInfo> axleInfos; 
    public float maxMotorTorque; 
    public float maxSteeringAngle;
    public float BreakForce;
public Rigidbody body;
    private void Start()
    {
        for (int i = 0; i < axleInfos.Count; i++)
        {
            // Wheels below 5 units per second get 12 substeps, and faster wheels get 15.
            axleInfos[i].leftWheel.ConfigureVehicleSubsteps(5, 12, 15);
            axleInfos[i].rightWheel.ConfigureVehicleSubsteps(5, 12, 15);
        }
        }
    public void FixedUpdate()
    {
       
        // Torque scales linearly with the vertical axis. For example, a maximum of 500 with the
        // axis at 0.5 gives 250 on each powered wheel.
        float motor = maxMotorTorque * js.yAxis.value;

        foreach (AxleInfo axleInfo in axleInfos)
        {
            // The whole axle list is passed along with the horizontal axis and the maximum angle.
            if (axleInfo.steering) { axleInfo.CalculateAndApplySteering(js.xAxis.value, maxSteeringAngle,axleInfos); }
            if (axleInfo.motor)
            {
                axleInfo.leftWheel.motorTorque = motor; axleInfo.rightWheel.motorTorque = motor;
            }
            axleInfo.ApplyLocalPositionToVisuals();
            // Runs for every axle, whether or not it steers or is powered.
            axleInfo.CalculateAndApplyAntiRollForce(body);
        }
    }
    public void Update()
    {
        foreach (AxleInfo axleInfo in axleInfos)
        {
            if (axleInfo.motor)
            {
              
                // Key-down and key-up events are read in Update because they last only one frame,
                // and FixedUpdate can miss them. Brake torque stays set between the two events.
                // Only powered axles brake.
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    axleInfo.leftWheel.brakeTorque = BreakForce;
                    axleInfo.rightWheel.brakeTorque = BreakForce;
                }

                if (Input.GetKeyUp(KeyCode.Space))
                {
                    axleInfo.leftWheel.brakeTorque = 0;
                    axleInfo.rightWheel.brakeTorque = 0;
                }
            }

        }
    }

}
