/*
 * Animates a localized loading label with zero to three trailing dots, updated every 0.2 seconds.
 * The coroutine keeps running while isLoading stays true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class LoadingTextAnimation : MonoBehaviour
{
    public Text LoadingText;
    public bool isLoading;
    public int pointRepeat;

 

    [ContextMenu("repeatStart")]
    public void StartLoadingAnimation()// запуск корутины анимирует текст загрузки
    {
        LoadingText.text = LangsList.GetWord("_loadingText") + string.Concat(Enumerable.Repeat(".", pointRepeat));
        // The coroutine is started by name. It must be stopped by setting isLoading to false, and
        // it ends after the next wait.
        StartCoroutine("LoadingAnimation");

    }
    private IEnumerator LoadingAnimation()
    {
        while (isLoading)
        {
            // Trace: with the count starting at 0, the label shows 0, 1, 2 and then 3 dots. The
            // count then reaches 4, is reset here, and the cycle repeats.
            if(pointRepeat > 3)
            {
                pointRepeat = 0;
            }
            yield return new WaitForSeconds(0.2f);
            LoadingText.text = LangsList.GetWord("_loadingText") + string.Concat(Enumerable.Repeat(".", pointRepeat));
            pointRepeat += 1;

        }
        
        yield return null;
       
    }
}
