/*
 * Raises and pulls back the gameplay camera to fit stacked blocks. CheckCameraPosition samples a
 * 6-by-10 grid of world points above screenPoint and casts a camera ray through each one to find
 * the first row with no object whose name contains "Block_". It then tweens cameraMovePos up by
 * half a unit per filled row and picks one of three Z depths from the new height. Reset zeroes the
 * mover and runs the check again.
 */
using DG.Tweening;
using UnityEngine;

public class CameraChecker : Singleton<CameraChecker>
{
    public Camera mCamera;
    public Transform screenPoint;
    public Transform cameraMovePos;
    public float depth_1_Y = 6f;
    public float depth_1_Z = -15f;
    public float depth_2_Y = 9f;
    public float depth_2_Z = -17.5f;
    public float depth_3_Y = 12f;
    public float depth_3_Z = -20f;

    protected CameraChecker() { }

    public void Reset()
    {
        cameraMovePos.localPosition = Vector3.zero;
        CheckCameraPosition();
    }

    public void CheckCameraPosition()
    {
        int firstEmptyRow = 10;
        bool rowHasBlock = false;

        for (int j = 0; j < 10; j++)
        {
            rowHasBlock = false;
            for (int g = 0; g < 6; g++)
            {
                // Columns run from x -1.5 to 1.0, and rows climb 0.5 units each from screenPoint's
                // height.
                Vector3 samplePos = new Vector3(-1.5f + (g * 0.5f), screenPoint.position.y + (j * 0.5f), 0);
                Ray ray = mCamera.ScreenPointToRay(mCamera.WorldToScreenPoint(samplePos));
                RaycastHit[] hits = Physics.RaycastAll(ray, 100f);
                if (hits != null)
                {
                    foreach (RaycastHit hit in hits)
                    {
                        if (hit.collider.gameObject.name.IndexOf("Block_") > -1)
                        {
                            rowHasBlock = true;
                            break;
                        }
                    }
                }
                if (rowHasBlock == true)
                {
                    break;
                }

            }
            if (rowHasBlock == false)
            {
                firstEmptyRow = j;
                break;
            }
        }

        // For example, if rows 0 to 2 are occupied and row 3 is empty, firstEmptyRow is 3 and the
        // rise is 1.5. If all ten rows are occupied, the rise is 5.
        float targetY = cameraMovePos.localPosition.y + (0.5f * firstEmptyRow);
        cameraMovePos.DOLocalMoveY(targetY, 0.5f);

        // With the defaults, a targetY of 4 gives 10, which passes 9 but not 12, so the camera
        // moves to Z -17.5. Below 6, the Z is left as it is.
        if (targetY + 6f >= depth_3_Y)
        {
            mCamera.transform.DOLocalMoveZ(depth_3_Z, 0.5f);
        }
        else if (targetY + 6f >= depth_2_Y)
        {
            mCamera.transform.DOLocalMoveZ(depth_2_Z, 0.5f);
        }
        else if (targetY + 6f >= depth_1_Y)
        {
            mCamera.transform.DOLocalMoveZ(depth_1_Z, 0.5f);
        }

    }
}
