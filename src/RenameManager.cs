using UnityEngine;

/// <summary>
/// The rename screen. The name is typed on the device keyboard that TouchManager opens
/// (InputField); btn_RenameConfirm checks it and asks, and the Yes of that pop-up uploads it with
/// JalreTo.UploadUserName, whose answer comes back by name to RenameSuccess or RenameFailed.
/// </summary>
public class RenameManager : MonoBehaviour
{
    public GameObject rename_Obj;
    public Animation rename_Anim;

    public TextMesh nameText;
    public TouchScreenKeyboard keyboard;

    public tk2dSprite[] localization_Sprites;
    public Transform resolution_Transform;

    // A change after the free one costs this many diamonds (TouchManager checks the balance).
    private const int renameCost = 250;

    void Start()
    {
        GameManager.SceneResolution(resolution_Transform, false);
    }

    public void Initialization()
    {
        GameManager.SetLanguageSprites(localization_Sprites);
        keyboard = null;
        nameText.text = GameManager.gameSave.PlayerName;
        rename_Obj.SetActive(true);
        rename_Anim.Play("Rename_In");
    }

    public bool IsPlaying()
    {
        return rename_Anim.isPlaying;
    }

    public void Transition()
    {
        keyboard = null;
        rename_Anim.Play("Rename_Out");
    }

    public void Close()
    {
        rename_Obj.SetActive(false);
    }

    /// <summary>
    /// Called every frame while the screen is open: the name follows the keyboard's text until the
    /// keyboard is done.
    /// </summary>
    public void UpdateInformation()
    {
        if (keyboard != null)
        {
            nameText.text = keyboard.text;

            if (keyboard.done)
            {
                keyboard = null;
            }
        }
    }

    /// <summary>
    /// The server took the name: the first change is free, every later one costs 250 diamonds.
    /// </summary>
    void RenameSuccess()
    {
        if (GameManager.gameSave.NameChanged)
        {
            GameManager.gameSave.Diamond -= renameCost;
        }
        GameManager.gameSave.PlayerName = nameText.text;
        GameManager.gameSave.NameChanged = true;
        GameManager.SaveGame();

        GameManager.menu_Manager.UpdateCurrency(false, true);
        GameManager.menu_Manager.UpdateText();

        EndUpload();
    }

    /// <summary>
    /// The server refused the name or could not be reached: nothing changes.
    /// </summary>
    void RenameFailed()
    {
        EndUpload();
    }

    /// <summary>
    /// Before the upload TouchManager turned off the pop-up's Yes collider, so the name cannot be
    /// sent twice; the answer turns it back on and ends the wait.
    /// </summary>
    void EndUpload()
    {
        GameManager.popUp_Manager.btn_Yes_Obj.GetComponent<BoxCollider>().enabled = true;
        GameManager.game_Manager.LoadingAnimation(false);
    }
}
