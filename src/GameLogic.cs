/*
 * Drives a main menu. PlayPressed, Settings and ExitSettings move transform D to x = 70.8, -70.8
 * or 0 and toggle panels A and G, and ExitPressed quits the application. Once PlayPressed sets F,
 * FixedUpdate moves and stretches E and, after about 10 seconds, loads SampleScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameLogic : MonoBehaviour
{
    public GameObject A;
    public GameObject B;
    public GameObject C;
    public GameObject G;
    public Transform D;
    public Transform E;
    private float Speed1;
    private float Speed2;
    public float Speed3;
    public bool F = false;
    public void PlayPressed(){
        F = true;
        A.SetActive(false);
        D.position = new Vector3(70.8f, 1, -10);
        
    }
    public void Settings()
    {
        D.position = new Vector3(-70.8f, 1, -10);
        A.SetActive(false);
        G.SetActive(true);
        
    }
    public void ExitSettings()
    {
        D.position = new Vector3(0, 1, -10);
        A.SetActive(true);
        G.SetActive(false);
        
    }
        public void ExitPressed()
    {
        Application.Quit();
        Debug.Log("Выключение");
    }
    void FixedUpdate()
    {
        if (F == true)
        {
            // Time.deltaTime inside FixedUpdate returns the fixed step, so Speed3 counts real
            // seconds; at a 0.02 s step the load happens after 500 steps.
            Speed3 += Time.deltaTime;
            Speed1 = Time.deltaTime *2;
            Speed2 = Time.deltaTime *4;
            // E moves 2 units per second along x while its x scale grows by 4 per second. After 10
            // s that is +20 in position and +40 in scale.
            E.position += new Vector3(Speed1,0,0);
            E.localScale += new Vector3(Speed2,0,0);
            if (Speed3 > 10)
            {
                SceneManager.LoadScene("SampleScene");
            }
        }
    }
}
