/*
 * Keeps a wheel's current path S0 and its distance along it, and moves S0 between S1, S2 and S3 at
 * fixed distances depending on the Strelka1 and Strelka2 switches. The trigger windows and landing
 * distances equal those in NewTramMovement, except that this version has no S1-to-S4 link. Only S0
 * and distanceTravelled change here; nothing in this class advances the distance or moves the
 * transform.
 */
using PathCreation;
using UnityEngine;

public class KolesoScript : MonoBehaviour
{
    public PathCreator S0;
    public PathCreator S1;
    public PathCreator S2;
    public PathCreator S3;
    public float speed;
    public float distanceTravelled;
    public bool B = true;
    public float time1;
    public float A;
    public bool Tormoz = false;
    public bool Strelka1 = false;
    public bool Strelka2= false;
    public NewTramMovement script0;
    public VagonScript script1;
    public VagonScript script2;
    public VagonScript script3;
    public VagonScript script4;
    public VagonScript script5;
    public VagonScript script6;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// For each switch exactly one branch runs, the Un method when it is set and UnFo otherwise,
    /// and PutiDali runs after them every step.
    /// </summary>
    void FixedUpdate()
    {
        if (Strelka1 == true)
        {
            Strelka1Un();
        }
        if (Strelka1 == false)
        {
            Strelka1UnFo();
        }
        if (Strelka2 == true)
        {
            Strelka2Un();
        }
        if (Strelka2 == false)
        {
            Strelka2UnFo();
        }
        PutiDali();
    }
    public void PutiDali()
    {
        // Joins S2's end to S1's start: passing 4306 on S2 lands at 0.2 on S1, and dropping below
        // 0.1 on S1 lands at 4305 on S2. Each landing point lies outside the opposite trigger (0.2
        // > 0.1, 4305 < 4306), so the wheel does not bounce straight back.
        if (S0 == S2 && distanceTravelled > 4306)
        {
            S0 = S1;
            distanceTravelled = 0.2f;
        }

        if (S0 == S1 && distanceTravelled < 0.1)
        {
            S0 = S2;
            distanceTravelled = 4305;
        }
    }
    /// <summary>
    /// With switch 2 off, passing 369 on S3 returns the wheel to S2 at 1356.
    /// </summary>
    public void Strelka2UnFo()
    {
        if (S0 == S3 && distanceTravelled > 369)
        {
            S0 = S2;
            distanceTravelled = 1356;
        }
    }
    /// <summary>
    /// With switch 1 off, backing below 1 on S3 returns the wheel to S2 at 992.
    /// </summary>
    public void Strelka1UnFo()
    {
        if (S0 == S3 && distanceTravelled < 1)
        {
            S0 = S2;
            distanceTravelled = 992;
        }
    }
    public void Strelka1Un()
    {
        
        // The windows are narrow: a step longer than 1.5 units can skip 987.5–989 without
        // switching. Landing at 0.7 sits just above the 0.69 return trigger, and 987.4 sits just
        // below 987.5, so neither transfer fires again on the next step.
        if (distanceTravelled > 987.5f && distanceTravelled < 989 && S0 == S2)
        {
            S0 = S3;
            distanceTravelled = 0.7f;
        }
        if (distanceTravelled > 0 && distanceTravelled < 0.69f && S0 == S3)
        {
            S0 = S2;
            distanceTravelled = 987.4f;
        }
    }
    public void Strelka2Un()
    {
        // Landing at 1356 lies outside 1354–1355, and landing at exactly 369 fails the > 369 test,
        // so neither transfer undoes the other at once.
        if (distanceTravelled > 369 && distanceTravelled < 370 && S0 == S3)
        {
            S0 = S2;
            distanceTravelled = 1356;
        }
        if (distanceTravelled > 1354 && distanceTravelled < 1355 && S0 == S2)
        {
            S0 = S3;
            distanceTravelled = 369; 
        }
    }
}
