/*
 * Third-person player controller driven by InputManager each frame. It checks ground contact,
 * tracks the nearest weapon pickup and picks a movement state from input, then sets Rigidbody
 * velocity and camera look. The melee swing and the slam hit EnemyScript components inside
 * layer-masked boxes, and the slam freezes movement and look through canMove for two seconds.
 * Nutrition objects that touch the trigger heal the GameManager's tree, and GameManager clears
 * canMove when the game is lost.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    [RequireComponent(typeof(Rigidbody))]
    public class PlayerMovement : MonoBehaviour
    {
        Rigidbody rb;

        // Data Members
        [SerializeField] float speed = 5;
        [SerializeField] float burrowSpeed = 10;
        [SerializeField] float jumpHeight = 5;

        // Look Members
        [SerializeField] float mouseSensitivityHorizontal = 45;
        [SerializeField] float mouseSensitivityVertical = 45;
        [SerializeField] float lookXLimit = 90f;
        [Range(3.5f, 7.5f)]
        [SerializeField] float distance = 3f;

        // Ground
        [SerializeField] Transform groundCheck;
        [SerializeField] LayerMask groundLayer;
        [SerializeField] GameObject playerModel;
        [SerializeField] GameObject burrowParticle;
        
        /// <summary>
        /// Refreshed at the start of every Update; jump and burrow act only while it is true.
        /// </summary>
        bool isGrounded;

        // Camera
        [SerializeField] Transform playerCameraTransform;
        [SerializeField] Camera mainCamera;

        [Header("Combat")]
        // Player Combat
        [SerializeField] int maxHealth = 100;
        int currentHealth;

        [SerializeField] float swingCooldown = 3;
        [SerializeField] Vector3 swingSize = Vector3.one;
        [SerializeField] Transform swingOrigin;
        [SerializeField] int meleeDamage = 3;
        [SerializeField] LayerMask enemyLayer;
        float lastSwing;

        [SerializeField] float slamCooldown = 3;
        [SerializeField] Vector3 slamSize = Vector3.one;
        [SerializeField] int slamDamage = 10;
        [SerializeField] Transform slamOrigin;
        float lastSlam;

        // Animation
        [Header("Animations")]
        [SerializeField] Animator playerAnimator;

        // Items
        [Header("Items")]
        [Space(15)]
        [SerializeField] float pickupRange = 3;
        [SerializeField] LayerMask itemPickupLayer;
        [SerializeField] Transform hand;

        public WeaponScript equippedWeapon; // reference to item script
        /// <summary>
        /// Nearest pickup found so far. It persists across frames and is what Interact equips.
        /// </summary>
        WeaponPickup selectedWeapon; // reference to object with WeaponPickup script

        [Header("SFX")]
        [SerializeField] AudioClip jumpSFX;
        [SerializeField] AudioClip meleeSFX;
        [SerializeField] AudioClip burrowSFX;
        [SerializeField] AudioClip deathSFX;

        public bool canMove = true;

        public enum MoveState
        {
            Idle,
            Walking,
            Jumping,
            Burrowing
        }

        public MoveState currentMoveState;
        /// <summary>
        /// Accumulated vertical look angle in degrees, kept within plus or minus lookXLimit.
        /// </summary>
        float rotationX;
        private void Awake()
        {
            rb = GetComponent<Rigidbody>();
            currentMoveState = MoveState.Walking;
            currentHealth = maxHealth;
        }
        void Start()
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
        public void Update()
        {

            // A 0.2-unit sphere at groundCheck, tested against groundLayer, decides grounding. The
            // Grounded animator trigger is set on every frame of contact.
            if (Physics.CheckSphere(groundCheck.position, 0.2f, groundLayer))
            {
                isGrounded = true;
                playerAnimator.SetTrigger("Grounded");
            }
            else
            {
                isGrounded = false;
            }
            mainCamera.transform.localPosition = new Vector3(mainCamera.transform.localPosition.x, mainCamera.transform.localPosition.y, -distance);
            // find nearest weapon
            foreach (Collider collider in Physics.OverlapSphere(transform.position, pickupRange, itemPickupLayer))
            {
                // A pickup replaces the selection only if it is nearer than the selected one, so
                // after the loop the nearest weapon in range is selected. A weapon that has left
                // range stays selected until a nearer one appears.
                if (collider.GetComponent<WeaponPickup>()) // if its a weapon
                {
                    WeaponPickup collectedWeapon = collider.GetComponent<WeaponPickup>();

                    if (selectedWeapon == null)
                    {
                        selectedWeapon = collectedWeapon;
                    }

                    if (Vector3.Distance(selectedWeapon.transform.position, transform.position) > Vector3.Distance(collider.transform.position, transform.position)) // check if its closest to player
                    {
                        selectedWeapon = collectedWeapon;
                    }
                }
            }

            #region State Machine Control
            // The checks run in order and later ones overwrite earlier ones, so Fire2 (burrow)
            // beats Jump, which beats walk or idle. For example, holding Fire2 while pressing Jump
            // on the same frame yields Burrowing.
            if (InputManager.instance.InpY == 0 && InputManager.instance.InpX == 0)
            {
                currentMoveState = MoveState.Idle;
            }

            if (InputManager.instance.InpY != 0 || InputManager.instance.InpX != 0)
            {
                currentMoveState = MoveState.Walking;

            }

            // Jump is true only on the press frame, so the Jumping state lasts one frame and the
            // next frame falls back to Idle or Walking.
            if (InputManager.instance.Jump)
            {
                currentMoveState = MoveState.Jumping;
                playerAnimator.SetTrigger("Jump");
            }
            if (InputManager.instance.Fire2)
            {
                currentMoveState = MoveState.Burrowing;
            }
            #endregion
            #region Combat Control

            if (InputManager.instance.Fire1)
            {
                UseWeapon();
            }

            if (InputManager.instance.Interact)
            {
                EquipSelectedWeapon();
            }

            if (InputManager.instance.Ability)
            {
                SlamAttack();
            }

            MovementStateMachine();
            MouseToLook(InputManager.instance.MouseX, InputManager.instance.MouseY);
        }

        #endregion

        //------------------------//
        //--- Movement State -----//

        #region

        Vector3 ForwardDirection()
        {
             return transform.TransformDirection(Vector3.forward);
        }
        Vector3 RightDirection()
        {
            return transform.TransformDirection(Vector3.right);
        }

        void MovementStateMachine()
        {
            bool isBurrowing = false;
            // isBurrowing stays false except in Burrowing while grounded, which selects
            // burrowSpeed and hides the model below.
            switch (currentMoveState)
            {
                case MoveState.Walking:
                    isBurrowing = false;
                    break;
                case MoveState.Jumping:
                    if (isGrounded)
                    {
                        // Vertical velocity is set outright to jumpHeight rather than added, so
                        // jumpHeight acts as an initial upward speed, not a height.
                        rb.velocity = Vector3.up * jumpHeight;
                        AudioManager.instance.PlaySFX(jumpSFX);
                    }
                    break;
                case MoveState.Burrowing:
                    if (isGrounded)
                    {
                        isBurrowing = true;
                    }
                    break;
                case MoveState.Idle:
                    break;
            }

            // Speed scales the raw axis: walking with speed 5 and InpY 1 gives valueZ 5. When
            // canMove is false both components are 0, which stops horizontal motion while gravity
            // still acts.
            float valueZ = canMove ? (isBurrowing ? burrowSpeed : speed) * InputManager.instance.InpY : 0;

            float valueX = canMove ? (isBurrowing ? burrowSpeed : speed) * InputManager.instance.InpX : 0;

            playerAnimator.SetFloat("InpX", InputManager.instance.InpX);
            playerAnimator.SetFloat("InpY", InputManager.instance.InpY);

            Vector3 velocity = (ForwardDirection() * valueZ) + (RightDirection() * valueX);
            // Keeps the current vertical speed so that jumping and falling are not cancelled when
            // the horizontal velocity is overwritten.
            velocity.y = rb.velocity.y;
            rb.velocity = velocity;

            // Burrowing swaps the visible model for the particle object, and any other frame
            // restores the model.
            if (isBurrowing)
            {
                burrowParticle.SetActive(true);
                playerModel.SetActive(false);
            }
            if (!isBurrowing)
            {
                burrowParticle.SetActive(false);
                playerModel.SetActive(true);
            }
            Debug.Log(currentMoveState);
        }
        #endregion

        //------------------------//
        //--- Camera and Look ----//

        #region
        // Camera
        void MouseToLook(float _mouseX, float _mouseY)
        {
            // Look is frozen while canMove is false, for example during the slam and after a loss.
            if (!canMove) return;
            // Moving the mouse up lowers the pitch angle. With sensitivity 45, a MouseY of 1
            // subtracts 45 degrees before the clamp to plus or minus lookXLimit.
            rotationX += -_mouseY * mouseSensitivityVertical;
            rotationX = Mathf.Clamp(rotationX, -lookXLimit, lookXLimit);
            playerCameraTransform.transform.localRotation = Quaternion.Euler(rotationX, 0, 0);
            // Yaw turns the whole body, so ForwardDirection and RightDirection follow the view
            // horizontally while pitch stays on the camera pivot.
            transform.rotation *= Quaternion.Euler(0, _mouseX * mouseSensitivityHorizontal, 0);
        }
        #endregion

        //------------------------//
        //-------- Combat --------//

        #region
        void UseWeapon()
        {
            // Cooldown on fixed time: with lastSwing 10 and swingCooldown 3, a press at 12 returns
            // early because 13 > 12 while canMove is true.
            if (lastSwing + swingCooldown > Time.fixedTime && canMove)
            {
                return;
            }
            lastSwing = Time.fixedTime;

            // swingSize is used as half extents, and every enemy-layer collider hit must carry
            // EnemyScript and takes meleeDamage. The animation and sound play even when nothing
            // was hit.
            foreach (Collider collider in Physics.OverlapBox(swingOrigin.position, swingSize, swingOrigin.rotation, enemyLayer))
            {
                collider.GetComponent<EnemyScript>().TakeHealth(meleeDamage);
                Debug.Log("Melee Hit!");
            }
            Debug.Log("Melee");
            playerAnimator.SetTrigger("SwordSwing1");
            AudioManager.instance.PlaySFX(meleeSFX);
        }

        void SlamAttack()
        {
            if (lastSlam + slamCooldown > Time.fixedTime && canMove)
            {
                return;
            }
            // The cooldown clock starts when the slam begins, not when its damage lands two
            // seconds later.
            lastSlam = Time.fixedTime;
            StartCoroutine(EnumerableSlamAttack());

        }

        IEnumerator EnumerableSlamAttack()
        {
            // Clearing canMove makes MovementStateMachine zero horizontal speed and MouseToLook
            // return early during the wind-up. Damage is applied only after the 2-second wait, at
            // slamOrigin's position at that moment.
            canMove = false;
            playerAnimator.SetTrigger("Slam");
            yield return new WaitForSeconds(2);
            foreach (Collider collider in Physics.OverlapBox(slamOrigin.position, slamSize, slamOrigin.rotation, enemyLayer))
            {
                collider.GetComponent<EnemyScript>().TakeHealth(slamDamage);
                Debug.Log("Slam Hit!");
            }
            canMove = true;
        }

        public void TakeDamage(int _amount)
        {
            currentHealth -= _amount;
        }
        #endregion

        //------------------------//
        //-------- Items --------//

        #region
        void EquipSelectedWeapon()
        {
            if (selectedWeapon == null)
            {
                return;
            }
            ItemPickup(selectedWeapon);
        }

        void ItemPickup(WeaponPickup _weaponToPickup)
        {
            // Spawns a copy of the pickup's weapon object parented to hand, and records the
            // pickup's weapon as equippedWeapon.
            Instantiate(_weaponToPickup.weapon.gameObject, hand);
            equippedWeapon = _weaponToPickup.weapon;
        }


        public void OnTriggerEnter(Collider other)
        { 
            // Objects tagged Nutritions add 10 to the tree's health through GameManager.instance
            // and are destroyed, so each one is collected once.
            if(other.gameObject.tag == "Nutritions")
                {
                    GameManager.instance.TreeAddHealth(10);
                    Destroy(other.gameObject);
                }
        }
        #endregion

    }

}
