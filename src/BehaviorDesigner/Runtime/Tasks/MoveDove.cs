/*
 * A Behavior Designer action that sets a character to one of two fixed rotations based on the sign
 * of targetDir's x plus z, steps the agent along targetDir and reports Success. OnStart caches the
 * Dove component once and reads the rotation transform from CharacterRotationGO. OnUpdate only
 * returns Success while that transform is null.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Doves.io")]
    public class MoveDove : Action
	{
        public SharedVector3 targetDir;
        public SharedGameObject CharacterRotationGO;
        private Dove dove;
        private Transform CharacterRotation;

        public override void OnStart()
        {
            Debug.Log("MoveDove / OnStart");
            if (dove == null)
            {
                dove = GetComponent<Dove>();
            }
            CharacterRotation = CharacterRotationGO.Value.transform;
        }
        public override void OnReset()
        {
            Debug.Log("MoveDove / OnReset");
        }
        public override TaskStatus OnUpdate()
        {
            if(CharacterRotation != null)
            {
                // The x+z sum picks the side; for example (1,0,-2) sums to -1, so a yaw reading
                // exactly 135 flips to 315.
                if(targetDir.Value.x + targetDir.Value.z > 0)
                {
                    if(CharacterRotation.eulerAngles.y == 315f)
                    {
                        CharacterRotation.eulerAngles = new Vector3(310f, 135f, 0f);
                    }
                }
                else
                {
                    if (CharacterRotation.eulerAngles.y == 135f)
                    {
                        CharacterRotation.eulerAngles = new Vector3(50f, 315f, 0f);
                    }
                }
                // The step is targetDir times 0.05 in local space; for example (1,0,1) moves
                // (0.05,0,0.05) per update.
                Vector3 moveDir = targetDir.Value * (0.01f) * (5.0f);
                transform.Translate(moveDir);
            }
            return TaskStatus.Success;
        }
    }
}
