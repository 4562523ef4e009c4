/*
 * Punches the object's scale when its motion reverses. Each physics step it takes the position
 * change since the previous step times ten, pointing from the current position back to the
 * previous one. When any axis flips sign against the previous step, it stops running iTweens,
 * resets the scale to 0.26 and punches the scale using the clamped x and z magnitudes and yPower.
 * isTrigger blocks another punch for 0.5 seconds. The subscription lasts until OnDestroy.
 */
using System;
using UniRx;
using UnityEngine;

public class SpringiTween : MonoBehaviour
{
	private float xPow;
	private float yPow;
	private float zPow;
	public float maxPower = 1;
	public float yPower = 1;
    public float time = 1f;
	private Vector3 beforePos = Vector3.zero;
	private Vector3 beforeAcc = Vector3.zero;
	private Vector3 currentAcc = Vector3.zero;
	private IDisposable fixedUpdateDisposable = Disposable.Empty;

    public SpringiTween()
    {
    }

	public void Start()
	{
		beforePos = transform.position;
        bool isTrigger = false;
		fixedUpdateDisposable = Observable.EveryFixedUpdate().Subscribe<long>(delegate (long _)
		{
			currentAcc = (beforePos - transform.position) * 10;
			if (((((beforeAcc.x > 0 && currentAcc.x < 0) || (beforeAcc.x < 0 && currentAcc.x > 0))
				|| (beforeAcc.y > 0 && currentAcc.y < 0)) || (beforeAcc.y < 0 && currentAcc.y > 0))
				|| (beforeAcc.z > 0 && currentAcc.z < 0) || (beforeAcc.z < 0 && currentAcc.z > 0))
			{
                if (!isTrigger)
                {
					isTrigger = true;

                    print("Test");
                    iTween.Stop(gameObject);
                    transform.localScale = new Vector3(0.26f, 0.26f, 0.26f);
                    // For example, with maxPower 1 a step of (-0.3,0,0.05) gives currentAcc
                    // (3,0,-0.5), so xPow clamps to 1 and zPow is 0.5.
                    xPow = Mathf.Abs(currentAcc.x);
                    yPow = Mathf.Abs(currentAcc.y);
                    zPow = Mathf.Abs(currentAcc.z);
                    if (xPow > maxPower)
                    {
                        xPow = maxPower;
                    }
                    if (yPow > maxPower)
                    {
                        yPow = maxPower;
                    }
                    if (zPow > maxPower)
                    {
                        zPow = maxPower;
                    }
                    iTween.PunchScale(gameObject, iTween.Hash(new object[]{"x",xPow,
                    "y",yPower,
                    "z",zPow,
                    "time",time}));
                    Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(x =>
                    {
						isTrigger = false;
                    });
                }

			}           

			beforeAcc = currentAcc;
			beforePos = transform.position;

		});
	}

	public void OnDestroy()
	{
		fixedUpdateDisposable.Dispose();
	}
}
