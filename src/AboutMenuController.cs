/*
 * Closes the authors panel. Update watches for the Escape key while the canvas animator's
 * ShowAuthors flag is set, and backToMainMenu clears that flag on the parent's animator.
 */
using UnityEngine;
using Stores.Gps;

public class AboutMenuController : MonoBehaviour {

    public Animator canvas;

	void Update () {
        if (Input.GetKeyUp(KeyCode.Escape) && canvas.GetBool("ShowAuthors"))
        {
            backToMainMenu();
        }
    }

    public void backToMainMenu()
    {
        fps_Controller.Activate(1.667f);
        transform.parent.GetComponent<Animator>().SetBool("ShowAuthors", false);
    }

    public void HeadButton()
    {
    }

    public void DesignerButton()
    {
    }

    public void AudioButton()
    {
    }
    
    public void CallPromoBB()
    {
    }
}
