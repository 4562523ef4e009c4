/*
 * Shows the Photon round-trip time as "Ping : N ms" in a UI Text while enabled. It writes the text
 * once on enable, then every 10 seconds through a UniRx interval. OnEnable and OnDisable both
 * dispose the stored timer before replacing it, so only one timer runs at a time.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class PingText : MonoBehaviour
{
	public Text pText;
	private IDisposable TimerDispose = Disposable.Empty;

	public PingText()
	{
	}

	public void OnEnable()
	{
		TimerDispose.Dispose();
		TimerDispose = Disposable.Empty;

		// While not connected or not in a room, the text keeps its previous value.
		if (PhotonNetwork.connected == true && PhotonNetwork.room != null)
		{
			StringBuilder builder = new StringBuilder();
			builder.Append("Ping : ");
			builder.Append(PhotonNetwork.networkingPeer.RoundTripTime);
			builder.Append(" ms");

			this.pText.text = builder.ToString();
		}

		TimerDispose = Observable.Interval(TimeSpan.FromSeconds(10))
		   .Subscribe(_ =>
		   {
			   if (PhotonNetwork.connected == true && PhotonNetwork.room != null)
			   {
				   StringBuilder builder = new StringBuilder();
				   builder.Append("Ping : ");
				   builder.Append(PhotonNetwork.networkingPeer.RoundTripTime);
				   builder.Append(" ms");

				   this.pText.text = builder.ToString();
			   }
		   });
	}

	public void OnDisable()
	{
		TimerDispose.Dispose();
		TimerDispose = Disposable.Empty;
	}

}
