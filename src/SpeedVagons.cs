/*
 * Holds the speed shared by all six wagons and runs a one-off line-up when Fix is set. Couplers
 * write speedVagons, and every physics tick copies it to each VagonScript. During a line-up, timer
 * A steps through half-second stages that place wagons 2 to 6 each 21 units along from the one
 * before. The last stage sets B on every wheel and ends the line-up.
 */
using UnityEngine;


public class SpeedVagons : MonoBehaviour
{

/// <summary>
/// Line-up timer; it grows by 2 per second while Fix is true and resets to 0 when the line-up ends.
/// </summary>
float A;
public bool Fix;
public float speedVagons;
VagonScript Vag1;
VagonScript Vag2;
VagonScript Vag3;
VagonScript Vag4;
VagonScript Vag5;
VagonScript Vag6;

KolesoScript TrainKoleso1;
KolesoScript TrainKoleso2;
KolesoScript Koleso1;
KolesoScript Koleso2;
KolesoScript Koleso3;
KolesoScript Koleso4;
KolesoScript Koleso5;
KolesoScript Koleso6;
KolesoScript Koleso7;
KolesoScript Koleso8;
KolesoScript Koleso9;
KolesoScript Koleso10;
KolesoScript Koleso11;
KolesoScript Koleso12;


void Start()
{

Vag1 = GameObject.FindGameObjectWithTag("vagon1").GetComponent<VagonScript>();
Vag2 = GameObject.FindGameObjectWithTag("vagon2").GetComponent<VagonScript>();
Vag3 = GameObject.FindGameObjectWithTag("vagon3").GetComponent<VagonScript>();
Vag4 = GameObject.FindGameObjectWithTag("vagon4").GetComponent<VagonScript>();
Vag5 = GameObject.FindGameObjectWithTag("vagon5").GetComponent<VagonScript>();
Vag6 = GameObject.FindGameObjectWithTag("vagon6").GetComponent<VagonScript>();

Koleso1 = GameObject.FindGameObjectWithTag("koleso1").GetComponent<KolesoScript>();
Koleso2 = GameObject.FindGameObjectWithTag("koleso2").GetComponent<KolesoScript>();
Koleso3 = GameObject.FindGameObjectWithTag("koleso3").GetComponent<KolesoScript>();
Koleso4 = GameObject.FindGameObjectWithTag("koleso4").GetComponent<KolesoScript>();
Koleso5 = GameObject.FindGameObjectWithTag("koleso5").GetComponent<KolesoScript>();
Koleso6 = GameObject.FindGameObjectWithTag("koleso6").GetComponent<KolesoScript>();
Koleso7 = GameObject.FindGameObjectWithTag("koleso7").GetComponent<KolesoScript>();
Koleso8 = GameObject.FindGameObjectWithTag("koleso8").GetComponent<KolesoScript>();
Koleso9 = GameObject.FindGameObjectWithTag("koleso9").GetComponent<KolesoScript>();
Koleso10 = GameObject.FindGameObjectWithTag("koleso10").GetComponent<KolesoScript>();
Koleso11 = GameObject.FindGameObjectWithTag("koleso11").GetComponent<KolesoScript>();
Koleso12 = GameObject.FindGameObjectWithTag("koleso12").GetComponent<KolesoScript>();

TrainKoleso1 = GameObject.FindGameObjectWithTag("TrainKoleso1").GetComponent<KolesoScript>();
TrainKoleso2 = GameObject.FindGameObjectWithTag("TrainKoleso2").GetComponent<KolesoScript>();
}
void FixedUpdate()
{
if(Fix)
{
// At a 0.02 s tick A rises by 0.04, so each one-unit window covers about 12 ticks. The windows use
// strict bounds, so a tick landing exactly on a whole number matches none.
A += 2 * Time.deltaTime;
if (A > 0 && A < 1)
{
// Each stage reads the wagon placed by the previous stage, so the order matters: Vag1 at 100 puts
// Vag2 at 121, then Vag3 at 142.
Vag2.distanceTravelled = Vag1.distanceTravelled + 21;
}
if (A > 1 && A < 2)
{
Vag3.distanceTravelled = Vag2.distanceTravelled + 21;
}
if (A > 2 && A < 3)
{
Vag4.distanceTravelled = Vag3.distanceTravelled + 21;
}
if (A > 3 && A < 4)
{
Vag5.distanceTravelled = Vag4.distanceTravelled + 21;
}
if (A > 4 && A < 5)
{
Vag6.distanceTravelled = Vag5.distanceTravelled + 21;
}

// A between 5 and 6 is an idle gap. The wheel stage runs once and ends the line-up after about
// three seconds.
if (A > 6 && A < 7)
{

Koleso1.B = true;
Koleso2.B = true;
Koleso3.B = true;
Koleso4.B = true;
Koleso5.B = true;
Koleso6.B = true;
Koleso7.B = true;
Koleso8.B = true;
Koleso9.B = true;
Koleso10.B = true;
Koleso11.B = true;
Koleso12.B = true;

TrainKoleso1.B = true;
TrainKoleso2.B = true;


Fix = false;
A = 0;

}}

// Copied every tick, whether or not a line-up is running.
Vag1.speed = speedVagons;
Vag2.speed = speedVagons;
Vag3.speed = speedVagons;
Vag4.speed = speedVagons;
Vag5.speed = speedVagons;
Vag6.speed = speedVagons;}}
