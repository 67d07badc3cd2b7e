/*
 * Each physics step, runs a waypoint routine for one MyIISetting and then a scripted drive. The
 * routine moves the entry whose number equals i through its pos points. The drive is a chain of
 * timed phases, StopTime1 to StopTime8, each with its own timer. A phase hands over by clearing
 * its flag and setting the next, and the chain starts only once Dolznosti.aktive is true. Finally
 * acceleration is clamped and copied, along with Tormoz, Neitral, D and both switch flags, to the
 * tram and all six VagonScript cars, so they mirror this component every step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Upravlen : MonoBehaviour
{
    public AudioManage manag;
    public VagonScript vagon;
    public VagonScript vagon1;
    public VagonScript vagon2;
    public VagonScript vagon3;
    public VagonScript vagon4;
    public VagonScript vagon5;
    public NewTramMovement train;
    public Dolznosti _dolznosti;
    public SpeedVagons fixa;
    public bool strelka1 = false;
    public bool strelka2 = false;
    public bool Neitral = false;
    public bool D = false;
    [Range(-100, 100)] public float acceleration;
    private float Interval;
    public bool Tormoz = true;
    /// <summary>
    /// Starts at 0.5 rather than 0, so the first neutral period lasts 1.5 s.
    /// </summary>
    private float I = 0.5f;
    public bool A = false;
    public float B=0f;
    public bool StopTime1 = true;
    public float time1=0;
    public bool StopTime2 = false;
    public float time2=0;
    public bool StopTime3 = false;
    public float time3 = 0;
    public bool StopTime4 = false;
    public float time4 = 0;
    public bool StopTime5 = false;
    public float time5 = 0;
    public bool StopTime6 = false;
    public float time6 = 0;
    public bool StopTime7 = false;
    public float time7 = 0;
    public bool StopTime8 = false;
    public float time8 = 0;
    public bool Done = false;
    public float KT = 0f;
    public float _qwe = 0;
    public int i = 1;
    public Vector3 _IIStart;
    public Vector3 _IIStop;
    public Vector3 _IIObj;
    public MyIISetting _setting;
    private int currentPosIndex = 0;
    public float _speed = 1f;
    private float Taimer = 0;
    private bool IIs;
    public GameObject wagon;
    public List<MyIISetting> IISettings = new List<MyIISetting>();
    /// <summary>
    /// Not read in the code shown here.
    /// </summary>
    private int currentTargetIndex = 2;
    public void Start()
    {
    }
    public void FixedUpdate()
    {
        // Picks the entry whose number equals i. If several match, the last one wins; if none
        // match, _setting keeps its previous value.
        foreach (var IIsetting in IISettings)
        {
            if (IIsetting.number == i)
            {
                _setting = IIsetting;
                _IIStart = _setting.sushestvo.transform.position;
                _IIStop = _setting.pos[0].position;
                _IIObj = _setting.sushestvo.transform.position;
            }
        }
      
        // KT counts seconds of movement; when it exceeds 7, that single step skips the waypoint
        // code and resets KT.
        if (KT > 7)
        {
            KT = 0;
        }
        else
        {
            
            // pos[0] through pos[4] are read directly below, so pos needs at least five entries.
            // This return also skips the timed phases and the copying to the tram for that step.
            if (currentPosIndex >= _setting.pos.Length)
                return;

            

            Vector3 currentPosition = _setting.sushestvo.transform.position;

            // Рассчитываем вектор направления к текущей цели, игнорируя вертикальную ось (y)
            Vector3 directionToTarget = _setting.pos[currentPosIndex].position - currentPosition;
            // Zeroing y keeps the turn about the vertical axis only, so the object stays upright.
            directionToTarget.y = 0f;

            _setting.sushestvo.transform.rotation = Quaternion.LookRotation(directionToTarget);

            // Двигаем AI вперед
            _setting.sushestvo.transform.Translate(Vector3.forward * Time.deltaTime * _speed);

            // Рассчитываем угол поворота к цели, игнорируя вертикальную ось (y)
            Quaternion targetRotation = Quaternion.LookRotation(directionToTarget, Vector3.up);
            _setting.sushestvo.transform.rotation = Quaternion.RotateTowards(_setting.sushestvo.transform.rotation, targetRotation, Time.deltaTime * _speed);

            // Проверяем, достигла ли AI текущей цели
            if (Vector3.Distance(currentPosition, _setting.pos[0].position) < 1f)
            {
                Taimer += Time.deltaTime;

                // Если прошло 5 секунд, переходим к следующей цели
                if (Taimer >= 5f)
                {
                    currentPosIndex = 1;
                    Taimer = 0f;
                }
            }





            
            // Both tests run in order. With manag.Go false, i climbs to 16 and stops. With it
            // true, the step that takes i from 14 to 15 also resets i to 1 and sends the object to
            // pos[2]. The new i selects its entry only on the next step.
            if (Vector3.Distance(currentPosition, _setting.pos[1].position) < 2f) 
            {
                if (i <= 15)
                {
                    i++;
                    currentPosIndex = 0;
                }
                if (i >= 15 && manag.Go)
                {
                    i = 1;
                    currentPosIndex = 2;
                }
            }
            // pos[2], pos[3] and pos[4] form a chain, with radii of 2, 2 and 3 units.
            if (Vector3.Distance(currentPosition, _setting.pos[2].position) < 2f) 
            {
                currentPosIndex = 3;
            }
            if (Vector3.Distance(currentPosition, _setting.pos[3].position) < 2f) 
            {
                currentPosIndex = 4;
            }
            if (Vector3.Distance(currentPosition, _setting.pos[4].position) < 3f) 
            {
                i ++;
                currentPosIndex = 2;
                // MyIISetting is a class, so this replaces sushestvo in the list entry itself;
                // from then on that entry moves the wagon object.
                _setting.sushestvo = wagon;
            }
            KT += Time.deltaTime;
        }

        // D turns on, and acceleration is forced to 100 only during the first second; after that,
        // phase 1 leaves it alone.
        if (StopTime1 == true && _dolznosti.aktive == true)
        {
            D = true;
            time1 += Time.deltaTime;
            if (time1 < 1)
            {
                acceleration = 100;
            }
        }

        // Lowers acceleration by 1 per physics step, not per second: from 100 it drops below 0
        // after 101 steps, about 2 s at 0.02 s steps. Then switch 2 is set and phase 2 begins.
        if (time1 > 72)
        {
            acceleration -= 1;
            if (acceleration < 0)
            {
                StopTime1 = false;
                strelka2 = true;
                StopTime2 = true;
                acceleration = 0;
                time1 = 0;
            }
        }

        // After 60 s, acceleration falls by 1 per step to a floor of -60, and phase 3 starts at
        // the same moment.
        if (StopTime2 == true)
        {
            time2 += Time.deltaTime;
            if (time2 > 60)
            {
                StopTime3 = true;
                acceleration -= 1;
                if (acceleration < -60)
                {
                    acceleration = -60;
                }
            }
        }

        // Phase 2 keeps holding -60 for these 17 s. After that, phase 2 ends and the value climbs
        // 1 per step, passing 0 after 61 steps, which starts phase 4.
        if (StopTime3 == true)
        {
            time3 += Time.deltaTime;
            if (time3 > 17)
            {
                StopTime2 = false;
                acceleration += 1;
                if (acceleration > 0)
                {
                    StopTime3 = false;
                    acceleration = 0;
                    StopTime4 = true;
                }
            }
        }

        // For the first 11 s, acceleration falls 1 per step to a floor of -10. It then holds until
        // 11.95 s and rises 1 per step, passing 0 after 11 steps.
        if (StopTime4 == true)
        {
            time4 += Time.deltaTime;
            if (time4 < 11)
            {
                acceleration -= 1;
            }

            if (acceleration < -10)
            {
                acceleration = -10;
            }

            if (time4 > 11.95f)
            {
                acceleration += 1;
                if (acceleration > 0)
                {
                    StopTime4 = false;
                    acceleration = 0;
                    StopTime5 = true;
                }
            }
        }

        // Phase 5 waits 60 s, sets fixa.speedVagons to -2, and lowers acceleration until it is
        // below -3, which takes 4 steps from 0. It then zeroes both and hands over. Phase 6
        // mirrors this after 120 s with +2 and a limit of +3.
        if (StopTime5 == true)
        {
            time5 += Time.deltaTime;
            if (time5 > 60)
            {
                fixa.speedVagons = -2; 
                acceleration -= 1;
                if (acceleration < -3)
                {
                    fixa.speedVagons= 0;
                    StopTime5 = false;
                    acceleration = 0;
                    StopTime6 = true;
                }
            }
        }
        if (StopTime6 == true)
        {
            time6 += Time.deltaTime;
            if (time6 > 120)
            {
                fixa.speedVagons = 2;
                acceleration += 1;
                if (acceleration > 3)
                {
                    fixa.speedVagons = 0;
                    StopTime6 = false;
                    acceleration = 0;
                    StopTime7 = true;
                }
            }
        }

        // Phase 7 ramps by time instead of by step. From 300 s acceleration rises 4 per second,
        // reaching the 100 clamp after 25 s. After 480 s it falls 4 per second to 80, which takes
        // 5 s. After 500 s it falls 1.7 per second to 20, about 35 s from 80. At 570 s it stops.
        // fixa.speedVagons follows train.speed, which lags one step.
        if (StopTime7 == true)
        {
            time7 += Time.deltaTime;
            if (time7 > 300 && time7<480)
            {
                fixa.speedVagons = train.speed;
                acceleration += Time.deltaTime*4;
            }
            if (time7 > 480 && time7 < 500)
            {
                fixa.speedVagons = train.speed;
                acceleration -= Time.deltaTime*4;
                if (acceleration < 80)
                {
                    acceleration = 80;
                }
            }
            if (time7 > 500 && time7 < 570)
            {
                fixa.speedVagons = train.speed;
                acceleration -= Time.deltaTime*1.7f;
                if (acceleration < 20)
                {
                    acceleration = 20;
                }
            }
            if (time7 > 570)
            {
                acceleration = 0;
                fixa.speedVagons = 0;
                StopTime7 = false;
                StopTime8 = true;
            }
        }

        // Phase 8, traced from 0: between 300 and 400 s acceleration falls to the -100 clamp
        // within 25 s. Between 480 and 510 s it rises but is held at -60, which it reaches after
        // 10 s. Between 530 and 550 s it rises to -10 in 12.5 s and stays there.
        if (StopTime8 == true)
        {
            time8 += Time.deltaTime;
            if (time8 > 300 && time8 < 400)
            {
                fixa.speedVagons = train.speed;
                acceleration -= Time.deltaTime*4;
                
            }
            if (time8 > 480 && time8 < 510)
            {
                fixa.speedVagons = train.speed;
                acceleration += Time.deltaTime*4;
                if (acceleration > -60)
                {
                    acceleration = -60;
                }
            }
            if (time8 > 530 && time8 < 550)
            {
                fixa.speedVagons = train.speed;
                acceleration += Time.deltaTime*4;
                if (acceleration > -10)
                {
                    acceleration = -10;
                }
            }
            // Called on every step after 587 s, disabling player control shortly before the scene
            // change.
            if (time8 > 587)
            {
                _dolznosti.Off();
            }
            if (time8 > 590)
            {
                fixa.speedVagons = train.speed;
                acceleration = 0;
                SceneManager.LoadScene("Glav Meny");
                
                
            }
        }

        // Keeps the value within the same ±100 range as the Range attribute and the tram's own
        // clamp.
        if (acceleration > 100)
            acceleration = 100;
        if (acceleration < -100)
            acceleration = -100;
        
        if (I >= 2)
        {
            Neitral = false;
            D = false;
            I = 0;
        }
        if (Neitral == true)
        {
            I += Time.deltaTime;
        }
        // These writes overwrite the tram's fields every step, so changing them on NewTramMovement
        // directly does not last while this component runs.
        train.Tormoz = Tormoz;

        train.acceleration = acceleration;
        train.neitral = Neitral;
        train.D = D;

        // Keeps the tram and all six cars on identical switch settings, so they take the same path
        // transfers; every vagon field must be assigned.
        if (strelka1 == false)
        {
            train.Strelka1 = false;
            vagon.Strelka1 = false;
            vagon1.Strelka1 = false;
            vagon2.Strelka1 = false;
            vagon3.Strelka1 = false;
            vagon4.Strelka1 = false;
            vagon5.Strelka1 = false;
        }
        if (strelka1 == true)
        {
            train.Strelka1 = true;
            vagon.Strelka1 = true;
            vagon1.Strelka1 = true;
            vagon2.Strelka1 = true;
            vagon3.Strelka1 = true;
            vagon4.Strelka1 = true;
            vagon5.Strelka1 = true;
        }
        if (strelka2 == false)
        {
            train.Strelka2 = false;
            vagon.Strelka2 = false;
            vagon1.Strelka2 = false;
            vagon2.Strelka2 = false;
            vagon3.Strelka2 = false;
            vagon4.Strelka2 = false;
            vagon5.Strelka2 = false;
        }
        if (strelka2 == true)
        {
            train.Strelka2 = true;
            vagon.Strelka2 = true;
            vagon1.Strelka2 = true;
            vagon2.Strelka2 = true;
            vagon3.Strelka2 = true;
            vagon4.Strelka2 = true;
            vagon5.Strelka2 = true;
        }

        
    }
    
}
/// <summary>
/// Describes one waypoint route: number is matched against Upravlen.i, pos needs at least five
/// transforms, and sushestvo is the object being moved.
/// </summary>
[Serializable]
public class MyIISetting
{
    public string name;
    public int number;
    public Transform[] pos;
    public GameObject sushestvo;
}
