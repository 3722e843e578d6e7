/*
 * Drives the player's rigidbody each frame from keyboard or an on-screen joystick, with top speed
 * cut by carried weight. It then turns the player, feeds the animator and keeps the minimap camera
 * overhead.
 */
using UnityEngine;
using SimpleInputNamespace;

namespace InventoryChunk{
    public class Movement : MonoBehaviour
    {
        public Joystick _joyctick;
        public Animator playerAnimator;
        public Inventory inventory;
        int maximalSpeed = 6;
        public float maxSpeed;
        public float speed, x, y;
        public Vector3 vc3, vc32;
        public Rigidbody _rb;

        void Awake()
        {
            // The minimap camera hovers at height 20; only its x and z follow the player.
            vc3.y = 20;
        }
        
        void Update()
        {
            // Weight
            if (inventory.WeightAllFloat <= inventory.WeightMaxFloat)
            {
                // Within the limit speed barely drops: 6 minus the weight ratio divided by 7.5, so
                // half load gives about 5.93.
                maxSpeed = maximalSpeed - inventory.WeightAllFloat / inventory.WeightMaxFloat / (1.25f * maximalSpeed);
            }
            else
            {
                // Over the limit the cap is 2.5, and at 1.2 times the limit or more, such as 120
                // of 100, it is 0.01.
                maxSpeed = 2.5f;
                if (inventory.WeightAllFloat - inventory.WeightMaxFloat * .2 >= inventory.WeightMaxFloat)
                    maxSpeed = 0.01f; 
            }

            speed = speed > maxSpeed ? maxSpeed : speed;

            if (!inventory.register && !Input.GetKeyDown(KeyCode.LeftShift) && !inventory.s.console.activeSelf)
            {
                if (inventory.pickuping || inventory.hitting)
                {
                    // While picking up or hitting, Update returns before velocity, animation and
                    // speed are touched this frame.
                    return;
                }
                // mobile
                if ((Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.D)) == false)
                {
                    // Joystick axes are read only when no WASD key is held. Held keys override
                    // them, with D winning over A and W winning over S.
                    x = _joyctick.xAxis.value;
                    y = _joyctick.yAxis.value;
                }
                // dop    
                if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.D))
                {
                    x = 0;
                    y = 0;
                }

                if (Input.GetKey(KeyCode.D))
                {
                    x = 1;
                }

                if (Input.GetKey(KeyCode.A) && !Input.GetKey(KeyCode.D))
                {
                    x = -1;
                }

                if (Input.GetKey(KeyCode.W))
                {
                    y = 1;
                }

                if (Input.GetKey(KeyCode.S) && !Input.GetKey(KeyCode.W))
                {
                    y = -1;
                }
            }

            if (x != 0 || y != 0)
            {
                if (inventory.isOpened)
                {
                    x = 0;
                    y = 0;
                }
                
                // Forward input moves the body along world +X and right input along world -Z.
                vc32.x = y * maxSpeed;
                vc32.z = -x * maxSpeed;
                _rb.velocity = vc32;
                inventory.player.rotation = new Quaternion(0, inventory.player.rotation.y,0,inventory.player.rotation.w);
                if (_rb.velocity != Vector3.zero) 
                    inventory.player.rotation = Quaternion.LookRotation(_rb.velocity);
                
                // speed is last frame's velocity magnitude, capped at maxSpeed, so the animator
                // value runs from 0.08 up to about 1.08.
                inventory.setsp = speed / maximalSpeed + .08f;
                playerAnimator.SetFloat("speed", inventory.setsp);
                vc3.x = inventory.player.position.x;
                vc3.z = inventory.player.position.z;
                inventory.s.minimapCam.transform.position = vc3;
            }
            else
            {
                playerAnimator.SetFloat("speed", 0);
            }

            speed = _rb.velocity.magnitude;
        }
    }
}
