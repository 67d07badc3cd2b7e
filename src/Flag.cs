/*
 * Lets the player take flags in hand and swap them with keys. Alpha1 toggles Flag1 and Alpha2
 * toggles Flag2 between AttachFlag's position and a parked position at Vector3.one, hiding Flag3
 * or Flag4 while that flag is held. E swaps the held flag with its alternate (Flag6 for Flag1,
 * Flag7 for Flag2), with C marking that the alternate is out. A, B and C are the shared state:
 * Alpha1 works only while B and C are false, and Alpha2 only while A and C are false. The Kt
 * cooldown gates every action.
 */
using UnityEngine;

public class Flag : MonoBehaviour
{
    public Transform AttachFlag;
    public Transform Flag1;
    public Transform Flag2;
    public Transform Flag6;
    public Transform Flag7;
    public GameObject Flag3;
    public GameObject Flag4;
    public bool A = false;
    public bool B = false;
    /// <summary>
    /// Kt grows by 3 per second, and every action needs Kt &gt; 1 and then resets it. Actions are
    /// therefore at least about 0.33 s apart, even with a key held down.
    /// </summary>
    private float Kt = 0;
    public bool C = false;
    void Update()
    {
        Kt += 3 * Time.deltaTime;
        // Both Alpha1 branches are tested in the same frame, but the first sets Kt to 0, so the
        // second fails its Kt > 1 test and the toggle cannot undo itself at once.
        if (Input.GetKey(KeyCode.Alpha1) && A==false & Kt > 1 & B == false & C == false)
        {
            Kt = 0;
            Flag1.position = AttachFlag.position;
            A = !A;
            Flag3.SetActive(false);
        }
        if (Input.GetKey(KeyCode.Alpha1) && A==true & Kt > 1 & B == false & C == false)
        {
            Kt = 0;
            // Vector3.one serves as the parking position for any flag not in hand.
            Flag1.position = Vector3.one;
            A = !A;
            Flag3.SetActive(true);
        }





        if (Input.GetKey(KeyCode.Alpha2) && B==false & Kt > 1 & A == false & C == false)
        {
            Kt = 0;
            Flag2.position = AttachFlag.position;
            B = !B;
            Flag4.SetActive(false);
        }
        if (Input.GetKey(KeyCode.Alpha2) && B==true & Kt > 1 & A == false & C == false)
        {
            Kt = 0;
            Flag2.position = Vector3.one;
            B = !B;
            Flag4.SetActive(true);
        }






        // While C is true, Alpha1 and Alpha2 are blocked, so the alternate flag must be swapped
        // back with E before the flag can be put away. The Kt reset again stops the reverse branch
        // from firing in the same frame.
        if (Input.GetKey(KeyCode.E) && A == true & Kt > 1 & C == false)
        {
            Kt = 0;
            Flag6.position = AttachFlag.position;
            Flag1.position = Vector3.one;
            C = !C;
        }
        if (Input.GetKey(KeyCode.E) && A == true & Kt > 1 & C == true)
        {
            Kt = 0;
            Flag6.position = Vector3.one;
            Flag1.position = AttachFlag.position;
            C = !C;
        }


        // Mirrors the Flag1 and Flag6 pair with Flag2 and Flag7. As long as A and B start false,
        // they are never true together, because each number key requires the other flag to be
        // false.
        if (Input.GetKey(KeyCode.E) && B == true & Kt > 1 & C == false)
        {
            Kt = 0;
            Flag7.position = AttachFlag.position;
            Flag2.position = Vector3.one;
            C = !C;
        }
        if (Input.GetKey(KeyCode.E) && B == true & Kt > 1 & C == true)
        {
            Kt = 0;
            Flag7.position = Vector3.one;
            Flag2.position = AttachFlag.position;
            C = !C;
        }
    }
}
