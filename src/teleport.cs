/*
 * Component holding a target scene number and no behaviour.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class teleport : MonoBehaviour
{
    public int sceneNumber;
  
}
