/*
 * Sets a UI Image's fillAmount from a fraction; Unity clamps fillAmount to the range 0 to 1.
 */
using UnityEngine.UI;

public class GaugeBar : UnityEngine.MonoBehaviour
{
    public Image Gauge;

    public void SetGauge(float g)
    {
        Gauge.fillAmount = g;
    }
}
