/*
 * Moves the tram along PathCreation paths. Each physics step it turns acceleration into speed,
 * advances distanceTravelled, places itself on path S0 1.75 units up, and then applies the same
 * switch transfers as KolesoScript plus a link from S1 to S4. Upravlen writes acceleration every
 * step, and it is clamped here to ±100. Start always begins on S2. Braking offers a stepwise
 * correction that pulls acceleration toward zero.
 */
using UnityEngine;
using PathCreation;
using UnityEngine.SceneManagement;

public class NewTramMovement : MonoBehaviour
{
    public PathCreator S0;
    public PathCreator S1;
    public PathCreator S2;
    public PathCreator S3;
    public PathCreator S4;
    public float speed;
    public float distanceTravelled;
    public float acceleration;
    public float acc;
    public float realAcc;
    double lastTimeForChangeAcc;
    private float lastSpeed;
    public float glRezerv;
    public float rezerv;
    public bool Tormoz = false;
    public bool Strelka1 = false;
    public bool Strelka2 = false;
    public bool Strelka3 = false;
    public bool Strelka4 = false;
    public bool Strelka5 = false;
    public bool Strelka6 = false;
    private Dolznosti _dolznosti;
    public bool neitral = false;
    public bool D = false;

    // Start is called before the first frame update
    void Start()
    {
        _dolznosti = GameObject.FindGameObjectWithTag("Respawn").GetComponent<Dolznosti>();
        // Overrides whatever S0 holds in the Inspector, so distances start out measured along S2.
        S0 = S2;
    }
    void FixedUpdate()
    {
        
            // speed takes acc from the previous step, because acc is recomputed further down. A
            // new acceleration therefore moves the tram one step late.
            speed = acc;
        distanceTravelled += speed * Time.deltaTime;
         

        // EndOfPathInstruction.Stop pins the tram at a path's end rather than looping, so a
        // distance past the end keeps it there until PutiDali switches paths.
        transform.rotation = S0.path.GetRotationAtDistance(distanceTravelled, EndOfPathInstruction.Stop);
        transform.position = S0.path.GetPointAtDistance(distanceTravelled, EndOfPathInstruction.Stop);
        transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
        // Raises the tram 1.75 units above the path point.
        transform.position = new Vector3(transform.position.x, transform.position.y + 1.75f, transform.position.z);
        // Maps ±100 acceleration to ±20 units per second. For example, 100 gives acc 20, which is
        // 0.4 units per 0.02 s step.
        acc = acceleration / 5;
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
        // Clamps to the same ±100 range that Upravlen uses.
        if (acceleration < -100)
            acceleration = -100;
        if (acceleration > 100)
            acceleration = 100;



        PutiDali();
    }
    private float interval = 0.2f;
    /// <summary>
    /// Acts only when acceleration exactly equals a whole number from ±1 to ±5, and the checks run
    /// in order within one call, so one value can pass through two of them. Trace: 3 at speed 5
    /// becomes 3 - 8 = -5, the -5 block then finds speed neither below 0 nor at most 0.2, and the
    /// value stays -5. At speed 0.1 the same call continues on to 0. Values 1 to 5 all reach -5
    /// first.
    /// </summary>
    public void Braking()
    {
        if (acceleration == 1 && speed > 0)
            acceleration -= 6f;
        if (acceleration == 2 && speed > 0)
            acceleration -= 7f;
        if (acceleration == 3 && speed > 0)
            acceleration -= 8f;
        if (acceleration == 4 && speed > 0)
            acceleration -= 9f;
        if (acceleration == 5)
        {
            if (speed > 0)
                acceleration -= 10f;
            else if (speed >= -0.2f)
                acceleration -= 5f;
        }
        if (acceleration == -1 && speed < 0)
            acceleration += 6f;
        if (acceleration == -2 && speed < 0)
            acceleration += 7f;
        if (acceleration == -3 && speed < 0)
            acceleration += 8f;
        if (acceleration == -4 && speed < 0)
            acceleration += 9f;
        if (acceleration == -5)
        {
            if (speed < 0)
                acceleration += 10f;
            else if (speed <= 0.2f)
                acceleration += 5f;
        }
    }
    
    /// <summary>
    /// Matches KolesoScript.PutiDali, but adds that passing 1850 on S1 moves the tram to S4 at 0.2;
    /// no transfer back from S4 exists here.
    /// </summary>
    public void PutiDali()
    {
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
        if (S0 == S1 && distanceTravelled > 1850)
        {
            S0 = S4;
            distanceTravelled = 0.2f;
        }
    }
    public void Strelka2UnFo()
    {
        if (S0 == S3 && distanceTravelled > 369)
        {
            S0 = S2;
            distanceTravelled = 1356;
        }
    }
    public void Strelka1UnFo()
    {
        if (S0 == S3 && distanceTravelled < 1)
        {
            S0 = S2;
            distanceTravelled = 992;
        }
    }
    /// <summary>
    /// Same windows and landing points as KolesoScript.Strelka1Un, so objects using either script
    /// switch at identical distances.
    /// </summary>
    public void Strelka1Un()
    {
    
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
