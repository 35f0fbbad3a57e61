/*
 * Listens for the game manager's unlock event while enabled, then fills the description with the
 * unlock's effect and picks an image. It finishes by triggering the notification animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockNotification : MonoBehaviour {
    public Text UnlockDescriptionField;
    public Image AlienImageSlot;

	void OnEnable () {
        AssemblyCSharp.GameManager.OnUnlockAchieved += GameManager_OnUnlockAchieved;
	}

    void OnDisable()
    {
        AssemblyCSharp.GameManager.OnUnlockAchieved -= GameManager_OnUnlockAchieved;
    }

    void GameManager_OnUnlockAchieved(AssemblyCSharp.Unlock unlock, string alienName)
    {
        SetUnlockNotification(unlock, alienName);
    }

    private void SetUnlockNotification(AssemblyCSharp.Unlock unlock, string alienName = "")
    {
        UnlockDescriptionField.text = unlock.TheEffect.ToString();
        
        // The alien is looked up on every event but used only when a name came with it; an empty
        // name shows the generic art instead.
        Alien alien = SingletonBehaviour<AssemblyCSharp.GameManager>.Instance.GetMonsterWithUnlock(unlock);

        if(!string.IsNullOrEmpty(alienName))
        {
            AlienImageSlot.sprite = alien.GetTexture();
        }
        else
        {
            AlienImageSlot.sprite = SingletonBehaviour<ResourcesManager>.Instance.GetSpriteWithName("GenericAlien");
        }

        MenuAnimationManager.Instance.TriggerUnlockNotification();
    }
}
