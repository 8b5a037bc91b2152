/*
 * Shows a top-up panel with one button picked by the missing amount, and hides the panel on the
 * frame after a mouse press on its collider.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class BuyEnoughMoneyController : MonoBehaviour
{
    public List<GameObject> button;
    private bool close;

    public void Call(int price)
    {
        for (int i = 0; i < button.Count; i++)
        {
            button[i].SetActive(false);
        }

        // Bands: below 1000, 1000–1999, 2000–9999 and 10000–29999. Example: 1100 turns on
        // button[1]; 30000 or more leaves all off but still shows the panel.
        if (price < 1000)
        {
            button[0].SetActive(true);
        } else if (price < 2000)
        {
            button[1].SetActive(true);
        }
        else if (price < 10000){
                button[2].SetActive(true);
        } else if (price < 30000)
        {
            button[3].SetActive(true);
        }
        
        close = false;
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    private void Update()
    {
        Debug.Log("BuyEnoughMoneyControllerUpdate");
        if(close)
            Close();
    }

    void OnMouseDown()
    {
        close = true;
    }
}
