using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One language key and its word in each language (0 English, 1 Russian).
/// </summary>
[Serializable]
public class WordKey
{
    public string key;
    public bool hide;
    public List<string> words = new List<string>();
}

[Serializable]
public class Translates
{
    public List<WordKey> words = new List<WordKey>();
}

[Serializable]
public class Langs
{
    public Translates translates = new Translates();
}

/// <summary>
/// The words of every language, read from Resources/langs.json, and the current language.
/// </summary>
public static class LangsList
{
    public static Langs langs = JsonUtility.FromJson<Langs>(Resources.Load<TextAsset>("langs").text);
    public static int language;

    /// <summary>
    /// Switches the language; with retranslate every active TextTranslator shows its word again.
    /// </summary>
    public static void SetLanguage(int lang, bool retranslate)
    {
        language = lang;
        if (!retranslate)
            return;
        foreach (TextTranslator translator in UnityEngine.Object.FindObjectsOfType<TextTranslator>())
            translator.ReTranslate();
    }

    /// <summary>
    /// The key's word in the current language, or the key itself when it has none.
    /// </summary>
    public static string GetWord(string key)
    {
        WordKey word = langs.translates.words.Find(w => w.key == key);
        if (word == null || word.words.Count <= language || string.IsNullOrEmpty(word.words[language]))
            return key;
        return word.words[language];
    }
}
