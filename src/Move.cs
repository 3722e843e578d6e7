/*
 * Loads scenes by build index and, while one is true, shows the average frame rate of each roughly
 * one-second window in FpsText.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Move : MonoBehaviour
{
    public bool one = true;

    public void MoveLevel(int level)
    {
        SceneManager.LoadScene(level);
    }

    int fps;
    float time;
    public Text FpsText;


    private void Update()
    {
        if (one)
        {
            fps++;
            time += Time.deltaTime;
            if (time >= 1)
            {
                // For example, 61 frames over 1.02 s gives 59.8, which rounds to 60.
                int frameRate = Mathf.RoundToInt(fps / time);

                FpsText.text = frameRate.ToString();
                // Subtracting one second instead of zeroing carries the leftover time into the
                // next window.
                time--;
                fps = 0;
            }
        }
    }
}
