/*
 * Runs an upgrade and purchase menu driven by touch gestures. Start copies the current car's four
 * stats into GameManager.me.stuff and draws them as bars. Taps on objects named "0" to "7" buy one
 * upgrade level through refresh, which writes the four levels back to the car. Taps on droite or
 * gauche page through entries while a spin tween plays, and buy spends money on the page's car or
 * on igotlvl. The ready flag gates all input: it is cleared while the menu spins and set again
 * when the tween completes or after Start's delay.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class menuboost : MonoBehaviour
{
    /// <summary>
    /// Index into car in the CarSelect scene, otherwise into igotlvl.
    /// </summary>
    public int page = 0;
    public int pagecount = 0;
    /// <summary>
    /// On_TouchStart ignores taps while this is false.
    /// </summary>
    public bool ready = true;
    public bool create = true;
    private GameObject bt_droite;
    private GameObject bt_gauche;
    private GameObject bt_start;

    private EasyFontTextMesh money;
    private EasyFontTextMesh cost;
    private EasyFontTextMesh buy;
    private EasyFontTextMesh nom;
    private EasyFontTextMesh speed;

    private GameObject image;

    public AudioSource son;

    public string level;

    /// <summary>
    /// Assigned in the inspector; shows "Loading" before a scene change.
    /// </summary>
    public EasyFontTextMesh txt;

    IEnumerator Start()
    {

        // The order atk, def, level, nitro for stuff 0 to 3 must match the write-back at the end
        // of refresh.
        GameManager.me.stuff[0].level = GameManager.me.car[GameManager.me.incar].atk;
		GameManager.me.stuff[1].level = GameManager.me.car[GameManager.me.incar].def;
		GameManager.me.stuff[2].level = GameManager.me.car[GameManager.me.incar].level;
		GameManager.me.stuff[3].level = GameManager.me.car[GameManager.me.incar].nitro;
        // Declared as a local, so the money field itself stays unassigned; the same happens with
        // txt below.
        EasyFontTextMesh money = GameObject.Find("cash").GetComponent<EasyFontTextMesh>();
        money.Text = "" + GameManager.me.money + "";
        for (int i = 0; i<=3; i++)
        {
            EasyFontTextMesh txt = GameObject.Find("info" + i).GetComponent<EasyFontTextMesh>();
            string bars = "";
            // A level L draws L+2 bars, because e runs from 0 to L+1 inclusive: level 0 shows "II"
            // and level 3 shows "IIIII".
            for (int e = 0; e <= GameManager.me.stuff[i].level + 1; e++)
            {
                 bars +="I";
            }
            txt.Text = bars;
        }
        // Touch is enabled half a second after the stats are drawn.
        yield return new WaitForSeconds(0.5f);
        ready = true;
    }

    void LateUpdate()
    {
        if (ready == false)
        {
        }
    }

    /// <summary>
    /// Lays out nbBt buttons in rows of nbCol; with nbCol 5 button 7 sits in the second column of
    /// the second row. Names are c+1+page, used as a 1-based index into levelStars, so that array
    /// must hold page+nbBt entries.
    /// </summary>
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

            // Every button's Locked marker is hidden and its label shown, whatever its state.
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
            // The BtBase child takes the number as its name too, so a tap on it reports the same
            // number as the container.
            btBase.name = myFloatAsString;
            Texte.text = d.ToString();
        }
    }
    
    private void On_SwipeEnd(Gesture gesture)
    {
    }

    /// <summary>
    /// Buys one level of stuff[index] at cost*(level+1) and caps levels at 8. With cost 100 at
    /// level 2, the price is 300, the level becomes 3 and five bars are drawn. When money is short
    /// or the cap is reached, nothing is bought, but the cash text and the car write-back still
    /// run.
    /// </summary>
    private void refresh(int index)
    {
        Debug.Log(GameManager.me.incar + "refresh " + index);
        if (GameManager.me.money >= (GameManager.me.stuff[index].cost*(GameManager.me.stuff[index].level+1))  && GameManager.me.stuff[index].level != 8)
        {
            GameManager.me.money -= (GameManager.me.stuff[index].cost * (GameManager.me.stuff[index].level + 1));
            GameManager.me.stuff[index].level += 1;
            EasyFontTextMesh info = GameObject.Find("info" + index).GetComponent<EasyFontTextMesh>();
            string bars = "";
            for (int e = 0; e <= GameManager.me.stuff[index].level + 1; e++)
            {
                bars += "I";
            }
            info.Text = bars;

        }
        EasyFontTextMesh money = GameObject.Find("cash").GetComponent<EasyFontTextMesh>();
        // This text gets a "$" suffix, while Start writes the amount without one.
        money.Text = "" + GameManager.me.money + "$";
		
        
        // Only stuff 0 to 3 are copied back, in the same mapping Start reads.
        GameManager.me.car[GameManager.me.incar].atk = GameManager.me.stuff[0].level;
		GameManager.me.car[GameManager.me.incar].def =  GameManager.me.stuff[1].level;
		GameManager.me.car[GameManager.me.incar].level = GameManager.me.stuff[2].level;  
		GameManager.me.car[GameManager.me.incar].nitro = GameManager.me.stuff[3].level;  
    }

    /// <summary>
    /// The names "0" to "7" are parsed as the stuff index, so stuff and the info objects need
    /// entries for each tapped index. Indices 0 to 4 also play the sound; 5 to 7 do not.
    /// </summary>
    private void On_TouchStart(Gesture gesture)
    {
        Debug.Log(" pick ");
        if (gesture.pickObject != null && ready == true)
        {
            Debug.Log(" pick " + gesture.pickObject.name);
            if (gesture.pickObject.name == "0")
            {
                refresh(int.Parse(gesture.pickObject.name));
                if (son != null)
                {
                    son.Play();
                }
            }
            else if (gesture.pickObject.name == "1")
            {
                refresh(int.Parse(gesture.pickObject.name));
                if (son != null)
                {
                    son.Play();
                }
            }
            else if (gesture.pickObject.name == "2")
            {
                refresh(int.Parse(gesture.pickObject.name));
                if (son != null)
                {
                    son.Play();
                }
            }
            else if (gesture.pickObject.name == "3")
            {
                refresh(int.Parse(gesture.pickObject.name));
                if (son != null)
                {
                    son.Play();
                }
            }
            else if (gesture.pickObject.name == "4")
            {
                refresh(int.Parse(gesture.pickObject.name));
                if (son != null)
                {
                    son.Play();
                }
            }
            else if (gesture.pickObject.name == "5")
            {
                refresh(int.Parse(gesture.pickObject.name));
            }
            else if (gesture.pickObject.name == "6")
            {
                refresh(int.Parse(gesture.pickObject.name));
            }
            else if (gesture.pickObject.name == "7")
            {
                refresh(int.Parse(gesture.pickObject.name));
            }
            else if (gesture.pickObject.name == "droite"
                && page < (Application.loadedLevelName == "CarSelect" ? GameManager.me.car.Length : GameManager.me.igotlvl.Length) - 1)
            {
                // page stays within the cars in CarSelect, else within igotlvl, as buying uses it
                // as their index.
                page++;
                // Input stays off until the spin started by hot finishes and readybis sets ready
                // again.
                ready = false;
                hot();
            }
            else if (gesture.pickObject.name == "gauche" && page > 0)
            {
                page--;
                ready = false;
                hot();
            }
            else if (gesture.pickObject.name == "buy")
            {
                // In CarSelect, a car already owned or too costly is neither granted nor paid for.
                // Elsewhere, igotlvl[page] is the amount charged when money covers it.
                if (Application.loadedLevelName == "CarSelect")
                {
                    // A car already owned or out of reach is neither granted nor paid for.
                    if (!GameManager.me.car[page].igot && GameManager.me.money >= GameManager.me.car[page].cost)
                    {
                        GameManager.me.car[page].igot = true;
                        GameManager.me.money -= GameManager.me.car[page].cost;
                    }
                }
                else if (GameManager.me.money >= GameManager.me.igotlvl[page])
                {
                    GameManager.me.money -= GameManager.me.igotlvl[page];
                }
            }
            else if (gesture.pickObject.name == "readybt")
            {
                if (son != null)
                {
                    son.Play();
                }

                // Set just before LoadLevel, since the scene change replaces this menu.
                txt.Text = "Loading";
                
                Application.LoadLevel("" + level);
            }
        }
    }

    /// <summary>
    /// Spins select_menu a further 360 degrees about Y (the property is relative) over 1.5 s with
    /// an elastic ease. Its completion callback is what reopens input.
    /// </summary>
    private void hot()
    {
        GameObject container = GameObject.Find("select_menu");
        TweenParms parms = new TweenParms();
        parms.Prop("rotation", new Vector3(0, 360, 0), true);
        parms.Ease(EaseType.OutElastic);
        parms.OnComplete(readybis);
        HOTween.To(container.transform, 1.5f, parms);
    }

    void readybis()
    {
        Debug.Log("read");
        ready = true;
    }

    /// <summary>
    /// Sets ready one second after it is started as a coroutine.
    /// </summary>
    IEnumerator wait()
    {
       
        yield return new WaitForSeconds(1f);
        ready = true;

    }
}
