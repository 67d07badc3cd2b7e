/*
 * Switches player control on and off and records which duty the player has taken on. Start caches
 * four components from the Player-tagged object and the main camera's CrosshairGUI. Off disables
 * all five and frees the cursor. ProvodnikDolzn re-enables them, hides UiObject2 and raises
 * several flags, among them aktive, which Upravlen waits on before starting its timed run. Update
 * then shows UiObject3 once by consuming the Fla flag set there. Start must run before Off or
 * ProvodnikDolzn, since both dereference the cached references.
 */
using PathCreation;
using TMPro;
using UnityEngine;

public class Dolznosti : MonoBehaviour
{
    public GameObject UiObject;
    public GameObject UiObject2;
    public GameObject UiObject3;
    public GameObject UiObject4;
    public GameObject UiObject5;
    public GameObject UiObject6;
    public GameObject UiObject7;
    private PlayerController _PlayerController;
    private CrosshairGUI _CrosshairGUI;
    private SC_MovingPlatform _SC_MovingPlatform;
    private Flag _Flag;
    private DragRigidbodyUse _DragRigidbodyUse;
    public bool aktive = false;
    public bool Fla = false;
    public bool flazki = false;
    public bool provodnik = false;
    public bool disk = false;
    public bool znak = false;
    public bool bumazkaRevizora = false;
    public bool bumazkaGlKonduktora = false;
    public bool bumazkaDezurnogoPoStancii = false;
    public bool bosmak = false;
    public bool bumaskaDPP = false;
    public bool PlayScene = false;
    public GameObject flagis;
    // Start is called before the first frame update
    public void Start()
    {
        // Four components are looked up on the same Player-tagged object; if one is absent, the
        // matching field stays null and Off or ProvodnikDolzn throws when it reaches it.
        _DragRigidbodyUse = GameObject.FindGameObjectWithTag("Player").GetComponent<DragRigidbodyUse>();
        _PlayerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        _CrosshairGUI = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CrosshairGUI>();
        _SC_MovingPlatform = GameObject.FindGameObjectWithTag("Player").GetComponent<SC_MovingPlatform>();
        _Flag = GameObject.FindGameObjectWithTag("Player").GetComponent<Flag>();
        }
    public void Off()
    {
        _DragRigidbodyUse.enabled = false;
        _PlayerController.enabled = false;
        _CrosshairGUI.enabled = false;
        _SC_MovingPlatform.enabled = false;
        _Flag.enabled = false;
        // Releases the cursor lock; ProvodnikDolzn does not lock it again.
        Cursor.lockState = CursorLockMode.None;
    }
    /// <summary>
    /// Restores exactly the five components Off disabled, then sets the duty flags.
    /// </summary>
    public void ProvodnikDolzn()
    {
        _PlayerController.enabled = true;
        _CrosshairGUI.enabled = true;
        _SC_MovingPlatform.enabled = true;
        _Flag.enabled = true;
        _DragRigidbodyUse.enabled = true;
        UiObject2.SetActive(false);
        aktive = true;
        flazki = true;
        provodnik = true;
        // Fla is a one-shot signal that the next Update consumes.
        Fla = true;
    }
    void Update()
    {
        // Clearing Fla right away means SetActive runs once per ProvodnikDolzn call, not every
        // frame.
        if (Fla == true)
        {
            UiObject3.SetActive(true);
            Fla = false;
        }
    }
}
