/*
 * Wall poster slot with a highlight sprite whose colour lerps toward colorTarget every frame.
 * While active, clicking applies the texture of Cont.use.cPoster from pc.item[1] and reports num
 * through PosterClick. While inactive, holding Fire1 on it for over a second calls
 * Cont.use.Posters with imageNum. OtherClick reloads the image stored in data.posters.
 */
using UnityEngine;

[System.Serializable]
public class Poster : MonoBehaviour
{
    public MeshRenderer r;
    public int num;
    public int imageNum = -1; 
    public SpriteRenderer lightObj;
    public bool active;

    /// <summary>
    /// −1 when idle; otherwise the seconds the button has been held since the press.
    /// </summary>
    float press = -1;
    Color colorTarget;

    virtual public void Update()
    {
        lightObj.color = Color.Lerp(lightObj.color, colorTarget, Time.deltaTime * 5);

        if (!active)
        {
            if (press >= 0)
            {
                if (Input.GetButton("Fire1"))
                {
                    press += Time.deltaTime;

                    if (press > 1)
                    {
                        Cont.use.Posters(imageNum, true);
                        // Resetting to −1 makes the long press fire only once.
                        press = -1;
                    }
                }else{
                    press = -1;
                }
            }
        }
    }

    virtual public void OnMouseDown()
    {
        if (active)
        {
            if (Cont.use.cPoster != -1)
            {
                SetTexture(Cont.use.pc.item[1].item[Cont.use.cPoster].tex);
                imageNum = Cont.use.cPoster;
            }

            colorTarget = Color.green;
            Cont.use.PosterClick(num);
        }
        else
        {
            press = 0;
        }
    }

    virtual public void OnMouseExit()
    {
        // Moving the pointer off the poster cancels a long press.
        press = -1;
    }

    virtual public void SetTexture(Texture v)
    {
        // The renderer is hidden when the texture is null.
        r.enabled = v != null;
        r.material.SetTexture("_MainTex", v);
    }

    virtual public void ResetColor()
    {
        colorTarget = Color.yellow;
        colorTarget.a = 0.1f;
    }

    virtual public void Enabled(bool v)
    {
        if (v)
        {
            lightObj.enabled = true;
            ResetColor();
            Color c = lightObj.color; 
            
            c.a = 0;
            lightObj.color = c;

            active = true;
        }else{
            colorTarget.a = 0;
            Color c = lightObj.color; 
            
            c.a = 0;
            lightObj.color = c;

            active = false;
        }
    }

    virtual public void OtherClick()
    {
        // Stored values are item index + 1, so a stored 3 shows item 2 and a stored 0 gives −1,
        // which hides the poster. The image matching the current cPoster is also treated as empty.
        int pStat = Cont.use.data.posters[num] - 1;

        if (pStat == Cont.use.cPoster)
        {
            pStat = -1;
        }

        if (pStat >= 0)
        {
            r.enabled = true;
            r.material.SetTexture("_MainTex", Cont.use.pc.item[1].item[pStat].tex);
        }else{
            r.enabled = false;
            r.material.SetTexture("_MainTex", null);
        }

        imageNum = pStat;
        ResetColor();
    }
}
