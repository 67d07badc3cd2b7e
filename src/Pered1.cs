/*
 * Coupler trigger that feeds the train's speed into SpeedVagons. While touching an object tagged
 * AP it copies the train speed only when it is positive. With Scepka set, it copies the speed on
 * every trigger tick and every frame. Connect tracks whether any trigger is being touched, and
 * Scepka is cleared while it is false.
 */
using UnityEngine;


public class Pered1 : MonoBehaviour
{

public float speed0;
public float speed;
public float speed2;
NewTramMovement script0;
VagonScript script1;
VagonScript script2;
SpeedVagons VA;
public bool Connect;
public bool Scepka;
void Start()
{
script0 = GameObject.FindGameObjectWithTag("Train").GetComponent<NewTramMovement>();
VA = GameObject.FindGameObjectWithTag("Pult").GetComponent<SpeedVagons>();}
void OnTriggerStay(Collider other){if (other.gameObject.tag == "AP"){if (script0.speed > 0){

VA.speedVagons = script0.speed;}}
if(Scepka)
{
VA.speedVagons = script0.speed;
}
Connect = true;}
private void OnTriggerExit(Collider other) {Connect = false;}
private void Update() {
if(Connect == false)
{
if(Scepka == true)
{
Scepka = false;
}
}
if(Scepka)
{
VA.speedVagons = script0.speed;
}}}
