using UnityEngine;

public class MagazineFirstLoadController : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        // Runs the first-visit overlay once; the flag is set on first show, so closing the app
        // mid-overlay still skips it next time.
        if (PrefManager.HasPref(PrefManager.IsMagazineFirstLoadingComplite))
        {
            gameObject.SetActive(false);
        }
        else
            PrefManager.SetPref(PrefManager.IsMagazineFirstLoadingComplite, 1);
    }

}
