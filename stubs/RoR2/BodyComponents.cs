// Stand-in for the game's small RoR2 body components: motor, direction, input bank, model locator, child locator, and the like.
using System;
using System.Collections.Generic;
using KinematicCharacterController;
using UnityEngine;

namespace RoR2
{
    public class CharacterMotor : MonoBehaviour
    {
        public struct MovementHitInfo
        {
        }

        public delegate void MovementHitDelegate(ref MovementHitInfo movementHitInfo);

        public event MovementHitDelegate onMovementHit;

        public KinematicCharacterMotor Motor;
        public Vector3 velocity;
        public Vector3 moveDirection;
        public Vector3 rootMotion;
        public float airControl = 0.25f;
        public float mass = 1f;
        public int jumpCount;

        public bool isGrounded => Motor && Motor.GroundingStatus.IsStableOnGround;

        private void Awake()
        {
            if (!Motor) Motor = GetComponent<KinematicCharacterMotor>();
        }

        /// <summary>
        /// Both flags are ignored here; in the game disableAirControlUntilCollision cuts air
        /// control until the next hit.
        /// </summary>
        public void ApplyForce(Vector3 force, bool alwaysApply = false, bool disableAirControlUntilCollision = false)
        {
            velocity += force / mass;
        }

        // Walks toward moveDirection at the body's move speed, changing speed by its acceleration (times airControl in the air),
        // and falls by gravity off the ground; world geometry in the way stops the move, reports a hit and grounds on a floor;
        // a body not rising is grounded while a floor lies just below it.
        private void FixedUpdate()
        {
            CharacterBody body = GetComponent<CharacterBody>();
            bool grounded = velocity.y <= 0f && FloorBelow();
            if (body)
            {
                Vector3 walk = Vector3.MoveTowards(new Vector3(velocity.x, 0f, velocity.z), new Vector3(moveDirection.x, 0f, moveDirection.z) * body.moveSpeed,
                    body.acceleration * (grounded ? 1f : airControl) * Time.fixedDeltaTime);
                velocity = new Vector3(walk.x, velocity.y, walk.z);
            }
            if (grounded) velocity.y = 0f;
            else velocity += Physics.gravity * Time.fixedDeltaTime;
            Vector3 step = velocity * Time.fixedDeltaTime + rootMotion;
            rootMotion = Vector3.zero;
            grounded = false;
            // The game moves bodies through KinematicCharacterMotor with capsule collision. This
            // stub casts a single ray from the pivot, so geometry beside that line does not block
            // the move.
            if (step != Vector3.zero && Physics.Raycast(transform.position, step, out RaycastHit hit, step.magnitude, LayerIndex.world.mask))
            {
                // Stopping just short of the geometry leaves a later move away from it free.
                step = step.normalized * Mathf.Max(hit.distance - 0.001f, 0f);
                MovementHitInfo info = default;
                onMovementHit?.Invoke(ref info);
                if (hit.normal.y > 0.5f)
                {
                    grounded = true;
                    velocity.y = 0f;
                }
            }
            transform.position += step;
            if (velocity.y <= 0f && FloorBelow()) grounded = true;
            if (Motor) Motor.GroundingStatus.IsStableOnGround = grounded;
        }

        private bool FloorBelow() => Physics.Raycast(transform.position + Vector3.up * 0.1f, Vector3.down, out RaycastHit floor, 0.2f, LayerIndex.world.mask) && floor.normal.y > 0.5f;
    }

    public class CharacterDirection : MonoBehaviour
    {
        private Vector3 move;

        public Vector3 forward;
        public bool shouldDirectPitch;

        // A move vector that isn't zero turns forward to it.
        public Vector3 moveVector
        {
            get => move;
            set
            {
                move = value;
                if (value != Vector3.zero) forward = value;
            }
        }

        // The model base faces forward on the horizontal plane; a zero vector keeps the old facing.
        private void Update()
        {
            Vector3 flat = new Vector3(forward.x, 0f, forward.z);
            ModelLocator locator = GetComponent<ModelLocator>();
            if (flat != Vector3.zero && locator && locator.modelBaseTransform) locator.modelBaseTransform.rotation = Quaternion.LookRotation(flat);
        }
    }

    public class RigidbodyMotor : MonoBehaviour
    {
        public Rigidbody rigid;

        public void ApplyForceImpulse(in PhysForceInfo forceInfo)
        {
            if (rigid) rigid.AddForce(forceInfo.force, ForceMode.Impulse);
        }
    }

    public class InputBankTest : MonoBehaviour
    {
        // A host presses or releases a button with PushState; it stays held until released.
        public struct ButtonState
        {
            public bool down;
            public bool wasDown;

