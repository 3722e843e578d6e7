using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the word of its key in the current language on the Text beside it.
/// </summary>
public class TextTranslator : MonoBehaviour
{
    public string key;

    private void OnEnable()
    {
        ReTranslate();
    }

    public void ReTranslate()
    {
        GetComponent<Text>().text = LangsList.GetWord(key);
    }
}
