/*
 * Shows one image picked at random from adImage, hides all the others, and plays a short scale
 * bounce on the shown image.
 */
using UnityEngine;
using DG.Tweening;

public class RandomAd : MonoBehaviour {

    public GameObject[] adImage;

    public void RandomAdShow()
    {

        int len = adImage.Length;

        // The integer overload excludes the upper bound, so index is a valid position; an empty
        // array gives 0 and the loop does nothing.
        int index = Random.Range(0, len);
     
        for (int i = 0; i < adImage.Length;++i )
        {
            if (i == index)
            {
                adImage[i].SetActive(true);
                PlayAnimation(adImage[i]);
            }
            else
            {
                adImage[i].SetActive(false);
            }
        }
    }


    private void PlayAnimation(GameObject go)
    {
        // Waits 0.5 s, grows to 1.1, dips to 0.95 and settles at 1, for 1.75 s in total.
        Sequence s = DOTween.Sequence();
        s.AppendInterval(0.5f);
        s.Append(go.GetComponent<RectTransform>().DOScale(1.1f, 0.75f));
        s.Append(go.GetComponent<RectTransform>().DOScale(0.95f, 0.25f));
        s.Append(go.GetComponent<RectTransform>().DOScale(1f, 0.25f));
    }
}
