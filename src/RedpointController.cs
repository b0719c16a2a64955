using UnityEngine;
using UnityEngine.UI;

public class RedpointController : MonoBehaviour {

    public Image point;

	// Use this for initialization
	void Start () {
        this.Reflesh();
	}

    private void Reflesh() 
    {
        var giftNum = Singleton<PlayerData>.Instance.GiftNum;


        if (giftNum > 0)
        {
            this.point.enabled = true;
        }
        else 
        {
            this.point.enabled = false;
        }
    }
	
	// Update is called once per frame
	void Update () {
        // Polled every frame to follow GiftNum changes made elsewhere; shown only above zero.
        this.Reflesh();
	}


}
