/*
 * Moves a wagon along one of several PathCreator paths and hands it between them at fixed
 * distances. Start puts tagged wagons on S3 at a starting distance. Each physics tick then
 * advances distanceTravelled by speed and places the object on the current path S0. It then runs
 * the junction checks chosen by Strelka1 and Strelka2 and the S2/S1 handover in PutiDali. Speed is
 * written from outside.
 */
using System.Collections;using System.Collections.Generic;using PathCreation;using UnityEngine;
public class VagonScript : MonoBehaviour
{
public PathCreator S0;public PathCreator S1;public PathCreator S2;public PathCreator S3;
public float speed;public float distanceTravelled;public bool Tormoz;public bool Strelka1;public bool Strelka2;Zad1 zad1;
/// <summary>
/// Starting distances step by 21, matching the spacing SpeedVagons keeps between wagons.
/// </summary>
void Start () {if(gameObject.tag == "vagon1"){distanceTravelled = 128.5f;S0 = S3;}
if(gameObject.tag == "vagon2"){distanceTravelled = 149.5f;S0 = S3;}
if(gameObject.tag == "vagon3"){distanceTravelled = 170.5f;S0 = S3;}
if(gameObject.tag == "vagon4"){distanceTravelled = 191.5f;S0 = S3;}
if(gameObject.tag == "vagon5"){distanceTravelled = 212.5f;S0 = S3;}
if(gameObject.tag == "vagon6"){distanceTravelled = 233.5f;S0 = S3;}}
 void FixedUpdate()
{if (gameObject.tag != "Train"){distanceTravelled += speed * Time.deltaTime;
transform.rotation = S0.path.GetRotationAtDistance(distanceTravelled);
transform.position = S0.path.GetPointAtDistance(distanceTravelled);
transform.rotation = Quaternion.Euler( transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
// Lifts the object 1.75 units above the path point.
transform.position = new Vector3(transform.position.x, transform.position.y + 1.75f, transform.position.z);
if(Strelka1){Strelka1Un();}
if(Strelka1 == false){Strelka1UnFo();}
if(Strelka2){Strelka2Un();}
if(Strelka2 == false){Strelka2UnFo();}}
PutiDali();}
public void PutiDali(){
// Landing at 0.2 and 4305 sits just outside the opposite check, so a handover cannot bounce
// straight back on the next tick.
if(S0 == S2 && distanceTravelled > 4306){
S0 = S1;
distanceTravelled = 0.2f;}
if(S0 == S1 && distanceTravelled < 0.1){
S0 = S2;
distanceTravelled = 4305;}}
public void Strelka2UnFo(){
if(S0 == S3 && distanceTravelled > 369){
S0 = S2;
distanceTravelled = 1356;}}
public void Strelka1UnFo(){
if(S0 == S3 && distanceTravelled < 1){
S0 = S2;
distanceTravelled = 992;}}
public void Strelka1Un()
{
// The windows and landings interlock the same way: 0.7 exceeds 0.69, and 987.4 is below 987.5.
if(distanceTravelled > 987.5f && distanceTravelled < 989){
if(S0 == S2){S0 = S3;
distanceTravelled = 0.7f;}}
if(distanceTravelled > 0 && distanceTravelled < 0.69f){
if(S0 == S3){
S0 = S2;
distanceTravelled = 987.4f;}}}
public void Strelka2Un()
{
if(distanceTravelled > 369 && distanceTravelled < 370){
if(S0 == S3){
S0 = S2;
distanceTravelled = 1356;}}
if(distanceTravelled > 1354 && distanceTravelled < 1355){if(S0 == S2){S0 = S3;
distanceTravelled = 369;}}}}
