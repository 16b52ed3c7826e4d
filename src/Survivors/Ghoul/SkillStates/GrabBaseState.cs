/*
 * Holds the character on a grabbed body for duration seconds. On entry it finds the grabbed body's
 * hurt box nearest this character, parents a new anchor to it, moves the character to the
 * fakeActor layer and turns the model locator off. Each tick the authority zeroes motion and
 * leaves at duration, while any peer leaves once the grabbed body is dead. On exit the character
 * is lifted 2.25 units, the anchor is destroyed, the dismount plays, and the layer and model
 * locator are restored. grabbedBody must be set before entry and travels in the serialized state.
 */
using GhoulMod.Survivors.Ghoul.Components;
using RoR2;
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class GrabBaseState : GhoulBaseSkillState
    {
		public Collider grabbedCollider;

        public float duration = 1f;

        public CharacterBody grabbedBody { get; set; }

        /// <summary>
        /// Child of the grabbed collider, so it moves and turns with that body; destroyed in
        /// OnExit.
        /// </summary>
        private GameObject _anchor;
        private Vector3 _initialPosition;
        private Vector3 _lastPosition;
        private Quaternion _lastRotation;
        private Transform _modelTransform;

        public override void OnEnter()
        {
            base.OnEnter();

            grabbedCollider = findClosestHurtbox();

            // Null means no usable hurt box, and the state leaves right away.
            if (grabbedCollider == null)
            {
                outer.SetNextStateToMain();
                return;
            }

            // The anchor sits at the center of the chosen collider's bounds.
            var attachPosition = grabbedCollider.bounds.center;
            _anchor = new GameObject("ghoulAnchor");
            _anchor.transform.SetParent(grabbedCollider.transform);
            _anchor.transform.position = attachPosition;

            // Rotation copies the grabbed model when there is one, otherwise the grabbed body's
            // root.
            if (grabbedBody.modelLocator != null && grabbedBody.modelLocator.modelTransform != null)
            {
                _anchor.transform.rotation = grabbedBody.modelLocator.modelTransform.rotation;
            }
            else
            {
                _anchor.transform.rotation = grabbedBody.gameObject.transform.rotation;
            }

            // Kept on fakeActor for the grab; OnExit switches back to the default layer.
            gameObject.layer = LayerIndex.fakeActor.intVal;
            _modelTransform = GetModelTransform();  
            _initialPosition = _modelTransform ? _modelTransform.position : transform.position;
            _lastPosition = _initialPosition;
            _lastRotation = transform.rotation;

            modelLocator.enabled = false;
        }

        public override void OnExit()
        {
            // Lifted 2.25 units before the layer is restored, so it leaves from above the grabbed
            // body.
            characterMotor.Motor.SetPosition(characterMotor.transform.position + new Vector3(0f, 2.25f, 0f));

            UnityEngine.Object.Destroy(_anchor);

            PlayAnimation("FullBody, Underride", "RidingDismount");
            modelLocator.enabled = true;
            gameObject.layer = LayerIndex.defaultLayer.intVal;
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // Checked on every peer, so a dead target ends the grab even away from the authority.
            if (grabbedBody.healthComponent.alive)
            {
                if (isAuthority && characterMotor)
                {
                    // Input direction, velocity and root motion are all zeroed, so nothing moves
                    // the character during the hold.
                    characterMotor.moveDirection = Vector3.zero;
                    characterMotor.velocity = Vector3.zero;
                    characterMotor.rootMotion = Vector3.zero;

                    if (fixedAge >= this.duration)
                    {
                        this.outer.SetNextStateToMain();
                        return;
                    }
                }
            }
            else
            {
                outer.SetNextStateToMain();
                return;
            }
        }

        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            writer.Write(grabbedBody ? grabbedBody.gameObject : null);
        }

        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            var grabbedObject = reader.ReadGameObject();
            // If the object can't be resolved, grabbedBody keeps its earlier value.
            if (grabbedObject)
            {
                grabbedBody = grabbedObject.GetComponent<CharacterBody>();
            }
        }

        private Collider findClosestHurtbox()
        {
            if (grabbedBody.hurtBoxGroup == null) return null;

            // This name is used to look up the catalog prefab. With no prefab or no hurt box group
            // there is no grab.
            string bodyName = grabbedBody.hurtBoxGroup.mainHurtBox.healthComponent.gameObject.name;

            GameObject prefab = BodyCatalog.FindBodyPrefab(bodyName);
            if (!prefab) return null;

            HurtBox[] hbs = null;
            int closestHB = -1;

            // The prefab only gates the search; the distances use the live body's hurt boxes.
            if (prefab.GetComponentInChildren<HurtBoxGroup>())
            {
                hbs = grabbedBody.hurtBoxGroup.hurtBoxes;

                for (int i = 0; i < hbs.Length; i++)
                {
                    var box = hbs[i];
                    if (box == null) continue;

                    // The first non-null box starts the search. A later box replaces it only if
                    // strictly nearer this character, so ties keep the earlier one.
                    if (closestHB == -1)
                    {
                        closestHB = i;
                        continue;
                    }

                    if (Vector3.Distance(hbs[closestHB].transform.position, transform.position) > Vector3.Distance(box.transform.position, transform.position))
                    {
                        closestHB = i;
                    }
                }
            }

            return grabbedBody.hurtBoxGroup.hurtBoxes[closestHB].collider;
        }
    }
}
