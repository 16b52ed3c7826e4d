// Stand-in for KinematicCharacterController: the motor's grounding report and position changes.
using UnityEngine;

namespace KinematicCharacterController
{
    public struct CharacterGroundingReport
    {
        public bool IsStableOnGround;
    }

    public class KinematicCharacterMotor : MonoBehaviour
    {
        public CharacterGroundingReport GroundingStatus;

        public void SetPosition(Vector3 position, bool bypassInterpolation = true) => transform.position = position;

        // Leaves the ground now.
        public void ForceUnground(float time = 0.1f) => GroundingStatus.IsStableOnGround = false;
    }
}
