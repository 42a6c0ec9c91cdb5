/*
 * Passes the assigned texture to QRCodeDecodeController.DecodeByStaticPic when Decode is called
 * and puts the returned string into the assigned label.
 */
using UnityEngine;
using UnityEngine.UI;

public class DecodeByStaticPic : MonoBehaviour
{
    public Texture2D targetTex;
    public Text resultText;
    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Decode()
    {
        string result = QRCodeDecodeController.DecodeByStaticPic(targetTex);
        resultText.text = result;
    }

}
