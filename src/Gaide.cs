/*
 * Shows the box object each time Display is called, and a coroutine on this component hides it
 * again after 1.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Gaide : Singleton<Gaide>
{
    readonly float XtargetPos;
    public Transform box;
    public Transform hand;
    public void Display()
    {
        box.gameObject.SetActive(true);
        StartCoroutine(Hide());
        
    }

    IEnumerator Hide()
    {
        yield return new WaitForSeconds(1.5f);
        box.gameObject.SetActive(false);
    }

   

    

   
}
