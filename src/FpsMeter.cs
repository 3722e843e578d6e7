/*
 * Caps the frame rate and shows the measured frames per second about once a second.
 */
using UnityEngine;
using UnityEngine.UI;

public class FpsMeter : MonoBehaviour
{
    public Text FpsText;
    public int maxFps = 300;
    private int fps;
    private float time;
    private void Awake()
    {
        Application.targetFrameRate = maxFps;
    }
    private void Update()
    {
        fps++;
        time += Time.deltaTime;
        if (time >= 1)
        {
            int frameRate = Mathf.RoundToInt(fps / time);
            FpsText.text = frameRate.ToString();
            // Subtracting one keeps the overshoot, so 1.02 seconds carries 0.02 into the next
            // count.
            time--;
            fps = 0;
        }
    }
}
