/*
 * Shows the application version followed by a suffix in a text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionController : MonoBehaviour
{
    public Text vText;
    public string vType;
    void Start()
    {
        vText.text = Application.version + vType;
    }
}
