/*
 * Shows a floating "+score" label that rises at 100 units per second and destroys itself three
 * seconds after showScore is called.
 */
using UnityEngine;

public class TextAnimation : MonoBehaviour {
    private float alphaValue;
    private bool startAnimation;
	// Use this for initialization
	void Start () {
        

	}

    public void showScore(int score)
    {
        transform.gameObject.GetComponent<TextMesh>().text ="+"+ score;
        startAnimation = true;
        alphaValue= 255;
        // Destruction is scheduled by method name, so renaming delAfterAnimation stops it.
        Invoke("delAfterAnimation", 3);
    }
    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.up * 100 * Time.deltaTime);
    }
    void delAfterAnimation()
    {
        Destroy(transform.gameObject);
    }
}
