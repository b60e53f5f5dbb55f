/*
 * When something enters this trigger, the entering object is destroyed and the GameController's
 * colour mixing is switched.
 */
using UnityEngine;

public class ColourMixerController : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        Destroy(col.gameObject);
        GameObject.Find("GameController").GetComponent<GameController>().changeColourMixing();
    }
}
