/*
 * Splash screen: plays its sound after one second, loads the scene named in levelName two seconds
 * later, and opens a web page when clicked.
 */
using UnityEngine;
using System.Collections;

public class Logo : MonoBehaviour {
	public string levelName;

    void Start()  
    {  
        StartCoroutine(PlaySoundAndLoadLevel());
    }
    IEnumerator PlaySoundAndLoadLevel()
    {
        yield return new WaitForSeconds(1f); 
        GetComponent<AudioSource>().Play();  
        yield return new WaitForSeconds(2f); 
        Application.LoadLevel(levelName);
    }
    void OnMouseDown() 
    {
    	Application.OpenURL("http://www.dicestudio.example");
    }
}
