/*
 * Entity state that clings the ghoul onto another character body. OnEnter finds the hurtbox of
 * riddenBody nearest the ghoul, parents an anchor to its collider and takes the model away from
 * its locator. Update and FixedUpdate then ease the ghoul toward the anchor, and OnExit lifts the
 * ghoul, destroys the anchor and restores the model and layer. riddenBody must be set before
 * OnEnter, either directly or through OnDeserialize on remote copies.
 */
using GhoulMod.Modules;
using EntityStates;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace GhoulMod.Survivors.Ghoul.SkillStates.Cling
{
    public class ClingBaseState : EntityStates.BaseSkillState
    {
        public CharacterBody riddenBody;
        public Collider riddenCollider;
        private GameObject _anchor;
        private Vector3 _initialPosition;
        private Vector3 _lastPosition;
        private Transform _modelTransform;
        public override void OnEnter()
        {
            base.OnEnter();
            // Null when the body has no hurtbox group or its prefab can't be found by name, and
            // the state then returns to main at once.
            riddenCollider = findClosestHurtbox();

            if (riddenCollider == null)
            {
                outer.SetNextStateToMain();
            }
            else
            {
                Vector3 anchorPosition = riddenCollider.bounds.center;

                anchorPosition.y = riddenCollider.bounds.max.y;

                Vector3 offset = new Vector3(0f, -0.7f, -0.3f);
                _anchor = new GameObject("ghoulAnchor");
                _anchor.transform.SetParent(riddenCollider.transform);
                _anchor.transform.position = anchorPosition;
                // The final placement is this local offset from the collider's transform, 0.7 down
                // and 0.3 back on its local axes and scaled by its scale.
                _anchor.transform.localPosition = offset;

                _modelTransform = GetModelTransform();
                _initialPosition = _modelTransform ? _modelTransform.position : base.transform.position;
                _lastPosition = _initialPosition;
                // With the model locator off, UpdateRidingPosition places the model itself; OnExit
                // turns it back on.
                modelLocator.enabled = false;
                // Moved to the fakeActor layer while clinging; OnExit restores the default layer.
                base.gameObject.layer = LayerIndex.fakeActor.intVal;

            }
        }

        private Collider findClosestHurtbox()
        {
            if (riddenBody.hurtBoxGroup == null) return null;
            string bodyName = riddenBody.hurtBoxGroup.mainHurtBox.healthComponent.gameObject.name;

            // Runtime instances carry a "(Clone)" suffix; removing it gives the prefab name that
            // the catalog lookup expects.
            bodyName = bodyName.Replace("(Clone)", "");
            GameObject prefab = BodyCatalog.FindBodyPrefab(bodyName);
            if (!prefab) return null;

            HurtBox[] hbgList = null;
            int closestHurtbox = -1;
            if (prefab.GetComponentInChildren<HurtBoxGroup>())
            {
                hbgList = riddenBody.hurtBoxGroup.hurtBoxes;

                for (int i = 0; i < hbgList.Length; i++)
                {
                    HurtBox hurtbox = hbgList[i];
                    if (hurtbox == null)
                    {
                        continue;
                    }
                    if (closestHurtbox == -1)
                    {
                        closestHurtbox = i;
                        continue;
                    }

                    // Keeps the index of the hurtbox nearest the ghoul's transform and skips null
                    // entries; on a tie the earlier index stays.
                    if (Vector3.Distance(hbgList[closestHurtbox].transform.position, this.transform.position) > Vector3.Distance(hurtbox.transform.position, this.transform.position))
                    {
                        closestHurtbox = i;
                    }
                }
            }
            Log.Debug(riddenBody.hurtBoxGroup.hurtBoxes[closestHurtbox].collider);
            return riddenBody.hurtBoxGroup.hurtBoxes[closestHurtbox].collider;

        }

        public override void Update()
        {
            base.Update();
            if (riddenCollider != null && _anchor != null)
            {
                UpdateRidingPosition();
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (riddenBody.healthComponent.alive)
            {
                if (isAuthority && characterMotor)
                {
                    characterMotor.moveDirection = Vector3.zero;
                    characterMotor.velocity = Vector3.zero;
                    characterMotor.rootMotion = Vector3.zero;

                    if (riddenCollider != null && _anchor != null)
                    {
                        UpdateRidingPosition(true);
                    }
                    else
                    {
                        outer.SetNextStateToMain();
                    }

                }
            }
            else
            {
                outer.SetNextStateToMain();
            }
        }

        private void UpdateRidingPosition(bool fixedUpdate = false)
        {
            // fixedAge * 3 reaches 1 after about 0.33 s, so at 0.1 s the target is 30% of the way
            // to the anchor; Lerp clamps, so afterwards the target is the anchor.
            Vector3 ridingPosition = Vector3.Lerp(_initialPosition, _anchor.transform.position, fixedAge * 3f);
            // Moving halfway toward that target on each call smooths the motion; this runs in both
            // Update and FixedUpdate.
            ridingPosition = Vector3.Lerp(_lastPosition, ridingPosition, 0.5f);

            characterMotor.Motor.SetPosition(ridingPosition, true);
            if (_modelTransform)
            {
                _modelTransform.position = ridingPosition;
                _modelTransform.LookAt(_anchor.transform.position);
                characterDirection.forward = _anchor.transform.forward;
            }
            _lastPosition = ridingPosition;
        }

        public override void OnExit()
        {
            base.OnExit();
            // Lifts the body 2.25 units above where it clung before the model locator is
            // re-enabled.
            characterMotor.Motor.SetPosition(characterMotor.transform.position + new Vector3(0, 2.25f, 0), true);
            GameObject.Destroy(_anchor);
            PlayAnimation("FullBody, Underride", "RidingDismount");
            modelLocator.enabled = true;
            base.gameObject.layer = LayerIndex.defaultLayer.intVal;
        }

        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            // Sends the ridden body's object so remote copies can rebuild riddenBody in
            // OnDeserialize; null is written if it is gone.
            writer.Write(riddenBody ? riddenBody.gameObject : null);
        }

        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            GameObject riddenObject = reader.ReadGameObject();
            if (riddenObject)
            {
                riddenBody = riddenObject.GetComponent<CharacterBody>();
            }
        }

    }
}
