/*
 * A top bar that survives scene loads and toggles a logo panel and its no-ads children. Awake
 * needs child 0 to exist with at least three children of its own; otherwise GetChild throws.
 */
using UnityEngine;

public class TopBar : MonoBehaviour {

    bool adsRemoved;
    Transform logoChild;
    Transform removeAdsChild;
    Transform thankYouChild;

    public void Awake () {
        DontDestroyOnLoad(gameObject);
        logoChild = this.gameObject.transform.GetChild(0);
        removeAdsChild = logoChild.transform.GetChild(1);
        thankYouChild = logoChild.transform.GetChild(2);
    }

    public void ShowBuyNoAds()
    {
        if (!logoChild.gameObject.activeInHierarchy)
        {
            logoChild.gameObject.SetActive(true);
        }
        else
        {
            logoChild.gameObject.SetActive(false);
        }
    }

    public void RemoveAds()
    {
        // Alternates on each call. The first call asks Controller to remove ads and shows the
        // confirmation children. The next call only hides them again, without calling Controller.
        if (!adsRemoved)
        {
            Controller.Instance.RimuoviAds();
            removeAdsChild.gameObject.SetActive(true);
            if (thankYouChild != null)
                thankYouChild.gameObject.SetActive(true);
            adsRemoved = true;
        }else{
            removeAdsChild.gameObject.SetActive(false);
            if (thankYouChild != null)
                thankYouChild.gameObject.SetActive(false);
            adsRemoved = false;
        }
    }
}