            public bool justPressed => down && !wasDown;
            public bool justReleased => !down && wasDown;

            public void PushState(bool newState)
            {
                wasDown = down;
                down = newState;
            }
        }

        public Vector3 aimDirection = Vector3.forward;
        public Vector3 moveVector;
        public ButtonState skill1;
        public ButtonState skill2;
        public ButtonState skill3;
        public ButtonState skill4;
        public ButtonState jump;

        public Vector3 aimOrigin => transform.position;

        // The frame is over: what is down now was down last frame.
        private void LateUpdate()
        {
            skill1.PushState(skill1.down);
            skill2.PushState(skill2.down);
            skill3.PushState(skill3.down);
            skill4.PushState(skill4.down);
            jump.PushState(jump.down);
        }
    }

    public class CameraTargetParams : MonoBehaviour
    {
        public float fovOverride = -1f;
    }

    /// <summary>
    /// Does nothing here; in the game it puts the target state machine into stun or freeze states
    /// when the body is hit by stunning or freezing damage.
    /// </summary>
    public class SetStateOnHurt : MonoBehaviour
    {
        public bool canBeStunned = true;
        public bool canBeFrozen = true;
        public EntityStateMachine targetStateMachine;
        public EntityStateMachine[] idleStateMachine = new EntityStateMachine[0];
    }

    /// <summary>
    /// Does nothing here; in the game, on death, it sets the death state machine to the death state
    /// and idles the others.
    /// </summary>
    public class CharacterDeathBehavior : MonoBehaviour
    {
        public EntityStateMachine deathStateMachine;
        public EntityStateMachine[] idleStateMachine = new EntityStateMachine[0];
    }

    // Hides its object when it starts.
    public class DisableOnStart : MonoBehaviour
    {
        private void Start()
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Nothing ragdolls in this stub, and the listed components stay enabled.
    /// </summary>
    public class RagdollController : MonoBehaviour
    {
        public Behaviour[] componentsToDisableOnRagdoll = new Behaviour[0];
    }

    public class SfxLocator : MonoBehaviour
    {
        public string jumpSound;
    }

    public class EquipmentSlot : MonoBehaviour
    {
        public EquipmentIndex equipmentIndex = EquipmentIndex.None;
    }

    public class ModelLocator : MonoBehaviour
    {
        public Transform modelTransform;
        public Transform modelBaseTransform;
    }

    public class ChildLocator : MonoBehaviour
    {
        [Serializable]
        public struct NameTransformPair
        {
            public string name;
            public Transform transform;
        }

        public NameTransformPair[] transformPairs = new NameTransformPair[0];

        public int FindChildIndex(string childName) => Array.FindIndex(transformPairs, p => p.name == childName);

        public Transform FindChild(int childIndex) => childIndex >= 0 && childIndex < transformPairs.Length ? transformPairs[childIndex].transform : null;

        public Transform FindChild(string childName) => FindChild(FindChildIndex(childName));
    }

    public class CharacterModel : MonoBehaviour
    {
        [Serializable]
        public struct RendererInfo
        {
            public Renderer renderer;
            public Material defaultMaterial;
        }

        public CharacterBody body;
        public RendererInfo[] baseRendererInfos = new RendererInfo[0];
        public ItemDisplayRuleSet itemDisplayRuleSet;
        public List<TemporaryOverlayInstance> temporaryOverlays = new List<TemporaryOverlayInstance>();

        // Overlays end once their duration has passed.
        private void FixedUpdate()
        {
            foreach (TemporaryOverlayInstance overlay in temporaryOverlays.ToArray())
            {
                overlay.stopwatch += Time.fixedDeltaTime;
                if (overlay.stopwatch >= overlay.duration) temporaryOverlays.Remove(overlay);
            }
        }
    }

    public class TemporaryOverlayInstance
    {
        public float duration;
        public float stopwatch;
        public bool destroyComponentOnEnd;
        public bool animateShaderAlpha;
        public Material originalMaterial;
        public AnimationCurve alphaCurve;
        public CharacterModel inspectorCharacterModel;

        public void AddToCharacterModel(CharacterModel characterModel)
        {
            if (characterModel) characterModel.temporaryOverlays.Add(this);
        }
    }

    public static class TemporaryOverlayManager
    {
        /// <summary>
        /// The object argument is ignored; the overlay takes effect only once AddToCharacterModel
        /// adds it.
        /// </summary>
        public static TemporaryOverlayInstance AddOverlay(GameObject gameObject) => new TemporaryOverlayInstance();
    }
}
