/*
 * Editor tool that divides the object's scale by scaleFactor and multiplies its Text font size by
 * the same factor.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class scaler : MonoBehaviour
{
    Vector3 scaleOrigin;
    public int scaleFactor = 2;
    public bool apply;

    // Update is called once per frame
    void Update()
    {
        if (apply)
        {
            // The flag resets at once, so each toggle applies the change once. With factor 2, a
            // scale of 1 becomes 0.5 and font size 14 becomes 28, and toggling again halves the
            // scale again. A Text component is required.
            apply = false;
            scaleOrigin = gameObject.transform.localScale;

            gameObject.transform.localScale = scaleOrigin / scaleFactor;

            gameObject.GetComponent<Text>().fontSize *= scaleFactor;
        }
    }
}
