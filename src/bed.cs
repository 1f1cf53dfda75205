/*
 * Drives the bed's menu. Update hides the first action when data.pillow is 0; otherwise it enables
 * the first sub-action once that pillow's timer passes 86400 and adjusts the GUI y for
 * playerSettings[3]. ObjectAnswer, received from ClickObject, resets the pillow and swaps the
 * pillow arm back for the player's arms.
 */
using UnityEngine;

[System.Serializable]
public class bed : MonoBehaviour
{
    public ClickObject co;

    virtual public void ObjectAnswer()
    {
        if (Cont.use.pillowArm.activeInHierarchy)
        {
            Cont.use.PillowReset();
            Cont.use.pillowArm.SetActive(false);
            Cont.use.player.arm[0].SetActive(true);
            Cont.use.player.arm[1].SetActive(true);
        }
    }
    
    virtual public void Update()
    {
        co.actions[0].hide = Cont.use.data.pillow == 0;

        if (!co.actions[0].hide)
        {
            // pillow is a 1-based index into pillowTimer.
            co.actions[0].actions[0].enabled = Cont.use.data.pillowTimer[Cont.use.data.pillow - 1] > 86400;
            Cont.use.player.playerSettings[3].guiCurrect.y = 1.5f;
        }else{
            Cont.use.player.playerSettings[3].guiCurrect.y = 2;
        }
    }
}
