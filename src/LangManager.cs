using UnityEngine;
using UnityEngine.UI;

public class LangManager : MonoBehaviour
{
   
    /// <summary>
    /// dd.value is the option index, so the dropdown order must follow the language indices.
    /// </summary>
    public void ChangeLang(Dropdown dd)
    {
        LangsList.SetLanguage(dd.value, true);//изменение языка с ключом true
    }
}
