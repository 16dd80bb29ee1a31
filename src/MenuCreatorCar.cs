using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class MenuCreatorCar : MonoBehaviour
{
    public int page = 0;
    public int pagecount = 0;
    public bool ready = true;
    public bool create = true;
    private GameObject bt_droite;
    private GameObject bt_gauche;
    public AudioSource son;
    private GameObject BuyAll;
    private GameObject bt_start;

    public EasyFontTextMesh money;
    private EasyFontTextMesh cost;

    public GameObject buy;

    private EasyFontTextMesh nom;
    private EasyFontTextMesh speed;
    public string level;
    private GameObject image;

    public GameObject Base;
    public GameObject Cam_pivot;
    public GameObject car;
    public GameObject pos;

    public GameObject temp_car;

    void Start()
    {
        // Shows the saved money and spawns the car currently selected at the display point.
        money.Text = GameManager.me.money.ToString();
        temp_car = Instantiate(GameManager.me.car[GameManager.me.incar].iam, pos.transform.position, Quaternion.identity) as GameObject;

        StartCoroutine(wait());
        StartCoroutine(wait2());
    }
    

    IEnumerator wait2()
    {
        // Delayed so the grids are built after other objects' Start has run.
        yield return new WaitForSeconds(0.01f);
        if (create)
        {
            // Two grids of 10 buttons, named 1..10 and 11..20, offset 90 units apart horizontally,
            // so levelStars needs at least 20 entries.
            createGridMenu(14, 15, 5, 10, -30, 21, 0);
            createGridMenu(14, 15, 5, 10, 60, 21, 10);
        }
    }

    

    void LateUpdate()
    {
        if (ready == false)
        {
        }
        // The button is shown while the page's price is within the money, and comes back once it
        // is.
        if ((page * 10000) <= GameManager.me.money)
        {
            buy.SetActive(true);
        }
        else
        {
            buy.SetActive(false);
        }
    }

    private void createGridMenu(float largeurBT, float hauteurBT, float nbCol, float nbBt, float bx, float by, float page)
    {
        // recuperation du nombre de colonne du tableau
        int nbColonne = int.Parse(nbCol.ToString());
        // on boucle pour la création du bouton
        for (int c = 0; c < nbBt; c++)
        {
            // positionnement x du bouton
            float posX = bx + largeurBT * (c % nbColonne);

            // positionnement y du bouton
            float posY = by - hauteurBT * Mathf.RoundToInt(c / nbColonne);

            // creation du bouton
            GameObject btContainer = Instantiate(Resources.Load("BtContainer"), new Vector3(posX, posY, 0), Quaternion.identity) as GameObject;

            float d = (c + 1) + (page);
            // on set le numéro du level,  name du container et du boutton pour le click
            string myFloatAsString = d.ToString();
            btContainer.name = myFloatAsString;

            // creation du label en recuperant txt de font
            TextMesh[] Textes = btContainer.GetComponentsInChildren<TextMesh>();
            TextMesh Texte = null;
            foreach (TextMesh texte in Textes)
                if (texte.gameObject.name.Contains("A_LevelText")) Texte = texte;

            // si le niveau est pas acheté on clear le container
            GameObject GO_Locked = GameObject.Find(myFloatAsString + "/Locked");
            GameObject GO_Stars = GameObject.Find(myFloatAsString + "/Stars");

            GO_Locked.SetActive(false);
            Texte.gameObject.SetActive(true);

            // si il a le meme nb que le level a lvldone
            if (GameManager.me.levelStars[int.Parse(d.ToString()) - 1] > 0)
            {
            }
            else
            {
                // on masque et on passe a l'autre jumeau(le else)
                GO_Stars.SetActive(false);
            }

            GameObject btBase = GameObject.Find(myFloatAsString + "/BtBase");
            btBase.name = myFloatAsString;
            Texte.text = d.ToString();
        }
    }

    private void On_SwipeEnd(Gesture gesture)
    {
    }

    private void On_TouchStart(Gesture gesture)
    {
        if (gesture.pickObject != null && ready == true)
        {
            Debug.Log("Gesture" + gesture.pickObject);
            if (gesture.pickObject.name == "droite" && page < GameManager.me.car.Length - 1)
            {
                page++;
                ready = false;
                hot();
            }
            else if (gesture.pickObject.name == "gauche" && page > 0)
            {
                page--;
                ready = false;
                hot();
            }
            else if (gesture.pickObject.name == "BuyAll")
            {
                Debug.Log("J'achete Tous ce qui bouge");
            }
            else if (gesture.pickObject.name == "Buy" && !GameManager.me.car[page].igot && GameManager.me.money >= 10000)
            {
                if (son != null)
                {
                    son.Play();
                }

                // Price is fixed at 10000 here; a car already owned or out of reach is not bought.
                GameManager.me.car[page].igot = true;
                GameManager.me.money -= 10000;

                // After buying, the bought car becomes the current one, with a material picked at
                // random.
                GameManager.me.incar = page;
                GameManager.me.inmat = Random.Range(0, 10);

                money.Text = GameManager.me.money.ToString();

                if (temp_car != null)
                {
                    // The previous preview is removed before the new one so only one car stands at
                    // pos.
                    Object.Destroy(temp_car);
                }
                 temp_car = Instantiate(car, pos.transform.position, Quaternion.identity) as GameObject;
            }
            else if (gesture.pickObject.name == "Start")
            {
                if (son != null)
                {
                    son.Play();
                }
                
                Application.LoadLevel("" + level);
            }
            else{
                Debug.Log("J'ai cliqué on sais pas ou");
            }
        }
    }

    public void unibill()
    {
        if (son != null)
        {
            son.Play();
        }
    }

    private void hot()
    {
        GameObject container = GameObject.Find("select_menu");
        TweenParms parms = new TweenParms();
        parms.Prop("rotation", new Vector3(0, 360, 0), true);
        parms.Ease(EaseType.OutElastic);
        parms.OnComplete(readybis);
        // Same spin as the boost menu but six times faster, 0.25 s, so touch returns sooner.
        HOTween.To(container.transform, 0.25f, parms);
    }

    void readybis()
    {
        Debug.Log("read");
        ready = true;
    }

    IEnumerator wait() 
    { 
        yield return new WaitForSeconds(1f); ready = true; 

    }
}
