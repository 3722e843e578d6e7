/*
 * Unity component that carries a gridPlace, readable and writable through its gridPlace property.
 */
using UnityEngine;

public class placable : MonoBehaviour {
    gridPlace place;

    public gridPlace gridPlace { get { return place; } set { place = value; } }

}
