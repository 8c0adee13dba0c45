/*
 * Drives the WIP panel: Awake passes its transforms to GameManager.ResolutionCheck, Initialization
 * loads the localized text before playing WIP_In, Transition plays WIP_Out, and IsPlaying lets
 * callers wait until either clip ends.
 */
using UnityEngine;

public class WIP : MonoBehaviour
{
    #region Variables
    public Animation wip_Anim;
    public Transform[] resolution_Transforms;
    public TextMesh wip_Text;
    #endregion Variables

    #region Unity Functions
    void Awake()
    {
        GameManager.ResolutionCheck(resolution_Transforms);
    }
    #endregion Unity Functions

    #region Public Functions
    public void Initialization()
    {
        LanguageSetting();
        wip_Anim.Play("WIP_In");
    }

    public bool IsPlaying()
    {
        return wip_Anim.isPlaying;
    }

    public void Transition()
    {
        wip_Anim.Play("WIP_Out");
    }

    public void LanguageSetting()
    {
        wip_Text.text = GameManager.TextString("Others", "WIP", GameManager.language_Type);
    }
    #endregion Public Functions
}
