/*
 * Plays hover and click sound effects as one-shots on one shared audio source.
 */
using UnityEngine;

public class audio : MonoBehaviour
{
    public AudioSource MyFx;
    public AudioClip hoverFx;
    public AudioClip clickFx;

    public void HoverSound()
    {
        MyFx.PlayOneShot(hoverFx);
    }
    public void ClickSound()
    {
        MyFx.PlayOneShot(clickFx);
    }
}
