/*
 * Runs a map screen on which dragging pans the camera inside fixed bounds and tapping a location
 * opens an info panel with its name, danger sprite, description, items and travel time.
 * OnPointerUp sets pressedLocation and timeMoving, and MoveToLocation then uses both. During
 * travel, Update slides playerInMoving toward pressedLocation while the movingAwait coroutine
 * waits timeMoving seconds and then makes the target the current location. The stop flag blocks
 * panning while the panel is shown, and the moving flag blocks picking a new location during
 * travel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CameraMove : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public Settings s;
    public Camera cam;
    public LineRenderer line;
    /// <summary>
    /// Used as a (min, max) range for the camera's x position: .x is the lower clamp and .y the
    /// upper one; maxZ works the same way for z.
    /// </summary>
    public Vector2 maxX;
    public Vector2 maxZ;
    public float speed;
    /// <summary>
    /// Hold the camera position last computed and clamped by OnDrag.
    /// </summary>
    [HideInInspector] public float x, z;
    public GameObject panelForLoc;
    public GameObject inDevelopmentGO;
    public Transform locItems;
    public Image locDangerLvl;
    public Button movingButton;
    public Text locName;
    public Text locDescription;
    public Location location;
    public Location previousLocation;
    public Location pressedLocation;
    /// <summary>
    /// True while the location panel is open, and OnDrag returns at once while it is set;
    /// OnPointerUp sets it and Resume clears it.
    /// </summary>
    bool stop;
    private Ray _ray;
    private RaycastHit _hit;
    public float timeMoving;
    public Transform playerInMoving;
    public float speedInMoving = 15;
    public RuntimeAnimatorController move, idle;
    public bool moving;
    public bool ignored;

    private void Update()
    {
        if (moving)
        {
            // The step per frame is Time.deltaTime * speedInMoving, so with speedInMoving 15 at 60
            // fps the marker moves 0.25 units a frame; movingAwait snaps it to the target when its
            // wait ends.
            playerInMoving.position = Vector3.MoveTowards(playerInMoving.position, pressedLocation.transform.position, Time.deltaTime * speedInMoving);
        }
    }
    public void MoveToLocation()
    {
        playerInMoving.GetComponent < Animator >().runtimeAnimatorController = move;
        // A maxRadiansDelta of 90 turns the marker fully toward the target in one call, and a
        // magnitude delta of 0 keeps the length of its forward vector.
        Vector3 targetDirection = Vector3.RotateTowards(playerInMoving.forward, pressedLocation.transform.position - playerInMoving.position, 90f, 0.0F);
        playerInMoving.rotation = Quaternion.LookRotation(targetDirection);
        // The line runs from the departure location to the target, and movingAwait collapses both
        // ends to the origin on arrival.
        line.SetPosition(0, location.transform.position);
        line.SetPosition(1, pressedLocation.transform.position);
        // The coroutine is started by its string name and takes timeMoving as its argument;
        // Resume(true) then hides the panel and lets dragging pan again.
        StartCoroutine("movingAwait", timeMoving);
        Resume(true);
    }
    IEnumerator movingAwait(float time)
    {
        // The departure location's first child is hidden here and the arrival location's first
        // child is shown when the wait ends.
        location.transform.GetChild(0).gameObject.SetActive(false);
        moving = true;
        yield return new WaitForSeconds(time);
        moving = false;
        line.SetPosition(0, Vector3.zero);
        line.SetPosition(1, Vector3.zero);
        // location changes only after the wait, so for the whole trip it still refers to the
        // departure point.
        location = pressedLocation;
        location.transform.GetChild(0).gameObject.SetActive(true);
        playerInMoving.position = location.transform.position;
        playerInMoving.GetComponent<Animator>().runtimeAnimatorController = idle;
    }
    private void Start()
    {
        // With ignored set, the panel keeps whatever active state it had in the scene.
        if (!ignored)
        {
            panelForLoc.SetActive(false);
        }   
    }
    public void Resume(bool b)
    {
        // Resume(true) clears stop and hides the panel; Resume(false) sets stop and shows it.
        stop = !b;
        panelForLoc.SetActive(!b);
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (stop)
        {
            return;
        }
            // The drag delta is negated so the map follows the pointer; with speed 2 and delta.x
            // 30, x changes by -6.
            x = cam.transform.position.x + -eventData.delta.x * speed / 10f;
        z = cam.transform.position.z + -eventData.delta.y * speed / 10f;
        // This is a clamp: with maxX (-50, 50), an x of 60 becomes 50 and -70 becomes -50.
        x = x < maxX.x ? maxX.x : x > maxX.y ? maxX.y : x;
        z = z < maxZ.x ? maxZ.x : z > maxZ.y ? maxZ.y : z;

        cam.transform.position = new Vector3(x, cam.transform.position.y, z);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        // The ray comes from Input.mousePosition, not eventData.position, and reaches 500 units.
        _ray = cam.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(_ray, out _hit, 500))
        {

            print(_hit.transform.gameObject.tag);
            // Location picks are ignored during travel, but the "locbutton" check below still
            // runs.
            if (!moving)
            {
                if (_hit.transform.gameObject.tag == "locgo")
                {
                    // previousLocation feeds only the debug print.
                    if (pressedLocation)
                    {
                        previousLocation = pressedLocation;
                    }
                    pressedLocation = _hit.transform.gameObject.GetComponent<Location>();
                    // Tapping the current location still updates pressedLocation but leaves the
                    // panel as it is.
                    if (pressedLocation == location)
                    {
                        return;
                    }
                    stop = true;
                    panelForLoc.SetActive(true);
                    locName.text = LangsList.GetWord(pressedLocation.location.NameKey);
                    locDangerLvl.sprite = pressedLocation.location.dangerLVL;
                    locDescription.text = LangsList.GetWord(pressedLocation.location.descriptionKey);
                    // All item slots are hidden, then the first N are shown with icons, so
                    // locItems needs at least as many children as the location has items.
                    for (int i = 0; i < locItems.childCount; i++)
                    {
                        locItems.GetChild(i).gameObject.SetActive(false);
                    }
                    for (int i = 0; i < pressedLocation.location.itemsInLocation.Count; i++)
                    {
                        locItems.GetChild(i).gameObject.SetActive(true);
                        locItems.GetChild(i).GetChild(0).gameObject.GetComponent<Image>().sprite = pressedLocation.location.itemsInLocation[i].icon;
                    }
                    if (pressedLocation.location.ComingSoon)
                    {
                        inDevelopmentGO.SetActive(true);
                    }
                    else
                    {
                        inDevelopmentGO.SetActive(false);
                    }

                    // Distance is measured on the XZ plane and cut to an int, and the time is cut
                    // again: 47.9 becomes 47, and 47 / 15 = 3.13 gives 3 seconds.
                    Vector3 locsVector = pressedLocation.transform.position - location.transform.position;
                    Vector2 VectorLocs = new Vector2(locsVector.x, locsVector.z);
                    int locsDistance = (int)VectorLocs.magnitude;
                    timeMoving = (int)(locsDistance / speedInMoving);
                    movingButton.transform.GetChild(0).GetComponent<Text>().text = LangsList.GetWord("_moveToText") + timeMoving.ToString() + " " + LangsList.GetWord("_timeText");
                    print("Відстань між " + (previousLocation ? previousLocation.location.NameKey : "") + " і новою локацією " + locName.text + " == " + locsDistance.ToString() + " та він буде йти секунд " + timeMoving.ToString());
                }
            }
            // This works whether or not the marker is moving, and it loads the scene of the
            // current location, not the pressed one, unless s.isLoad is set.
            if (_hit.transform.gameObject.tag == "locbutton")
            {
                if (s.isLoad == false)
                {
                    s.SwitchScene(location.location.scene);
                }

                
            }
        }
    }
}
