/*
 * Moves the main camera. On portrait screens (width below height) the user can drag horizontally
 * to pan along x within camLimit. Past either limit the camera overshoots elastically and eases
 * back after release. On landscape screens x is pinned to 0. Start records the camera's own
 * position as home and, one frame later, centres it on the player's x. Shop and CustomPos tween
 * the camera with iTween and raise the smooth or customPos flag, which stops Update's own
 * positioning until they are cleared.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CameraCont : MonoBehaviour
{
    /// <summary>
    /// x is the lowest and y the highest x the drag may reach before overshoot begins.
    /// </summary>
    public Vector2 camLimit;
    /// <summary>
    /// Element 0 is the culling mask outside the shop and element 1 inside it, so at least two
    /// entries are needed.
    /// </summary>
    public LayerMask[] layers;

    Vector2 lastPosition;
    float camPosX;
    float newPosX;
    bool swiping;
    float tr;
    float shift;
    [System.NonSerialized]
    static public CameraCont use;
    public bool scrollStat;
    bool customPos;
    bool smooth;
    public Vector3 custom;
    /// <summary>
    /// Start overwrites this with the camera's actual position; its y and z are the home height and
    /// depth used on every return.
    /// </summary>
    Vector3 startPos = new Vector3(0, 1.5f, -12.95f);

    virtual public IEnumerator Start()
    {
        use = this;
        startPos = transform.position;
        // Defers reading Cont.use.player to the end of the frame, after the other Start methods of
        // that frame have run.
        yield return new WaitForEndOfFrame();
        transform.position = new Vector3(Cont.use.player.transform.position.x, transform.position.y, transform.position.z);
    }

    virtual public void Update()
    {
        scrollStat = Screen.width < Screen.height;
        
        // While a Shop transition or a custom position is active, Update leaves the transform to
        // iTween.
        if (!smooth && !customPos)
        {
            if (!Cont.use.shop)
            {
                if (scrollStat)
                {
                    if (custom == Vector3.zero)
                    {                    
                        // Dragging is allowed only when the camera sits exactly at home depth.
                        // Otherwise it first moves back to home y and z at 10 units per second,
                        // keeping x. MoveTowards lands exactly on its target, so the equality test
                        // eventually passes.
                        if (transform.position.z == startPos.z)
                        {
                            // Panning is blocked while help text is showing or a menu is open.
                            if (Cont.use.helpText[0] == string.Empty && !Cont.use.menu)
                            {                            
                                transform.position = new Vector3(Scroll(transform.position.x, camLimit, 7, true), transform.position.y, transform.position.z);
                            }
                        }else{
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, startPos.y, startPos.z), 10 * Time.deltaTime);  
                        }
                    }else{
                        // A nonzero custom point overrides panning and draws the camera toward it
                        // at 10 units per second.
                        transform.position = Vector3.MoveTowards(transform.position, custom, 10 * Time.deltaTime);
                    }
                }else{
                    transform.position = new Vector3(0, transform.position.y, transform.position.z);
                }
            }
        }
    }

    /// <summary>
    /// Turns a mouse drag into a new x. On press it stores the mouse position and the starting x;
    /// while held, tr is the horizontal pixel distance moved. New x = start −
    /// tr·speed/Screen.width, so dragging right moves the camera left. For example, speed 7, width
    /// 700 and a 100 px drag from 0 give −1. swiping, lastPosition, camPosX, tr and shift persist
    /// between frames.
    /// </summary>
    virtual public float Scroll(float v, Vector2 limit, float speed, bool shiftStat)
    {
        if (Input.GetMouseButton(0))
        {                    
            if (!swiping)
            {
                swiping = true;
                lastPosition = Input.mousePosition;
                camPosX = v;
            }else{
                // Only the horizontal component of the drag is used.
                tr = (Input.mousePosition - (Vector3)lastPosition).x;
            }          
        }else{
            tr = 0;
            swiping = false;
        }

        if (tr != 0 && swiping)
        {
            newPosX = camPosX - tr * speed / Screen.width;

            if (shiftStat)
            {
                // The overshoot allowance is measured from |x| against limit.y. For example, limit
                // (−3, 3) and a new x of 4.4 give shift 0.2, so the clamp returns 3.2. A new x of
                // −4.4 gives −3.2.
                shift = (Mathf.Abs(newPosX) - limit.y) / 7;
            }else{
                shift = 0;
            }
        }else{
            // With no active drag the position is kept, but a leftover shift still applies below.
            newPosX = v;
        }
        
        // After release, shift shrinks toward 0 at 5 units per second, pulling the camera back
        // onto the limit.
        if (shift > 0 && !swiping)
        {
            if (shiftStat)
            {
                shift = Mathf.MoveTowards(shift, 0, 5 * Time.deltaTime);
            }
        }

        if (newPosX < limit.x)
        {
            newPosX = limit.x - shift;
        }
        else if (newPosX > limit.y) 
        {
            newPosX = limit.y + shift;
        }else{
            // Inside the range the overshoot is cleared.
            shift = 0;
        }

        return newPosX;
    }

    /// <summary>
    /// Coroutine that enters (v true) or leaves the shop view. Entering tweens over 0.5 s to a
    /// viewpoint chosen by pcNum: 0, 1 or 3, or 2; any other value gets no tween. Leaving clears
    /// Cont.use.shop at once and tweens back to home height and depth. After 0.1 s the culling mask
    /// switches, and after the full 0.5 s the shop flag takes v and smooth is cleared so Update
    /// resumes.
    /// </summary>
    virtual public IEnumerator Shop(bool v)
    {
        smooth = true;

        if (v)
        {
            if (Cont.use.pc.pcNum == 0)
            {
                iTween.MoveTo(Camera.main.gameObject, new Vector3(-2.475f, 0.63f, -5.11f), 0.5f);
                iTween.RotateTo(Camera.main.gameObject, new Vector3(0, -95.2f, 0), 0.5f);
            }else if (Cont.use.pc.pcNum == 1 || Cont.use.pc.pcNum == 3)
            {
                iTween.MoveTo(Camera.main.gameObject, new Vector3(-2.875f, 1.05f, -5.275f), 0.5f);
                iTween.RotateTo(Camera.main.gameObject, new Vector3(30, -90, 0), 0.5f);
            }else if (Cont.use.pc.pcNum == 2)
            {
                iTween.MoveTo(Camera.main.gameObject, new Vector3(-2.17f, 0.65f, -5.42f), 0.5f);
                iTween.RotateTo(Camera.main.gameObject, new Vector3(0, -90, 0), 0.5f);
            }
            
            yield return new WaitForSeconds(0.1f);

            Camera.main.cullingMask = layers[1];
        }else{
            Cont.use.shop = v;

            float x = 0f;

            if (scrollStat)
            {
                // In portrait the camera returns over the player; in landscape it returns to x 0.
                x = Cont.use.player.transform.position.x;
            }
            else
            {
                x = 0;
            }

            iTween.MoveTo(Camera.main.gameObject, new Vector3(x, startPos.y, startPos.z), 0.5f);
            iTween.RotateTo(Camera.main.gameObject, new Vector3(0, 0, 0), 0.5f);

            yield return new WaitForSeconds(0.1f);

            Camera.main.cullingMask = layers[0];
        }

        // Together with the earlier 0.1 s wait this matches the 0.5 s tween duration.
        yield return new WaitForSeconds(0.4f);
        Cont.use.shop = v;
        smooth = false;
    }

    /// <summary>
    /// A zero t only releases control: nothing tweens and customPos becomes false, so Update takes
    /// over again. A nonzero t tweens to position t and rotation r over 0.5 s and freezes Update's
    /// positioning.
    /// </summary>
    virtual public void CustomPos(Vector3 t, Vector3 r)
    {
        if (t != Vector3.zero)
        {
            iTween.MoveTo(Camera.main.gameObject, t, 0.5f);
            iTween.RotateTo(Camera.main.gameObject, r, 0.5f);
        }

        customPos = t != Vector3.zero;
    }
}
