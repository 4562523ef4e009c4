using UnityEngine;
using UniRx;

public class GameController : MonoBehaviour
{
    public GameCharacter gameCharacter;

    private float posY = 0;
    private float posX = 1;

	private System.IDisposable timerDispose = Disposable.Empty;


    /// <summary>
    /// Converts a world position to canvas-local coordinates; e.g. viewport (0.5, 0.5) on an
    /// 800x600 canvas with pivot (0.5, 0.5) gives (0, 0).
    /// </summary>
    public Vector2 WorldToCanvasPosition(RectTransform canvas, Camera camera, Vector3 position)
    {
        Vector2 temp = camera.WorldToViewportPoint(position);

        // now you need to factor in the canvas's size
        temp.x *= canvas.sizeDelta.x;
        temp.y *= canvas.sizeDelta.y;

        // the result is pretty close to what you want here, but you need to remove the offset created by the 1/2 width/height offset
        temp.x -= canvas.sizeDelta.x * canvas.pivot.x;
        temp.y -= canvas.sizeDelta.y * canvas.pivot.y;
        return temp;
    }

    public void OnMove(Vector2 pos)
    {
        posX = pos.x;
        posY = pos.y;
    }

    public void CheckDash()
    {
        // Two or more touches count as a dash, so any second finger makes the character run.
        if (Input.touchCount > 1)
        {
            gameCharacter.Run();
        }
        else
        {
            gameCharacter.Walk();
        }
    }

	public void EndTimer()
	{
		timerDispose.Dispose();
		timerDispose = Disposable.Empty;
	}
	
	public void AttckButtonDown()
	{
		if(Singleton<StaticSet>.Instance.IsLog)
		{
			print("Attack");
		}
	}	
	
    public void ButtonOnDown()
    {
    }

    public void ButtonOnUp()
    {
    }
}
