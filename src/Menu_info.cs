/*
 * Sets up one level button from its GameObject name, parsed as the level number n. A nonzero
 * lvl[n] shows obj and that value as the score. The button is clickable and numbered when n is 1
 * or lvl[n-1] is nonzero; otherwise it is locked with the padlock shown. For object "3", lvl[3]
 * gives the score and lvl[2] decides the lock.
 */
using UnityEngine;

public class Menu_info : MonoBehaviour {

    public GameObject obj;

    public EasyFontTextMesh txt_score;
    public EasyFontTextMesh txt_level;

    public GameObject cadena;
	
    // Use this for initialization
	void Start () {
        txt_score = transform.Find("txt_score").GetComponent<EasyFontTextMesh>();
        if (GameManager.me.lvl[int.Parse(gameObject.name)] != 0)
        {
            obj.SetActive(true);
            txt_score.Text = GameManager.me.lvl[int.Parse(gameObject.name)] + "";
        }
        else
        {
            obj.SetActive(false);
            txt_score.Text = "";
        }
        // Level 1 is open regardless, so lvl[0] is not checked here.
        if (int.Parse(gameObject.name) != 1)
        {
            if (GameManager.me.lvl[int.Parse(gameObject.name) - 1] != 0)
            {
                GetComponent<Collider>().enabled = true;
                cadena.SetActive(false);
                transform.Find("txt_level").GetComponent<EasyFontTextMesh>().Text = "" + gameObject.name;
            }
            else
            {
                GetComponent<Collider>().enabled = false;
                cadena.SetActive(true);
                transform.Find("txt_level").GetComponent<EasyFontTextMesh>().Text = "";
            }
        }
        else
        {
            GetComponent<Collider>().enabled = true;
            cadena.SetActive(false);
            transform.Find("txt_level").GetComponent<EasyFontTextMesh>().Text = "" + gameObject.name;

           
        }
	}

	// Update is called once per frame
	void Update () {

	
	}
}
