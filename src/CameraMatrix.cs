/*
 * Zooms a camera by multiplying the projection captured at Start by a matrix that scales x and y
 * by scale, every frame.
 */
using UnityEngine;

// 카메라 줌인 줌 아웃 용
public class CameraMatrix : MonoBehaviour {

    public Camera cam;
    private Matrix4x4 OriMatProjection;
    public float scale = 1.0f;
    private Matrix4x4 MatScale = Matrix4x4.identity;

	void Start ()
    {
        OriMatProjection = cam.projectionMatrix;
    }
	

	void Update ()
    {
        this.MatScale[0, 0] = scale;
        this.MatScale[1, 1] = scale;
        cam.projectionMatrix = this.OriMatProjection * this.MatScale;
    }
}
